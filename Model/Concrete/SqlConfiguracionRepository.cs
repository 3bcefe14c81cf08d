/*
 * Loads and saves the company settings as one Configuracion built from three ERP tables. get reads
 * each table's first row, and update rewrites all three tables.
 */
using Model.Abstract;
using Model.Entities;
using Model.Shared;

namespace Model.Concrete
{
    /// <summary>
    /// The company data, multi-warehouse and numbering settings, one row each in the ERP database.
    /// </summary>
    public class SqlConfiguracionRepository : SqlRepository, IConfiguracionRepository
    {
        public SqlConfiguracionRepository(ISqlConnectionDB connection = null) : base(connection, c => c.ERP) { }

        public Configuracion get()
        {
            // These SELECTs have no WHERE or ORDER BY, which relies on each table holding a single
            // row.
            return new Configuracion
            {
                DatosEmpresa = first<DatosEmpresa>("SELECT * FROM datosempresa"),
                ConfiguracionMultialmacen = first<ConfiguracionMultialmacen>("SELECT * FROM configuracionmultialmacen"),
                ConfiguracionProvClie = first<ConfiguracionProvClie>("SELECT * FROM configuracionprovclie")
            };
        }

        /// <summary>
        /// Returns true only when each of the three UPDATEs changes exactly one row. The UPDATEs
        /// have no WHERE, so each rewrites every row of its table. The &amp;&amp; stops at the
        /// first count other than 1, so an empty datosempresa, for example, leaves the other two
        /// tables unchanged.
        /// </summary>
        public bool update(Configuracion c)
        {
            DatosEmpresa d = c.DatosEmpresa;
            ConfiguracionMultialmacen m = c.ConfiguracionMultialmacen;
            ConfiguracionProvClie p = c.ConfiguracionProvClie;
            return execute("UPDATE datosempresa SET nombre = @p0, rfc = @p1, domicilio = @p2, telefono = @p3, rutalogoempresa = @p4, " +
                           "rutalogosucursal = @p5, rutareportes = @p6",
                           d.Nombre, d.Rfc, d.Domicilio, d.Telefono, d.RutaLogoEmpresa, d.RutaLogoSucursal, d.RutaReportes) == 1
                && execute("UPDATE configuracionmultialmacen SET almacendefault = @p0, replicacionautomatica = @p1, " +
                           "multialmacenactivado = @p2, essucursal = @p3",
                           m.AlmacenDefault, m.ReplicacionAutomatica, m.MultialmacenActivado, m.EsSucursal) == 1
                && execute("UPDATE configuracionprovclie SET proveedorautomatico = @p0, clienteautomatico = @p1, emailavisos = @p2",
                           p.ProveedorAutomatico, p.ClienteAutomatico, p.EmailAvisos) == 1;
        }
    }
}
