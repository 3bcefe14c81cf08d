namespace Model.Entities
{
    /// <summary>
    /// A product of the inventory (SAE INVE) as a purchase order or a document line takes it: key, price, tax
    /// rates in percent, and the quantity, discount and note of its line in an order.
    /// </summary>
    public class ProductoOrdenCompra
    {
        public int Folio { get; set; }
        public int NumeroPartida { get; set; }
        public string Clave { get; set; }
        public string Descripcion { get; set; }
        public string Unidad { get; set; }
        public string UnidadAlta { get; set; }
        public string CVE_PRODSERV { get; set; }
        public string Categoria { get; set; }
        public float UnidadEmpaque { get; set; }
        public string Linea { get; set; }
        public string TipoProducto { get; set; }
        public string ClaveProveedor { get; set; }
        public string ClaveCategoriaProveedor { get; set; }
        public float COSTO_PROM { get; set; }
        public float EXIST { get; set; }
        public int EsquemaImpuesto { get; set; }
        public string ClaveEsquema { get; set; }
        public float IVA { get; set; }
        public float IEPS { get; set; }
        public int NumeroAlmacen { get; set; }
        public float Cantidad { get; set; } = 1;
        public float Precio { get; set; }
        public float Descuento1 { get; set; }
        /// <summary>Quantity still to be received (pending on a SAE purchase order).</summary>
        public float PXR { get; set; }
        public Observacion Observacion { get; set; } = new Observacion();
        public PreciosProducto Precios { get; set; }

        private float? costoPorUnidad;

        /// <summary>The unit cost read from the inventory, else the order's price.</summary>
        public float CostoPorUnidad { get => costoPorUnidad ?? Precio; set => costoPorUnidad = value; }
        public float Subtotal => Precio * Cantidad;
        public float TotalDescuento => Subtotal * Descuento1 / 100;
        public float TotalIeps => (Subtotal - TotalDescuento) * IEPS / 100;
        public float TotalIva => (Subtotal - TotalDescuento + TotalIeps) * IVA / 100;

        public override string ToString()
        {
            return Clave;
        }
    }
}
