using Model.Entities;
using Model.Shared;
using System.Collections.Generic;

namespace Model.ConcreteSae7
{
    /// <summary>The SAE products with their stock in each of the warehouses 1 to 4, tax rates and public price;
    /// the pre-order takes the supplier and category keys as its supplier names.</summary>
    public class SqlReporteMultialmacenRepository : SqlRepository
    {
        public SqlReporteMultialmacenRepository(ISqlConnectionDB connection = null) : base(connection, c => c.SAE) { }

        private const string SELECT =
            "SELECT i.cve_art, i.descr, i.lin_prod, i.uni_med, i.uni_emp, i.tipo_ele, i.costo_prom, i.ult_costo, i.cve_esqimpu, " +
            "i.exist, i.cve_prov, i.cve_provcat, i.cve_prov AS nombreproveedor, i.cve_provcat AS nombrecategoria, e.impuesto4 AS iva, e.impuesto1 AS ieps, p.precio, " +
            "(SELECT exist FROM mult WHERE cve_art = i.cve_art AND cve_alm = 1) AS exist01, " +
            "(SELECT exist FROM mult WHERE cve_art = i.cve_art AND cve_alm = 2) AS exist02, " +
            "(SELECT exist FROM mult WHERE cve_art = i.cve_art AND cve_alm = 3) AS exist03, " +
            "(SELECT exist FROM mult WHERE cve_art = i.cve_art AND cve_alm = 4) AS exist04 " +
            "FROM inve i LEFT JOIN impu e ON e.cve_esqimpu = i.cve_esqimpu " +
            "LEFT JOIN precio_x_prod p ON p.cve_art = i.cve_art AND p.cve_precio = 1 ";

        public IEnumerable<RegistroReporteMultialmacen> getAll()
        {
            return query<RegistroReporteMultialmacen>(SELECT + "ORDER BY i.cve_art");
        }

        /// <summary>One product, or null when the key does not exist.</summary>
        public RegistroReporteMultialmacen getBy(string cveArt)
        {
            return first<RegistroReporteMultialmacen>(SELECT + "WHERE i.cve_art = @p0", cveArt);
        }
    }
}
