using Model.Entities;
using Model.Shared;

namespace Model.Concrete
{
    /// <summary>
    /// The ERP's suppliers (table proveedorerp).
    /// </summary>
    public class SqlProveedorErpRepository : SqlPersonaRepository<ProveedorErp>
    {
        public SqlProveedorErpRepository(ISqlConnectionDB connection) : base(connection, c => c.ERP, "proveedorerp") { }
    }
}
