/*
 * Inserts one line of a SAE delivery note into PAR_FACTR. It copies the document key, line number,
 * product, quantity, price, cost, tax and totals as given. Nothing is computed here, so the caller
 * must supply totals that agree with each other.
 */
using Model.Entities;
using Model.Shared;

namespace Model.Concrete
{
    /// <summary>
    /// The lines of SAE remisiones (PAR_FACTR).
    /// </summary>
    public class SqlProductoRemisionRepository : SqlRepository
    {
        public SqlProductoRemisionRepository(ISqlConnectionDB connection = null) : base(connection, c => c.SAE) { }

        public void insert(ProductoRemision partida)
        {
            execute("INSERT INTO PAR_FACTR (CVE_DOC, NUM_PAR, CVE_ART, CANT, PREC, COST, IMPU4, TOTIMP4, TOT_PARTIDA, NUM_ALM) " +
                    "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9)",
                    partida.CVE_DOC, partida.NUM_PAR, partida.CVE_ART, partida.CANT, partida.PREC, partida.COST, partida.IMPU4,
                    partida.TOTIMP4, partida.TOT_PARTIDA, partida.NUM_ALM);
        }
    }
}
