using Model.Entities;
using Model.Shared;
using System.Collections.Generic;

namespace Model.Concrete
{
    /// <summary>The supplier categories and the product lines of the products of some suppliers (SAE INVE).</summary>
    public class SqlProveedorFamiliaRepository : SqlRepository
    {
        public SqlProveedorFamiliaRepository() : base(null, c => c.SAE) { }

        public List<ProveedorFamilia> getCategorias(string[] proveedores)
        {
            return query<ProveedorFamilia>("SELECT DISTINCT CVE_PROVCAT AS Clave FROM INVE WHERE CVE_PROV = ANY(@p0) AND CVE_PROVCAT IS NOT NULL ORDER BY 1", (object)proveedores);
        }

        public List<ProveedorFamilia> getLineas(string[] proveedores)
        {
            return query<ProveedorFamilia>("SELECT DISTINCT LIN_PROD AS Clave FROM INVE WHERE CVE_PROV = ANY(@p0) AND LIN_PROD IS NOT NULL ORDER BY 1", (object)proveedores);
        }
    }
}
