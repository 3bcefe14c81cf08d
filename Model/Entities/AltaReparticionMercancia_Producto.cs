namespace Model.Entities
{
    /// <summary>
    /// A product of a goods distribution; CantidadCM, CantidadCB and CantidadFM are the quantities for each branch.
    /// </summary>
    public class AltaReparticionMercancia_Producto
    {
        public string Producto { get; set; }
        public string Descripcion { get; set; }
        public double UltimoCostoPorUnidad { get; set; }
        public double UnidadEmpaque { get; set; }
        public string LineaProducto { get; set; }
        public string Proveedor1 { get; set; }
        public string Proveedor2 { get; set; }
        public double CantidadCM { get; set; }
        public double CantidadCB { get; set; }
        public double CantidadFM { get; set; }
    }
}
