/*
 * Reads products from SAE INVE in the shape that purchase orders and finders use, and stores and
 * reads the lines of the ERP's purchase orders. All product reads share SELECT_INVE, which takes
 * the supplier and category from claveproveedorproducto when it has them, falls back to INVE's,
 * and joins the tax scheme for its IVA and IEPS rates; callers add only the WHERE and ORDER BY.
 * getBy(int) loads an order's lines with a note for each, and SqlOrdenCompraRepository uses it to
 * fill an order.
 */
using Model.Abstract;
using Model.Entities;
using Model.Shared;
using System;
using System.Collections.Generic;

namespace Model.Concrete
{
    /// <summary>
    /// Products as the finders, the price change and the purchase order see them (SAE INVE, with the supplier and
    /// category the ERP keeps for the product, else those of INVE, and the tax scheme's rates), and the lines of the
    /// ERP's purchase orders.
    /// </summary>
    public class SqlProductoOrdenCompraRepository : SqlRepository, IProductoOrdenCompraRepository
    {
        /// <summary>
        /// The ERP's supplier wins, then INVE's, then '': with proveedor1 null and CVE_PROV 'P1'
        /// the result is 'P1', and with both null it is ''.
        /// </summary>
        private const string PROVEEDOR = "COALESCE(c.proveedor1, i.CVE_PROV, '')";
        /// <summary>
        /// There is no '' fallback here, so a product with no category on either side has a null
        /// category.
        /// </summary>
        private const string CATEGORIA = "COALESCE(c.categoria, i.CVE_PROVCAT)";
        /// <summary>
        /// Ends with a space and no WHERE, so each caller appends its own clause. The category
        /// fills two properties, and ULT_COSTO is read as Precio.
        /// </summary>
        public const string SELECT_INVE = "SELECT i.CVE_ART AS Clave, i.DESCR AS Descripcion, i.UNI_MED AS Unidad, i.UNI_ALT AS UnidadAlta, " +
            "i.UNI_EMP AS UnidadEmpaque, i.LIN_PROD AS Linea, i.TIPO_ELE AS TipoProducto, i.CVE_PRODSERV, " + PROVEEDOR + " AS ClaveProveedor, " +
            CATEGORIA + " AS ClaveCategoriaProveedor, " + CATEGORIA + " AS Categoria, i.COSTO_PROM, i.EXIST, i.CVE_ESQIMPU AS EsquemaImpuesto, " +
            "e.CVE_ESQIMPU AS ClaveEsquema, e.IMPUESTO4 AS IVA, e.IMPUESTO1 AS IEPS, i.ULT_COSTO AS Precio " +
            "FROM INVE i LEFT JOIN claveproveedorproducto c ON c.clave = i.CVE_ART LEFT JOIN IMPU e ON e.CVE_ESQIMPU = i.CVE_ESQIMPU ";

        public SqlProductoOrdenCompraRepository(ISqlConnectionDB connection = null) : base(connection, c => c.SAE) { }

        public ProductoOrdenCompra getBy(string clave)
        {
            return first<ProductoOrdenCompra>(SELECT_INVE + "WHERE i.CVE_ART = @p0", clave);
        }

        public IEnumerable<ProductoOrdenCompra> getByProveedor(string proveedor)
        {
            // A single supplier goes through the array query as a one-element array.
            return getByProveedores(new[] { proveedor });
        }

        public List<ProductoOrdenCompra> getByProveedores(string[] proveedores)
        {
            // The array is cast to object so it stays one argument, @p0, instead of being taken as
            // the params array itself. = ANY matches any of its keys, so an empty array gives no
            // rows.
            return query<ProductoOrdenCompra>(SELECT_INVE + "WHERE " + PROVEEDOR + " = ANY(@p0) ORDER BY i.CVE_ART", (object)proveedores);
        }

        public List<ProductoOrdenCompra> filter(string texto)
        {
            // Wrapping the text in % matches it anywhere, and ILIKE ignores case; the same @p0 is
            // tested against both key and description. A % or _ typed in texto acts as a wildcard.
            return query<ProductoOrdenCompra>(SELECT_INVE + "WHERE i.CVE_ART ILIKE @p0 OR i.DESCR ILIKE @p0 ORDER BY i.CVE_ART", "%" + texto + "%");
        }

        public PreciosProducto getPrecios(string clave)
        {
            // Only price number 1 is read, into PrecioPublico.
            return first<PreciosProducto>("SELECT PRECIO AS PrecioPublico FROM PRECIO_X_PROD WHERE CVE_ART = @p0 AND CVE_PRECIO = 1", clave);
        }

        public float getPrecio(string clave)
        {
            // Reads the last cost ULT_COSTO, the same value SELECT_INVE maps to Precio; a null
            // from scalar gives 0.
            return Convert.ToSingle(scalar("SELECT ULT_COSTO FROM INVE WHERE CVE_ART = @p0", clave) ?? 0f);
        }

        public void save(ProductoOrdenCompra producto)
        {
            // The line's note must already carry its folio, because only that folio is stored; a
            // null Observacion throws before the insert.
            execute("INSERT INTO productoordencompra (folio, numeropartida, clave, cantidad, precio, descuento1, iva, ieps, claveesquema, numeroalmacen, folioobservacion) " +
                "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10)",
                producto.Folio, producto.NumeroPartida, producto.Clave, producto.Cantidad, producto.Precio, producto.Descuento1, producto.IVA, producto.IEPS,
                producto.ClaveEsquema, producto.NumeroAlmacen, producto.Observacion.Folio);
        }

        public List<ProductoOrdenCompra> getBy(int folio)
        {
            // The LEFT JOIN keeps lines whose product is gone from INVE, and the lines come in
            // line-number order.
            List<ProductoOrdenCompra> productos = query<ProductoOrdenCompra>(
                "SELECT p.folio, p.numeropartida, p.clave, i.DESCR AS Descripcion, i.UNI_MED AS Unidad, p.cantidad, p.precio, p.descuento1, p.iva, p.ieps, " +
                "p.claveesquema, p.numeroalmacen FROM productoordencompra p LEFT JOIN INVE i ON i.CVE_ART = p.clave WHERE p.folio = @p0 ORDER BY p.numeropartida", folio);
            // One query per line fetches its note, found by folio and line number; a line without
            // a note gets an empty one.
            foreach (var producto in productos)
                producto.Observacion = first<Observacion>("SELECT b.folio, b.content FROM productoordencompra p JOIN observacion b ON b.folio = p.folioobservacion " +
                    "WHERE p.folio = @p0 AND p.numeropartida = @p1", folio, producto.NumeroPartida) ?? new Observacion();
            return productos;
        }
    }
}
