using Model.Abstract;
using Model.Entities;
using Model.Shared;
using System.Collections.Generic;

namespace Model.Concrete
{
    /// <summary>The inventory's products (SAE INVE) with their supplier and supplier category.</summary>
    public class SqlProductoOrdenCompraRepository : SqlRepository, IProductoOrdenCompraRepository
    {
        private const string SELECT =
            "SELECT i.CVE_ART AS Clave, i.DESCR AS Descripcion, i.LIN_PROD AS Linea, i.UNI_MED AS Unidad, i.UNI_ALT AS UnidadAlta, " +
            "i.CVE_ESQIMPU AS EsquemaImpuesto, i.CVE_PRODSERV, COALESCE(c.proveedor1, '') AS ClaveProveedor, c.categoria " +
            "FROM INVE i LEFT JOIN claveproveedorproducto c ON c.clave = i.CVE_ART ";

        public SqlProductoOrdenCompraRepository(ISqlConnectionDB connection = null) : base(connection, c => c.SAE) { }

        public ProductoOrdenCompra getBy(string clave)
        {
            return first<ProductoOrdenCompra>(SELECT + "WHERE i.CVE_ART = @p0", clave);
        }

        public IEnumerable<ProductoOrdenCompra> getByProveedor(string proveedor)
        {
            return query<ProductoOrdenCompra>(SELECT + "WHERE c.proveedor1 = @p0 ORDER BY i.CVE_ART", proveedor);
        }
    }
}
