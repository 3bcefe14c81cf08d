namespace Model.Entities
{
    /// <summary>
    /// One line of a sales document as the shared line grid sees it.
    /// </summary>
    public interface IDocumentoBaseFactura_Partida
    {
        Observacion Observacion { get; }
        bool IsBindingToDocument { get; }
        string Producto { get; set; }
        int NumeroAlmacen { get; set; }
        bool IsAssigned { get; set; }
        double Cantidad { get; set; }
        double Comision { get; set; }
        double Descuento { get; set; }
        double PrecioUnitario { get; set; }
        double PrecioConMargen { get; }
    }
}
