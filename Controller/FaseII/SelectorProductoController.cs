using Model.Concrete;
using Model.Entities;
using System.Collections.Generic;

namespace Controller.FaseII
{
    /// <summary>The product finder of the document lines: products by key or description, with their public price.</summary>
    public class SelectorProductoController
    {
        private static readonly SelectorProductoController instance = new SelectorProductoController();

        public static SelectorProductoController getInstance() => instance;

        public ProductoOrdenCompra getProducto(string clave) => new SqlProductoOrdenCompraRepository().getBy(clave);

        public List<ProductoOrdenCompra> getProductos(string texto) => new SqlProductoOrdenCompraRepository().filter(texto);

        public PreciosProducto setPrecios(string clave) => new SqlProductoOrdenCompraRepository().getPrecios(clave);
    }
}
