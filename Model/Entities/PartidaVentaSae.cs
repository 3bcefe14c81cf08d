namespace Model.Entities
{
    /// <summary>The members shared by the lines of the SAE sales documents (quotes, invoices, delivery notes, returns).</summary>
    public abstract class PartidaVentaSae
    {
        public string Producto { get; set; }
        public string Descripcion { get; set; }
        public string Unidad { get; set; }
        public string TipoProd { get; set; }
        public string Linea { get; set; }
        public int Esquema { get; set; }
        public float Existencia { get; set; }
        public float PrecioUnitario { get; set; }
        public float Costo { get; set; }
        public float Comision { get; set; }
        public float Iva { get; set; }
        public float Ieps { get; set; }
    }
}
