using Model.Entities;
using Model.Shared;
using System;
using System.Collections.Generic;

namespace Model.Concrete
{
    /// <summary>
    /// SAE purchases (COMPC).
    /// </summary>
    public class SqlCompraRepository : SqlRepository
    {
        public SqlCompraRepository(ISqlConnectionDB connection = null) : base(connection, c => c.SAE) { }

        /// <summary>The purchases dated from <paramref name="desde"/> up to, not including, <paramref name="hasta"/>.</summary>
        public IEnumerable<Compra> getCompras(DateTime desde, DateTime hasta)
        {
            return query<Compra>("SELECT CVE_DOC, CVE_CLPV, FECHA_DOC, CAN_TOT, IMP_TOT4, IMPORTE FROM COMPC " +
                                 "WHERE FECHA_DOC >= @p0 AND FECHA_DOC < @p1 ORDER BY FECHA_DOC, CVE_DOC", desde, hasta);
        }
    }
}
