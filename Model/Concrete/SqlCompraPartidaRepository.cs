/*
 * Reads the lines of one SAE purchase from PAR_COMPC by the document key.
 */
using Model.Entities;
using Model.Shared;
using System.Collections.Generic;

namespace Model.Concrete
{
    /// <summary>
    /// The lines of SAE purchases (PAR_COMPC).
    /// </summary>
    public class SqlCompraPartidaRepository : SqlRepository
    {
        public SqlCompraPartidaRepository(ISqlConnectionDB connection = null) : base(connection, c => c.SAE) { }

        public IEnumerable<CompraPartida> getPartidas(string cveDoc)
        {
            // The match on CVE_DOC is exact, and lines come back in NUM_PAR order; an unknown key
            // gives no rows.
            return query<CompraPartida>("SELECT CVE_DOC, NUM_PAR, CVE_ART, CANT, COST, TOT_PARTIDA FROM PAR_COMPC " +
                                        "WHERE CVE_DOC = @p0 ORDER BY NUM_PAR", cveDoc);
        }
    }
}
