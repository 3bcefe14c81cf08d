namespace Model.Entities
{
    /// <summary>
    /// A line of a delivery note.
    /// </summary>
    public class AltaFacturaRemisionSae_Partida : DocumentoBaseFactura_Partida
    {
        public static AltaFacturaRemisionSae_Partida FromPartidaFactR(PAR_FACTR partida)
        {
            return desde<AltaFacturaRemisionSae_Partida>(partida);
        }
    }
}
