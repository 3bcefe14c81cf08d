using Model.Entities;
using Model.Shared;
using System.Collections.Generic;

namespace Model.Concrete
{
    /// <summary>
    /// Reaches the stock kept on the linked server (the LINKED_ERP database), where every warehouse has its stock per
    /// product (MULT).
    /// </summary>
    public class SqlRemoteUpdaterExistenciasInventario : SqlRepository
    {
        public SqlRemoteUpdaterExistenciasInventario(ISqlConnectionDB connection = null) : base(connection, c => c.LINKED_ERP) { }

        /// <summary>The number of products on the linked server, or null when the query gives no value.</summary>
        public int? counter()
        {
            return (int?)scalar("SELECT count(*)::int FROM inve");
        }

        public void actualizarExistencias(int almacen, IEnumerable<Inve> inves)
        {
            foreach (Inve inve in inves)
                execute("UPDATE MULT SET EXIST = @p2 WHERE CVE_ART = @p0 AND CVE_ALM = @p1", inve.CVE_ART, almacen, inve.EXIST);
        }
    }
}
