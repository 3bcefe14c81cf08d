using Model.Entities;
using Model.Shared;
using System.Collections.Generic;

namespace Model.Concrete
{
    /// <summary>
    /// Sends this store's stock to the linked server, where every warehouse has its stock per product (MULT).
    /// </summary>
    public class SqlRemoteUpdaterExistenciasInventario : SqlRepository
    {
        public SqlRemoteUpdaterExistenciasInventario(ISqlConnectionDB connection = null) : base(connection, c => c.LINKED_ERP) { }

        public void actualizarExistencias(int almacen, IEnumerable<Inve> inves)
        {
            foreach (Inve inve in inves)
                execute("UPDATE MULT SET EXIST = @p2 WHERE CVE_ART = @p0 AND CVE_ALM = @p1", inve.CVE_ART, almacen, inve.EXIST);
        }
    }
}
