/*
 * Lists the SAE warehouses as key and description pairs.
 */
using Model.Entities;
using Model.Shared;
using System.Collections.Generic;

namespace Model.ConcreteSae7
{
    /// <summary>The SAE warehouses.</summary>
    public class SqlALMACENESRepository : SqlRepository
    {
        public SqlALMACENESRepository(ISqlConnectionDB connection = null) : base(connection, c => c.SAE) { }

        public IEnumerable<ALMACENES> getAll()
        {
            // Only two columns are read, so other ALMACENES members stay unset.
            return query<ALMACENES>("SELECT cve_alm, descr FROM almacenes ORDER BY cve_alm");
        }
    }
}
