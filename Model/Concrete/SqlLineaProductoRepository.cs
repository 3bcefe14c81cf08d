/*
 * The SAE product-line catalog (CLIN), listing its keys as Linea and adding new ones.
 */
using Model.Abstract;
using Model.Entities;
using Model.Shared;

namespace Model.Concrete
{
    public class SqlLineaProductoRepository : SqlCatalogoRepository<LineaProducto>, ILineaProductoRepository
    {
        public SqlLineaProductoRepository(ISqlConnectionDB connection = null)
            : base(connection, c => c.SAE, "SELECT CVE_LIN AS Linea FROM CLIN", "CVE_LIN", "CVE_LIN") { }

        public bool save(LineaProducto linea)
        {
            // Returns true only when the INSERT adds exactly one row.
            return execute("INSERT INTO CLIN (CVE_LIN) VALUES (@p0)", linea.Linea) == 1;
        }
    }
}
