using Model.Entities;
using Model.Shared;

namespace Model.Concrete
{
    /// <summary>
    /// SAE remisiones (FACTR).
    /// </summary>
    public class SqlRemisionRepository : SqlRepository
    {
        public SqlRemisionRepository(ISqlConnectionDB connection = null) : base(connection, c => c.SAE) { }

        public void insert(FACTR remision)
        {
            execute("INSERT INTO FACTR (CVE_DOC, CVE_CLPV, STATUS, FECHA_DOC, CAN_TOT, IMP_TOT4, IMPORTE, DAT_MOSTR, NUM_ALMA) " +
                    "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8)",
                    remision.CVE_DOC, remision.CVE_CLPV, remision.STATUS, remision.FECHA_DOC, remision.CAN_TOT, remision.IMP_TOT4,
                    remision.IMPORTE, remision.DAT_MOSTR, remision.NUM_ALMA);
        }
    }
}
