namespace Model.Entities
{
    /// <summary>
    /// A line of a sales return, typed in or taken from an invoice.
    /// </summary>
    public class AltaFacturaDevolucionSae_Partida : DocumentoBaseFactura_Partida
    {
        public static AltaFacturaDevolucionSae_Partida FromPartidaFactD(PAR_FACTD partida)
        {
            return desde<AltaFacturaDevolucionSae_Partida>(partida);
        }

        public static AltaFacturaDevolucionSae_Partida FromPartidaFactura(AltaFacturaSae_Partida partida, string folio)
        {
            return copia<AltaFacturaDevolucionSae_Partida>(partida, folio, "F");
        }
    }
}
