/*
 * Reads product rows from INVE and writes them one at a time into inveerp, on the connection of
 * the ERP settings section; vacio tells whether inveerp has any row yet. getProductos returns key,
 * description, line and unit ordered by key, and insert writes exactly those four fields.
 */
using Model.Entities;
using Model.Shared;
using System.Collections.Generic;

namespace Model.Concrete
{
    /// <summary>Copies the SAE inventory (INVE) into the ERP's INVEERP.</summary>
    public class SqlRespaldoProductoRepository : SqlRepository
    {
        public SqlRespaldoProductoRepository(ISqlConnectionDB connection = null) : base(connection, c => c.ERP) { }

        public bool vacio()
        {
            // A null scalar means the query found no row, so inveerp is empty.
            return scalar("SELECT 1 FROM inveerp LIMIT 1") == null;
        }

        public IEnumerable<RespaldoProducto> getProductos()
        {
            return query<RespaldoProducto>("SELECT CVE_ART, DESCR, LIN_PROD, UNI_MED FROM INVE ORDER BY CVE_ART");
        }

        public void insert(RespaldoProducto p)
        {
            execute("INSERT INTO inveerp (cve_art, descr, lin_prod, uni_med) VALUES (@p0, @p1, @p2, @p3)",
                    p.CVE_ART, p.DESCR, p.LIN_PROD, p.UNI_MED);
        }
    }
}
