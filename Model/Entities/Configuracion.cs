using System.Xml.Serialization;

namespace Model.Entities
{
    /// <summary>
    /// The program's configuration: the database connections, kept in the XML settings file, and the settings kept
    /// in the ERP database.
    /// </summary>
    public class Configuracion
    {
        public ConexionBD ERP { get; set; } = new ConexionBD();
        public ConexionBD LINKED_ERP { get; set; } = new ConexionBD();
        public ConexionBD SAE { get; set; } = new ConexionBD();
        public ConexionBD ARSIS { get; set; } = new ConexionBD();
        public ConexionBD Porys { get; set; } = new ConexionBD();
        public ConexionBD COI { get; set; } = new ConexionBD();
        public ConfiguracionSucursales Sucursales { get; set; } = new ConfiguracionSucursales();

        [XmlIgnore]
        public DatosEmpresa DatosEmpresa { get; set; } = new DatosEmpresa();
        [XmlIgnore]
        public ConfiguracionMultialmacen ConfiguracionMultialmacen { get; set; } = new ConfiguracionMultialmacen();
        [XmlIgnore]
        public ConfiguracionProvClie ConfiguracionProvClie { get; set; } = new ConfiguracionProvClie();
    }
}
