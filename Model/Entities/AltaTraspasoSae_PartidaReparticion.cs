namespace Model.Entities
{
    /// <summary>One product of the transfers made from a distribution, with the quantity for each branch.</summary>
    public class AltaTraspasoSae_PartidaReparticion
    {
        public string Producto { get; set; }
        public float CantidadCM { get; set; }
        public float CantidadCB { get; set; }
        public float CantidadFM { get; set; }
        public string Descripcion { get; set; }
        public float CostoPorUnidad { get; set; }
        public float Existencia { get; set; }
        public string TipoProducto { get; set; }
        public string UnidadMedida { get; set; }
        public float UnidadEmpaque { get; set; }
        public string Departamento { get; set; }
        public float Precio { get; set; }
    }
}
