namespace Model.Entities
{
    /// <summary>
    /// The general data of a product (SAE INVE). The texts start empty: the form measures them before it checks them.
    /// </summary>
    public class DatosGenerales
    {
        public string Clave { get; set; } = "";
        public string Descripcion { get; set; } = "";
        public string Linea { get; set; } = "";
        public string ControlAlmacen { get; set; } = "";
        public string CodigoProdServ { get; set; } = "";
        public string UnidadEntrada { get; set; }
        public string UnidadSalida { get; set; }
        public string ClasificacionContable { get; set; }
        public TipoProducto Tipo { get; set; }
        public int TiempoSurtido { get; set; }
        public float FactorEntreUnidades { get; set; }
        public float UnidadDeEmpaque { get; set; }

        public DatosGenerales clone()
        {
            return (DatosGenerales)MemberwiseClone();
        }
    }
}
