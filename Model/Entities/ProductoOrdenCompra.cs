namespace Model.Entities
{
    /// <summary>
    /// A product as the finders and the purchase order offer it: inventory data, its supplier and category, a price
    /// and its tax scheme.
    /// </summary>
    public class ProductoOrdenCompra
    {
        public int Folio { get; set; }
        public string Clave { get; set; }
        public string Descripcion { get; set; }
        public string Linea { get; set; }
        public string Unidad { get; set; }
        public string UnidadAlta { get; set; }
        public int EsquemaImpuesto { get; set; }
        public string CVE_PRODSERV { get; set; }
        /// <summary>"" when the product has no supplier key.</summary>
        public string ClaveProveedor { get; set; }
        public string Categoria { get; set; }
        public float Cantidad { get; set; }
        public float Precio { get; set; }
        public float IVA { get; set; }
        public float IEPS { get; set; }

        public float CostoPorUnidad { get; set; }
        public float UnidadEmpaque { get; set; }
        public string ClaveCategoriaProveedor { get; set; }
        public float COSTO_PROM { get; set; }
        public float EXIST { get; set; }
        public string TipoProducto { get; set; }
        public PreciosProducto Precios { get; set; }

        public override string ToString()
        {
            return Clave;
        }
    }
}
