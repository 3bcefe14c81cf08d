namespace Model.Entities
{
    /// <summary>A line of a goods distribution: a product and the quantities for the branches CM, CB and FM.</summary>
    public class AltaReparticionMercancia_Producto
    {
        public string Producto { get; set; }
        public string Descripcion { get; set; }
        public float UltimoCostoPorUnidad { get; set; }
        public float UnidadEmpaque { get; set; }
        public string LineaProducto { get; set; }
        public string Proveedor1 { get; set; }
        public string Proveedor2 { get; set; }
        public float CantidadCM { get; set; }
        public float CantidadCB { get; set; }
        public float CantidadFM { get; set; }
    }
}
