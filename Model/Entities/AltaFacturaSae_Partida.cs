namespace Model.Entities
{
    /// <summary>A line of a SAE invoice.</summary>
    public class AltaFacturaSae_Partida : PartidaVentaSae
    {
    }
}
