using Model.Entities;
using Model.Shared;
using System.Collections.Generic;

namespace Model.Concrete
{
    /// <summary>
    /// The SAE inventory (INVE).
    /// </summary>
    public class SqlInveRepository : SqlRepository
    {
        private const string COLUMNAS = "SELECT CVE_ART, DESCR, LIN_PROD, UNI_MED, CVE_PROV, CATEGORIA, CVE_ESQIMPU, EXIST, ULT_COSTO, COSTO_PROM FROM INVE ";

        public SqlInveRepository(ISqlConnectionDB connection = null) : base(connection, c => c.SAE) { }

        public IEnumerable<Inve> getInves()
        {
            return query<Inve>(COLUMNAS + "ORDER BY CVE_ART");
        }

        public Inve getBy(string cveArt)
        {
            return first<Inve>(COLUMNAS + "WHERE CVE_ART = @p0", cveArt);
        }

        public void updateExistencia(string cveArt, float existencia)
        {
            execute("UPDATE INVE SET EXIST = @p1 WHERE CVE_ART = @p0", cveArt, existencia);
        }
    }
}
