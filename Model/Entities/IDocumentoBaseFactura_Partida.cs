namespace Model.Entities
{
    /// <summary>A line of a SAE sales document.</summary>
    public interface IDocumentoBaseFactura_Partida
    {
        bool IsAssigned { get; }
        float PrecioUnitario { get; }
        float PrecioConMargen { get; }
    }
}
