namespace Model.Entities
{
    /// <summary>The products and amounts of a pre-order for one supplier.</summary>
    public class SubtotalPorProveedor
    {
        public string Proveedor { get; set; }
        public int NumeroProductos { get; set; }
        public float Subtotal { get; set; }
        public float Descuento { get; set; }
        public float Total { get; set; }
    }
}
