using Model.Entities;
using Model.Shared;
using System.Collections.Generic;

namespace Model.Concrete
{
    /// <summary>
    /// The lines of a delivery note as its XML carries them to the branch that records it as a purchase.
    /// </summary>
    public class SqlXmlCompraRepository : SqlRepository
    {
        public SqlXmlCompraRepository(ISqlConnectionDB connection = null) : base(connection, c => c.SAE) { }

        public List<PAR_FACTR> getPartidas(string folio)
        {
            return query<PAR_FACTR>("SELECT p.NUM_PAR, p.CVE_ART, i.DESCR, p.CANT, p.UNI_VENTA, p.PREC, p.DESC1, p.IMPU1, p.IMPU4 " +
                                    "FROM PAR_FACTR p LEFT JOIN INVE i ON i.CVE_ART = p.CVE_ART WHERE p.CVE_DOC = @p0 ORDER BY p.NUM_PAR", folio);
        }
    }
}
