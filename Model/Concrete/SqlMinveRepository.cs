using Model.Entities;
using Model.Shared;
using System;
using System.Collections.Generic;

namespace Model.Concrete
{
    /// <summary>
    /// The RVU by code: the SAE stock movements (MINVE) that took units out in a date range, summed by product.
    /// </summary>
    public class SqlMinveRepository : SqlRepository
    {
        /// <summary>The parts the RVU queries share: the sums over the movements M, the movements out of a date
        /// range (@p0, @p1) with their products I, and the filter of those by line, supplier and category (@p2-@p4).</summary>
        internal const string SUMAS = "SUM(M.CANT) AS CANT, SUM(M.CANT * M.PRECIO) AS VENTA, SUM(M.CANT * M.COSTO) AS COSTO, " +
                                      "SUM(M.CANT * (M.PRECIO - M.COSTO)) AS UTILIDAD ";
        internal const string SALIDAS = "FROM MINVE M JOIN INVE I ON I.CVE_ART = M.CVE_ART WHERE M.SIGNO = -1 AND M.FECHA_DOCU >= @p0 AND M.FECHA_DOCU < @p1 ";
        internal const string FILTRO = "AND (@p2 = '' OR I.LIN_PROD = @p2) AND (@p3 = '' OR I.CVE_PROV = @p3) AND (@p4 = '' OR I.CVE_PROVCAT = @p4) ";

        public SqlMinveRepository(ISqlConnectionDB connection = null) : base(connection, c => c.SAE) { }

        /// <summary>Movements dated from <paramref name="desde"/> up to, not including, <paramref name="hasta"/>.</summary>
        public IEnumerable<Minve> getByCodigo(DateTime desde, DateTime hasta, FiltroRvu filtro)
        {
            return query<Minve>("SELECT I.CVE_ART, I.DESCR, I.LIN_PROD, I.EXIST, " + SUMAS + SALIDAS + FILTRO +
                                "GROUP BY I.CVE_ART, I.DESCR, I.LIN_PROD, I.EXIST ORDER BY I.CVE_ART",
                                desde, hasta, filtro.LineaProducto ?? "", filtro.Proveedor ?? "", filtro.Categoria ?? "");
        }
    }
}
