using Model.Concrete;
using Model.Entities;
using System.Collections.Generic;

namespace Controller.FaseII
{
    /// <summary>
    /// Finds SAE products for a document line: those matching a text, one by key (null when there is none), and its
    /// prices.
    /// </summary>
    public class SelectorProductoController
    {
        private static SelectorProductoController instance;
        private readonly SqlInveRepository inventario = new SqlInveRepository();

        public static SelectorProductoController getInstance()
        {
            return instance ?? (instance = new SelectorProductoController());
        }

        public ProductoOrdenCompra getProducto(string clave)
        {
            return inventario.getProducto(clave);
        }

        public List<ProductoOrdenCompra> getProductos(string texto)
        {
            return inventario.getProductos(texto);
        }

        public PreciosProducto setPrecios(string clave)
        {
            return inventario.getPrecios(clave);
        }
    }
}
