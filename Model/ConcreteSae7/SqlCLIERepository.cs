/*
 * Reads and writes SAE customers through the shared person base, on table CLIE.
 */
using Model.Entities;
using Model.Shared;

namespace Model.ConcreteSae7
{
    /// <summary>
    /// SAE's customers (table CLIE).
    /// </summary>
    public class SqlCLIERepository : SqlPersonaRepository<ClienteSae>
    {
        public SqlCLIERepository(ISqlConnectionDB connection) : base(connection, c => c.SAE, "CLIE") { }
    }
}
