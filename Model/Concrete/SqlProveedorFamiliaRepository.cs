/*
 * Lists the distinct supplier categories and product lines found among the products of the given
 * suppliers. PRODUCTOS holds the shared FROM and WHERE: a product belongs to a supplier by the
 * ERP's proveedor1, else by INVE's CVE_PROV, matched against an array parameter.
 */
using Model.Entities;
using Model.Shared;
using System.Collections.Generic;

namespace Model.Concrete
{
    /// <summary>
    /// The supplier categories and product lines of the products of some suppliers (the supplier and category the
    /// ERP keeps for a product, else those of SAE INVE).
    /// </summary>
    public class SqlProveedorFamiliaRepository : SqlRepository
    {
        /// <summary>
        /// Ends right after the WHERE condition, so each query appends " AND ...". Unlike the
        /// purchase-order product query it has no '' fallback, so a product with no supplier on
        /// either side matches no key.
        /// </summary>
        private const string PRODUCTOS = " FROM INVE i LEFT JOIN claveproveedorproducto c ON c.clave = i.CVE_ART WHERE COALESCE(c.proveedor1, i.CVE_PROV) = ANY(@p0)";

        public SqlProveedorFamiliaRepository(ISqlConnectionDB connection = null) : base(connection, c => c.SAE) { }

        public IEnumerable<CategoriaProveedor> getFamilias(string proveedor)
        {
            // The single supplier becomes a one-element array cast to object, so it binds as the
            // single array @p0. Null categories are dropped, and DISTINCT lists each category
            // once.
            return query<CategoriaProveedor>("SELECT DISTINCT COALESCE(c.categoria, i.CVE_PROVCAT) AS Clave" + PRODUCTOS +
                                             " AND COALESCE(c.categoria, i.CVE_PROVCAT) IS NOT NULL ORDER BY 1", (object)new[] { proveedor });
        }

        public List<ProveedorFamilia> getCategorias(string[] proveedores)
        {
            return query<ProveedorFamilia>("SELECT DISTINCT COALESCE(c.categoria, i.CVE_PROVCAT) AS Clave" + PRODUCTOS +
                                           " AND COALESCE(c.categoria, i.CVE_PROVCAT) IS NOT NULL ORDER BY 1", (object)proveedores);
        }

        public List<ProveedorFamilia> getLineas(string[] proveedores)
        {
            // The lines come from INVE alone; the ERP table only decides which products count.
            return query<ProveedorFamilia>("SELECT DISTINCT i.LIN_PROD AS Clave" + PRODUCTOS + " AND i.LIN_PROD IS NOT NULL ORDER BY 1", (object)proveedores);
        }
    }
}
