namespace Model.Entities
{
    /// <summary>
    /// Filter of the RVU by code: product line, supplier and category; an empty value does not filter.
    /// </summary>
    public class FiltroRvu
    {
        public string LineaProducto { get; set; }
        public string Proveedor { get; set; }
        public string Categoria { get; set; }

        public FiltroRvu(string lineaProducto, string proveedor, string categoria)
        {
            LineaProducto = lineaProducto;
            Proveedor = proveedor;
            Categoria = categoria;
        }
    }
}
