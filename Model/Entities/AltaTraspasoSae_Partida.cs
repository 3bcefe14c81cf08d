namespace Model.Entities
{
    /// <summary>A line of a SAE transfer between warehouses.</summary>
    public class AltaTraspasoSae_Partida
    {
        public string Producto { get; set; }
        public string Descripcion { get; set; }
        public string TipoProducto { get; set; }
        public string UnidadMedida { get; set; }
        public float UnidadEmpaque { get; set; }
        public string Departamento { get; set; }
        public float CostoPorUnidad { get; set; }
        public float Precio { get; set; }
        public float Existencia { get; set; }
        public float Cantidad { get; set; }
        public bool IsAssigned { get; set; }
    }
}
