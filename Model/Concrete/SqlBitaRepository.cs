/*
 * Adds rows to the SAE BITA log table. The caller supplies every column, including the CVE_BITA
 * key and the timestamp.
 */
using Model.Entities;
using Model.Shared;

namespace Model.Concrete
{
    /// <summary>
    /// The SAE log (BITA).
    /// </summary>
    public class SqlBitaRepository : SqlRepository
    {
        public SqlBitaRepository(ISqlConnectionDB connection = null) : base(connection, c => c.SAE) { }

        public void insert(Bita bita)
        {
            // The values bind to @p0 to @p5 in the same order as the column list.
            execute("INSERT INTO BITA (CVE_BITA, CVE_CLIE, USUARIO, ACTIVIDAD, FECHAHORA, OBSERVACIONES) VALUES (@p0, @p1, @p2, @p3, @p4, @p5)",
                    bita.CVE_BITA, bita.CVE_CLIE, bita.USUARIO, bita.ACTIVIDAD, bita.FECHAHORA, bita.OBSERVACIONES);
        }
    }
}
