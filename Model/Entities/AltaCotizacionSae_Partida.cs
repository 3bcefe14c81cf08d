namespace Model.Entities
{
    /// <summary>
    /// A line of a quote.
    /// </summary>
    public class AltaCotizacionSae_Partida : DocumentoBaseFactura_Partida
    {
        public static AltaCotizacionSae_Partida FromPartidaFactC(PAR_FACTC partida)
        {
            return desde<AltaCotizacionSae_Partida>(partida);
        }
    }
}
