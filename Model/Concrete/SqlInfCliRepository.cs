/*
 * Inserts one customer-data row into the SAE table INFCLI, with one column per InfCli property.
 * The key CVE_INFO comes from the caller, not from the database.
 */
using Model.Entities;
using Model.Shared;

namespace Model.Concrete
{
    /// <summary>
    /// The customer data SAE documents keep (INFCLI).
    /// </summary>
    public class SqlInfCliRepository : SqlRepository
    {
        public SqlInfCliRepository(ISqlConnectionDB connection = null) : base(connection, c => c.SAE) { }

        public void insert(InfCli infCli)
        {
            execute("INSERT INTO INFCLI (CVE_INFO, CVE_CLIE, NOMBRE, RFC) VALUES (@p0, @p1, @p2, @p3)",
                    infCli.CVE_INFO, infCli.CVE_CLIE, infCli.NOMBRE, infCli.RFC);
        }
    }
}
