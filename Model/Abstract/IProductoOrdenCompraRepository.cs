using Model.Entities;
using System.Collections.Generic;

namespace Model.Abstract
{
    public interface IProductoOrdenCompraRepository
    {
        /// <summary>The product of that key, or null when it is not in the inventory.</summary>
        ProductoOrdenCompra getBy(string clave);
        IEnumerable<ProductoOrdenCompra> getByProveedor(string proveedor);
    }
}
