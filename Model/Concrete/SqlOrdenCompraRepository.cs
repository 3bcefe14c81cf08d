using Model.Entities;
using Model.Shared;

namespace Model.Concrete
{
    public class SqlOrdenCompraRepository : SqlRepository
    {
        public SqlOrdenCompraRepository(ISqlConnectionDB connection = null) : base(connection, c => c.ERP) { }

        /// <summary>The purchase order of that folio with its products, or null.</summary>
        public OrdenCompra getBy(int folio)
        {
            OrdenCompra orden = first<OrdenCompra>("SELECT folio, claveproveedor, fecha FROM ordencompra WHERE folio = @p0", folio);
            if (orden != null)
                orden.Productos = query<ProductoOrdenCompra>("SELECT folio, clave, cantidad, precio FROM productoordencompra WHERE folio = @p0 ORDER BY clave", folio);
            return orden;
        }
    }
}
