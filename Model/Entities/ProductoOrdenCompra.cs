namespace Model.Entities
{
    /// <summary>
    /// An inventory product (SAE INVE) as the order and sales screens see it; IEPS and IVA are percentages.
    /// </summary>
    public class ProductoOrdenCompra
    {
        public string Clave { get; set; }
        public string Descripcion { get; set; }
        public double CostoPorUnidad { get; set; }
        public double UnidadEmpaque { get; set; }
        public string Linea { get; set; }
        public string ClaveProveedor { get; set; }
        public string ClaveCategoriaProveedor { get; set; }
        public double IEPS { get; set; }
        public double IVA { get; set; }
        public int EsquemaImpuesto { get; set; }
        public double COSTO_PROM { get; set; }
        public string Unidad { get; set; }
        public double EXIST { get; set; }
        public string TipoProducto { get; set; }
        public PreciosProducto Precios { get; set; }
    }
}
