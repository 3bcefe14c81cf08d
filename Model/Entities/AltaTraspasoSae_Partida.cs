namespace Model.Entities
{
    /// <summary>
    /// A line of a warehouse transfer.
    /// </summary>
    public class AltaTraspasoSae_Partida
    {
        public string Producto { get; set; }
        public string Descripcion { get; set; }
        public double CostoPorUnidad { get; set; }
        public double Existencia { get; set; }
        public string TipoProducto { get; set; }
        public string UnidadMedida { get; set; }
        public double UnidadEmpaque { get; set; }
        public string Departamento { get; set; }
        public double Precio { get; set; }
    }
}
