namespace Model.Entities
{
    /// <summary>A line of a SAE sales return.</summary>
    public class AltaFacturaDevolucionSae_Partida : PartidaVentaSae
    {
    }
}
