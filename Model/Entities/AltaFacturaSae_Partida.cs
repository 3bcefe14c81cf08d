namespace Model.Entities
{
    /// <summary>
    /// A line of an invoice, typed in or taken from a quote or a delivery note.
    /// </summary>
    public class AltaFacturaSae_Partida : DocumentoBaseFactura_Partida
    {
        public static AltaFacturaSae_Partida FromPartidaFactF(PAR_FACTF partida)
        {
            return desde<AltaFacturaSae_Partida>(partida);
        }

        public static AltaFacturaSae_Partida FromPartidaCotizacion(IDocumentoBaseFactura_Partida partida, string folio)
        {
            return copia<AltaFacturaSae_Partida>(partida, folio, "C");
        }

        public static AltaFacturaSae_Partida FromPartidaRemision(IDocumentoBaseFactura_Partida partida, string folio)
        {
            return copia<AltaFacturaSae_Partida>(partida, folio, "R");
        }
    }
}
