using Model.Entities;
using Model.Shared;
using System;
using System.Collections.Generic;

namespace Model.Concrete
{
    /// <summary>
    /// The SAE purchases (COMPC, PAR_COMPC) summed by the department (line) of the products bought.
    /// </summary>
    public class SqlComprasPorDepartamentoRepository : SqlRepository
    {
        public SqlComprasPorDepartamentoRepository(ISqlConnectionDB connection = null) : base(connection, c => c.SAE) { }

        /// <summary>Purchases dated from <paramref name="desde"/> up to, not including, <paramref name="hasta"/>.</summary>
        public IEnumerable<ComprasPorDepartamento> getByDeptos(DateTime desde, DateTime hasta)
        {
            return query<ComprasPorDepartamento>("SELECT I.LIN_PROD AS Departamento, COUNT(DISTINCT C.CVE_DOC) AS Compras, " +
                                                 "SUM(P.CANT) AS Cantidad, SUM(P.TOT_PARTIDA) AS Importe " +
                                                 "FROM COMPC C JOIN PAR_COMPC P ON P.CVE_DOC = C.CVE_DOC JOIN INVE I ON I.CVE_ART = P.CVE_ART " +
                                                 "WHERE C.FECHA_DOC >= @p0 AND C.FECHA_DOC < @p1 GROUP BY I.LIN_PROD ORDER BY I.LIN_PROD",
                                                 desde, hasta);
        }
    }
}
