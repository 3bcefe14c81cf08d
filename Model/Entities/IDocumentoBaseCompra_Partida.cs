namespace Model.Entities
{
    /// <summary>A line of a SAE purchase document.</summary>
    public interface IDocumentoBaseCompra_Partida
    {
        string Producto { get; }
        int NumeroAlmacen { get; set; }
        float Descuento { get; set; }
        bool IsAssigned { get; set; }
        bool IsBindingToDocument { get; }
        Observacion Observacion { get; }
    }
}
