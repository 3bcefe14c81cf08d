namespace Model.Entities
{
    /// <summary>A line of a SAE purchase; DocumentoEnlazado is the purchase order it receives, if any.</summary>
    public class AltaCompraSae_Partida : PartidaCompraSae
    {
        public static AltaCompraSae_Partida FromPartidaCOMPC(PAR_COMPC partida)
        {
            return new AltaCompraSae_Partida().copyFrom<AltaCompraSae_Partida>(partida);
        }
    }
}
