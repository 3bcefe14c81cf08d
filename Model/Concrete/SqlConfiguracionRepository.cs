using Model.Entities;
using Model.Shared;

namespace Model.Concrete
{
    /// <summary>
    /// The part of the configuration kept in the ERP: the company's data and the multi-warehouse settings.
    /// </summary>
    public class SqlConfiguracionRepository : SqlRepository
    {
        public SqlConfiguracionRepository(ISqlConnectionDB connection = null) : base(connection, c => c.ERP) { }

        public Configuracion get()
        {
            var configuracion = new Configuracion();
            configuracion.DatosEmpresa = first<DatosEmpresa>("SELECT RutaLogoEmpresa FROM datosempresa") ?? configuracion.DatosEmpresa;
            configuracion.ConfiguracionMultialmacen = first<ConfiguracionMultialmacen>("SELECT AlmacenDefault, MultialmacenActivado FROM configuracionmultialmacen")
                                                      ?? configuracion.ConfiguracionMultialmacen;
            return configuracion;
        }
    }
}
