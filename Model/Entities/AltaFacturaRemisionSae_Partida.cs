namespace Model.Entities
{
    /// <summary>A line of a SAE delivery note.</summary>
    public class AltaFacturaRemisionSae_Partida : PartidaVentaSae
    {
    }
}
