using Model.Entities;
using Model.Shared;
using System;
using System.Collections.Generic;

namespace Model.Concrete
{
    /// <summary>
    /// The RVU of every branch: the branches' stock movements (MINVE, with the branch in SUCURSAL) kept in the
    /// branches' database, summed by product.
    /// </summary>
    public class SqlRvuConsolidadoRepository : SqlRepository
    {
        public SqlRvuConsolidadoRepository(ISqlConnectionDB connection = null) : base(connection, c => c.Sucursales) { }

        /// <summary>Movements dated from <paramref name="desde"/> up to, not including, <paramref name="hasta"/>.</summary>
        public IEnumerable<RegistroRVUConsolidado> getByCodigo(DateTime desde, DateTime hasta, FiltroRvu filtro)
        {
            return query<RegistroRVUConsolidado>("SELECT I.CVE_ART, I.DESCR, I.LIN_PROD, COUNT(DISTINCT M.SUCURSAL) AS SUCURSALES, " +
                                                 SqlMinveRepository.SUMAS + SqlMinveRepository.SALIDAS + SqlMinveRepository.FILTRO +
                                                 "GROUP BY I.CVE_ART, I.DESCR, I.LIN_PROD ORDER BY I.CVE_ART",
                                                 desde, hasta, filtro.LineaProducto ?? "", filtro.Proveedor ?? "", filtro.Categoria ?? "");
        }
    }
}
