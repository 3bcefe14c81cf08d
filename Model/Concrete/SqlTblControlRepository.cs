using Model.Shared;

namespace Model.Concrete
{
    /// <summary>
    /// The SAE key counters (TBLCONTROL), one per table.
    /// </summary>
    public class SqlTblControlRepository : SqlRepository
    {
        public const int MINVE = 44;
        public const int BITA = 62;
        public const int INFCLI = 67;

        public SqlTblControlRepository(ISqlConnectionDB connection = null) : base(connection, c => c.SAE) { }

        /// <summary>Advances the counter of a table and returns the next key.</summary>
        public int next(int idTabla)
        {
            return (int)scalar("INSERT INTO TBLCONTROL (ID_TABLA, ULT_CVE) VALUES (@p0, 1) " +
                               "ON CONFLICT (ID_TABLA) DO UPDATE SET ULT_CVE = TBLCONTROL.ULT_CVE + 1 RETURNING ULT_CVE", idTabla);
        }
    }
}
