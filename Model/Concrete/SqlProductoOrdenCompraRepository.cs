using Model.Entities;
using Model.Shared;
using System.Collections.Generic;

namespace Model.Concrete
{
    /// <summary>
    /// The products of the inventory (SAE INVE, read through the ERP connection that holds it) and the products saved
    /// with the phase I purchase orders.
    /// </summary>
    public class SqlProductoOrdenCompraRepository : SqlRepository
    {
        public const string SELECT_INVE = "SELECT CVE_ART AS Clave, DESCR AS Descripcion, UNI_MED AS Unidad, UNI_EMP AS UnidadEmpaque, LIN_PROD AS Linea, " +
            "TIPO_ELE AS TipoProducto, CVE_PROV AS ClaveProveedor, CVE_PROVCAT AS ClaveCategoriaProveedor, COSTO_PROM, EXIST, " +
            "CVE_ESQIMPU AS EsquemaImpuesto, IMPU.CLAVE AS ClaveEsquema, IMPU.IVA, IMPU.IEPS, ULT_COSTO AS Precio FROM INVE LEFT JOIN IMPU ON IMPU.CLAVE = CAST(CVE_ESQIMPU AS varchar)";

        public SqlProductoOrdenCompraRepository(ISqlConnectionDB connection = null) : base(connection, c => c.ERP) { }

        /// <summary>The product of the inventory with that key, or null.</summary>
        public ProductoOrdenCompra getBy(string clave)
        {
            return first<ProductoOrdenCompra>(SELECT_INVE + " WHERE CVE_ART = @p0", clave);
        }

        public List<ProductoOrdenCompra> getByProveedores(string[] proveedores)
        {
            return query<ProductoOrdenCompra>(SELECT_INVE + " WHERE CVE_PROV = ANY(@p0) ORDER BY CVE_ART", (object)proveedores);
        }

        /// <summary>The products whose key or description contains the text.</summary>
        public List<ProductoOrdenCompra> filter(string texto)
        {
            return query<ProductoOrdenCompra>(SELECT_INVE + " WHERE CVE_ART ILIKE @p0 OR DESCR ILIKE @p0 ORDER BY CVE_ART", "%" + texto + "%");
        }

        /// <summary>The public price (SAE price list 1) of a product, or null.</summary>
        public PreciosProducto getPrecios(string clave)
        {
            return first<PreciosProducto>("SELECT PRECIO AS PrecioPublico FROM PRECIO_X_PROD WHERE CVE_ART = @p0 AND CVE_PRECIO = 1", clave);
        }

        public float getPrecio(string clave)
        {
            return (float?)scalar("SELECT ULT_COSTO FROM INVE WHERE CVE_ART = @p0", clave) ?? 0;
        }

        public void save(ProductoOrdenCompra producto)
        {
            execute("INSERT INTO productoordencompra (folio, numeropartida, clave, cantidad, precio, descuento1, iva, ieps, claveesquema, numeroalmacen, folioobservacion) " +
                "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10)",
                producto.Folio, producto.NumeroPartida, producto.Clave, producto.Cantidad, producto.Precio, producto.Descuento1, producto.IVA, producto.IEPS,
                producto.ClaveEsquema, producto.NumeroAlmacen, producto.Observacion.Folio);
        }

        /// <summary>The products saved with an order, with their descriptions and notes.</summary>
        public List<ProductoOrdenCompra> getBy(int folio)
        {
            List<ProductoOrdenCompra> productos = query<ProductoOrdenCompra>(
                "SELECT p.folio, p.numeropartida, p.clave, i.DESCR AS Descripcion, i.UNI_MED AS Unidad, p.cantidad, p.precio, p.descuento1, p.iva, p.ieps, " +
                "p.claveesquema, p.numeroalmacen FROM productoordencompra p LEFT JOIN INVE i ON i.CVE_ART = p.clave WHERE p.folio = @p0 ORDER BY p.numeropartida", folio);
            foreach (var producto in productos)
                producto.Observacion = first<Observacion>("SELECT b.folio, b.content FROM productoordencompra p JOIN observacion b ON b.folio = p.folioobservacion " +
                    "WHERE p.folio = @p0 AND p.numeropartida = @p1", folio, producto.NumeroPartida) ?? new Observacion();
            return productos;
        }
    }
}
