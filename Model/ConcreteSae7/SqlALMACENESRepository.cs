using Model.Entities;
using Model.Shared;
using System.Collections.Generic;

namespace Model.ConcreteSae7
{
    /// <summary>The SAE warehouses (ALMACENES).</summary>
    public class SqlALMACENESRepository : SqlRepository
    {
        public SqlALMACENESRepository(ISqlConnectionDB connection = null) : base(connection, c => c.SAE) { }

        public List<ALMACENES> getAll()
        {
            return query<ALMACENES>("SELECT CVE_ALM, DESCR FROM ALMACENES ORDER BY CVE_ALM");
        }
    }
}
