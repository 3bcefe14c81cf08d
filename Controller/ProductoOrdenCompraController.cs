/*
 * Keeps a working set of suppliers in memory and, each time it changes, reloads the categories,
 * lines and products of all of them from the repositories. The category and line objects carry the
 * flags the user ticks. ProductosFiltrados reads those flags again each time it is read, so a tick
 * takes effect without a reload. Each reload replaces the category and line lists with the
 * repository's, so earlier ticks stay on the old objects.
 */
using Model.Concrete;
using Model.Entities;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Controller
{
    /// <summary>
    /// The product finder of the purchase order: a filter of suppliers, the categories and lines of their products
    /// (each can be unticked), and the products that pass the filter.
    /// </summary>
    public class ProductoOrdenCompraController
    {
        private readonly SqlProductoOrdenCompraRepository productoRepository;
        private readonly SqlProveedorRepository proveedorRepository;
        private readonly SqlProveedorFamiliaRepository familiaRepository;
        private readonly List<Proveedor> proveedores = new List<Proveedor>();
        private List<ProveedorFamilia> categorias = new List<ProveedorFamilia>();
        private List<ProveedorFamilia> lineas = new List<ProveedorFamilia>();
        private List<ProductoOrdenCompra> productos = new List<ProductoOrdenCompra>();

        public ProductoOrdenCompraController(SqlProductoOrdenCompraRepository productoRepository, SqlProveedorRepository proveedorRepository,
            SqlProveedorFamiliaRepository familiaRepository)
        {
            this.productoRepository = productoRepository;
            this.proveedorRepository = proveedorRepository;
            this.familiaRepository = familiaRepository;
        }

        public IEnumerable Proveedores => proveedores;
        public IEnumerable Categorias => categorias;
        public IEnumerable LineasProducto => lineas;

        /// <summary>The products of the suppliers whose category and line are ticked.</summary>
        public IEnumerable ProductosFiltrados => productos.Where(p => marcado(categorias, p.ClaveCategoriaProveedor) && marcado(lineas, p.Linea)).ToList();

        /// <summary>
        /// A key missing from the list counts as ticked, so a product whose category getCategorias
        /// did not return is still shown.
        /// </summary>
        private static bool marcado(List<ProveedorFamilia> familias, string clave)
        {
            return familias.FirstOrDefault(f => f.Clave == clave)?.Seleccionado ?? true;
        }

        public void addProveedor(Proveedor proveedor)
        {
            // A null supplier, or one whose key is already in the set, is ignored and causes no
            // reload.
            if (proveedor == null || exist(proveedor))
                return;
            proveedores.Add(proveedor);
            recargar();
        }

        public void removeProveedor(Proveedor proveedor)
        {
            // Matches by key, so another object with the same key works. The reload runs even when
            // nothing was removed.
            proveedores.RemoveAll(p => p.Clave == proveedor.Clave);
            recargar();
        }

        public void limpiar()
        {
            proveedores.Clear();
            recargar();
        }

        private void recargar()
        {
            // With no suppliers, the three lists come from calls given an empty key array.
            string[] claves = proveedores.Select(p => p.Clave).ToArray();
            categorias = familiaRepository.getCategorias(claves);
            lineas = familiaRepository.getLineas(claves);
            productos = productoRepository.getByProveedores(claves);
        }

        public bool exist(Proveedor proveedor)
        {
            return proveedores.Any(p => p.Clave == proveedor.Clave);
        }

        public bool exist(ProductoOrdenCompra producto)
        {
            // Only the filtered products are checked, so a product hidden by an unticked category
            // or line counts as absent.
            return ProductosFiltrados.Cast<ProductoOrdenCompra>().Any(p => p.Clave == producto.Clave);
        }

        public Proveedor getProveedor(string clave)
        {
            return proveedorRepository.getBy(clave);
        }

        public ProductoOrdenCompra getProducto(string clave)
        {
            return productoRepository.getBy(clave);
        }

        public string getClaveProveedorByClaveArt(string clave)
        {
            return productoRepository.getBy(clave)?.ClaveProveedor;
        }
    }
}
