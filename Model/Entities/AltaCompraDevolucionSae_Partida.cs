namespace Model.Entities
{
    /// <summary>A line of a SAE purchase return; FolioCompra is the purchase it returns, empty on a direct return.</summary>
    public class AltaCompraDevolucionSae_Partida : PartidaCompraSae
    {
        public string FolioCompra => DocumentoEnlazado;

        public static AltaCompraDevolucionSae_Partida FromPartidaCompra(AltaCompraSae_Partida partida, string folioCompra)
        {
            return new AltaCompraDevolucionSae_Partida().copyFrom<AltaCompraDevolucionSae_Partida>(partida, folioCompra);
        }

        public static AltaCompraDevolucionSae_Partida FromPartidaCOMPD(PAR_COMPD partida)
        {
            return new AltaCompraDevolucionSae_Partida().copyFrom<AltaCompraDevolucionSae_Partida>(partida);
        }
    }
}
