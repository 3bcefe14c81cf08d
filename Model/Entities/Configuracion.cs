namespace Model.Entities
{
    /// <summary>
    /// The program's configuration: the database connections, kept in the XML settings file.
    /// </summary>
    public class Configuracion
    {
        public ConexionBD ERP { get; set; } = new ConexionBD();
        public ConexionBD LINKED_ERP { get; set; } = new ConexionBD();
        public ConexionBD SAE { get; set; } = new ConexionBD();
        public ConexionBD ARSIS { get; set; } = new ConexionBD();
        public ConexionBD Porys { get; set; } = new ConexionBD();
        public ConexionBD COI { get; set; } = new ConexionBD();
        public ConexionBD Sucursales { get; set; } = new ConexionBD();
        public DatosEmpresa DatosEmpresa { get; set; } = new DatosEmpresa();
        public ConfiguracionMultialmacen ConfiguracionMultialmacen { get; set; } = new ConfiguracionMultialmacen();
    }
}
