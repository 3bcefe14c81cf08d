namespace Model.Entities
{
    /// <summary>A line of a SAE quote.</summary>
    public class AltaCotizacionSae_Partida : PartidaVentaSae
    {
    }
}
