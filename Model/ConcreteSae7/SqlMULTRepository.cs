/*
 * Registers a product in an SAE warehouse by writing its MULT row.
 */
using Model.Shared;

namespace Model.ConcreteSae7
{
    /// <summary>The products of each SAE warehouse (MULT).</summary>
    public class SqlMULTRepository : SqlRepository
    {
        public SqlMULTRepository(ISqlConnectionDB connection = null) : base(connection, c => c.SAE) { }

        public void insert(string clave, int almacen)
        {
            // Only the key and warehouse are written; other columns take the table's defaults.
            execute("INSERT INTO MULT (CVE_ART, CVE_ALM) VALUES (@p0, @p1)", clave, almacen);
        }
    }
}
