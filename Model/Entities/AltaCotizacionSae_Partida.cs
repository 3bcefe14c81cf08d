namespace Model.Entities
{
    /// <summary>
    /// A line of a quote.
    /// </summary>
    public class AltaCotizacionSae_Partida : DocumentoBaseFactura_Partida
    {
    }
}
