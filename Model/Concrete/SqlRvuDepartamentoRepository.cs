using Model.Entities;
using Model.Shared;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Model.Concrete
{
    /// <summary>
    /// The RVU by department: the SAE stock movements (MINVE) that took units out in a date range, summed by line.
    /// </summary>
    public class SqlRvuDepartamentoRepository : SqlRepository
    {
        public SqlRvuDepartamentoRepository(ISqlConnectionDB connection = null) : base(connection, c => c.SAE) { }

        /// <summary>Movements dated from <paramref name="desde"/> up to, not including, <paramref name="hasta"/>.</summary>
        public IEnumerable<RvuDepartamento> getDepartamentos(DateTime desde, DateTime hasta)
        {
            return query<Minve>("SELECT I.LIN_PROD, (SELECT SUM(EXIST) FROM INVE WHERE LIN_PROD = I.LIN_PROD) AS EXIST, " +
                                SqlMinveRepository.SUMAS + SqlMinveRepository.SALIDAS + "GROUP BY I.LIN_PROD ORDER BY I.LIN_PROD", desde, hasta)
                   .Select(m => new RvuDepartamento { Departamento = m.LIN_PROD, Minve = m });
        }
    }
}
