/*
 * Reads and writes SAE suppliers through the shared person base, on table PROV.
 */
using Model.Entities;
using Model.Shared;

namespace Model.ConcreteSae7
{
    /// <summary>
    /// SAE's suppliers (table PROV).
    /// </summary>
    public class SqlPROVRepository : SqlPersonaRepository<ProveedorSae>
    {
        public SqlPROVRepository(ISqlConnectionDB connection) : base(connection, c => c.SAE, "PROV") { }
    }
}
