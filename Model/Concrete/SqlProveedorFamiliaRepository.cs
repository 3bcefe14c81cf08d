using Model.Entities;
using Model.Shared;
using System.Collections.Generic;

namespace Model.Concrete
{
    /// <summary>The supplier categories (families) under which a supplier's products are kept.</summary>
    public class SqlProveedorFamiliaRepository : SqlRepository
    {
        public SqlProveedorFamiliaRepository(ISqlConnectionDB connection = null) : base(connection, c => c.ERP) { }

        public IEnumerable<CategoriaProveedor> getFamilias(string proveedor)
        {
            return query<CategoriaProveedor>("SELECT DISTINCT categoria AS Clave FROM claveproveedorproducto WHERE proveedor1 = @p0 ORDER BY 1",
                                             proveedor);
        }
    }
}
