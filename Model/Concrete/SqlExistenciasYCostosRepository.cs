/*
 * Reads stock and cost figures from the SAE table INVE, either per product within one product line
 * or summed per line.
 */
using Model.Entities;
using Model.Shared;
using System.Collections.Generic;

namespace Model.Concrete
{
    /// <summary>
    /// Stock and costs of the SAE inventory (INVE), by product or by department (product line).
    /// </summary>
    public class SqlExistenciasYCostosRepository : SqlRepository
    {
        public SqlExistenciasYCostosRepository(ISqlConnectionDB connection = null) : base(connection, c => c.SAE) { }

        public IEnumerable<ExistenciasYCostos> getByDepto(string departamento)
        {
            // COSTO_TOTAL is stock times average cost; for example, 4 units at 2.50 give 10.00.
            return query<ExistenciasYCostos>("SELECT LIN_PROD, CVE_ART, DESCR, EXIST, ULT_COSTO, COSTO_PROM, EXIST * COSTO_PROM AS COSTO_TOTAL " +
                                             "FROM INVE WHERE LIN_PROD = @p0 ORDER BY CVE_ART", departamento);
        }

        public IEnumerable<ExistenciasYCostos> getDeptos()
        {
            // Grouped by line, EXIST and COSTO_TOTAL are sums over the line's products. This query
            // returns no CVE_ART, DESCR, ULT_COSTO or COSTO_PROM columns.
            return query<ExistenciasYCostos>("SELECT LIN_PROD, SUM(EXIST) AS EXIST, SUM(EXIST * COSTO_PROM) AS COSTO_TOTAL " +
                                             "FROM INVE GROUP BY LIN_PROD ORDER BY LIN_PROD");
        }
    }
}
