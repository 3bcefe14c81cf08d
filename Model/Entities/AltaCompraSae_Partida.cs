namespace Model.Entities
{
    /// <summary>
    /// A line of a SAE purchase.
    /// </summary>
    public class AltaCompraSae_Partida
    {
        public string Producto { get; set; }
        public string Descripcion { get; set; }
        public double Ieps { get; set; }
        public double Iva { get; set; }
        public int Esquema { get; set; }
        public double PrecioUnitario { get; set; }
        public double CostoPorUnidad { get; set; }
        public string UnidadMedida { get; set; }
        public double Existencia { get; set; }
        public string TipoProducto { get; set; }
    }
}
