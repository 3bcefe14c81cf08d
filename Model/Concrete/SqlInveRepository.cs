/*
 * Reads SAE products for purchase orders and for the inventory, checks whether a product exists in
 * INVE or in a warehouse (MULT), and applies stock movements. Two SELECT prefixes are shared:
 * PRODUCTO joins the tax scheme for order lines, and COLUMNAS lists raw INVE columns. Callers
 * append a WHERE or an ORDER BY to either.
 */
using Model.Entities;
using Model.Shared;
using System.Collections.Generic;

namespace Model.Concrete
{
    /// <summary>
    /// SAE inventory: the products (INVE, with their tax scheme IMPU and prices PRECIO_X_PROD), their stock per
    /// warehouse (MULT) and the stock movements (MINVE).
    /// </summary>
    public class SqlInveRepository : SqlRepository
    {
        /// <summary>
        /// The LEFT JOIN keeps products with no matching IMPU scheme, leaving IEPS and IVA null.
        /// The trailing space lets a WHERE clause be appended directly.
        /// </summary>
        private const string PRODUCTO = "SELECT i.CVE_ART AS Clave, i.DESCR AS Descripcion, i.COSTO_PROM, i.COSTO_PROM AS CostoPorUnidad, " +
            "i.UNI_MED AS Unidad, i.EXIST, i.TIPO_ELE AS TipoProducto, i.LIN_PROD AS Linea, i.CVE_ESQIMPU AS EsquemaImpuesto, " +
            "e.IMPUESTO1 AS IEPS, e.IMPUESTO4 AS IVA FROM INVE i LEFT JOIN IMPU e ON e.CVE_ESQIMPU = i.CVE_ESQIMPU ";

        private const string COLUMNAS = "SELECT CVE_ART, DESCR, LIN_PROD, UNI_MED, CVE_PROV, CVE_PROVCAT AS CATEGORIA, CVE_ESQIMPU, EXIST, ULT_COSTO, COSTO_PROM FROM INVE ";

        public SqlInveRepository(ISqlConnectionDB connection = null) : base(connection, c => c.SAE) { }

        public ProductoOrdenCompra getProducto(string clave)
        {
            return first<ProductoOrdenCompra>(PRODUCTO + "WHERE i.CVE_ART = @p0", clave);
        }

        /// <summary>Products whose key or description holds the text.</summary>
        public List<ProductoOrdenCompra> getProductos(string texto)
        {
            // The text is wrapped in % for ILIKE, a case-insensitive match anywhere in the value.
            // For example, "tor" finds both the key TOR-1 and "Tornillo", and empty text matches
            // every product.
            return query<ProductoOrdenCompra>(PRODUCTO + "WHERE i.CVE_ART ILIKE @p0 OR i.DESCR ILIKE @p0 ORDER BY i.CVE_ART", "%" + texto + "%");
        }

        public PreciosProducto getPrecios(string clave)
        {
            return first<PreciosProducto>("SELECT PRECIO AS PrecioPublico FROM PRECIO_X_PROD WHERE CVE_ART = @p0 AND CVE_PRECIO = 1", clave);
        }

        public bool exist(string clave)
        {
            return scalar("SELECT 1 FROM INVE WHERE CVE_ART = @p0", clave) != null;
        }

        public bool existEnAlmacen(string clave, int almacen)
        {
            return scalar("SELECT 1 FROM MULT WHERE CVE_ART = @p0 AND CVE_ALM = @p1", clave, almacen) != null;
        }

        /// <summary>Records the movement and moves the product's stock, in all and in its warehouse.</summary>
        public void movimiento(Kardex m)
        {
            // The movement row keeps the quantity together with its SIGNO. Both stock updates then
            // add SIGNO × CANT, so SIGNO -1 with CANT 5 takes 5 from INVE and 5 from that
            // warehouse's MULT row.
            execute("INSERT INTO MINVE (CVE_ART, ALMACEN, CVE_CPTO, FECHA_DOCU, TIPO_DOC, REFER, CLAVE_CLPV, VEND, CANT, COSTO, PRECIO, SIGNO) " +
                    "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11)",
                    m.CVE_ART, m.ALMACEN, m.CVE_CPTO, m.FECHA_DOCU, m.TIPO_DOC, m.REFER, m.CLAVE_CLPV, m.VEND, m.CANT, m.COSTO, m.PRECIO, m.SIGNO);
            execute("UPDATE INVE SET EXIST = EXIST + @p1 WHERE CVE_ART = @p0", m.CVE_ART, m.SIGNO * m.CANT);
            // A product with no MULT row for this warehouse gets no per-warehouse change, because
            // UPDATE adds no rows.
            execute("UPDATE MULT SET EXIST = EXIST + @p2 WHERE CVE_ART = @p0 AND CVE_ALM = @p1", m.CVE_ART, m.ALMACEN, m.SIGNO * m.CANT);
        }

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
            // Sets the total stock outright, unlike movimiento: it writes no MINVE record and
            // makes no MULT change.
            execute("UPDATE INVE SET EXIST = @p1 WHERE CVE_ART = @p0", cveArt, existencia);
        }
    }
}
