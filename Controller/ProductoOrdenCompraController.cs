using Model.Abstract;
using Model.Concrete;
using Model.Entities;
using System.Collections.Generic;
using System.Linq;

namespace Controller
{
    /// <summary>
    /// The product finder's filter: the chosen suppliers, the ticked supplier categories and product lines, and the
    /// suppliers' products that fall within them.
    /// </summary>
    public class ProductoOrdenCompraController
    {
        private readonly IProductoOrdenCompraRepository productoRepository;
        private readonly IProveedorRepository proveedorRepository;
        private readonly SqlProveedorFamiliaRepository familiaRepository;
        private readonly List<ProductoOrdenCompra> productos = new List<ProductoOrdenCompra>();

        public ProductoOrdenCompraController(IProductoOrdenCompraRepository productoRepository, IProveedorRepository proveedorRepository,
                                             SqlProveedorFamiliaRepository familiaRepository)
        {
            this.productoRepository = productoRepository;
            this.proveedorRepository = proveedorRepository;
            this.familiaRepository = familiaRepository;
        }

        public List<Proveedor> Proveedores { get; } = new List<Proveedor>();
        public List<FiltroSeleccion> Categorias { get; private set; } = new List<FiltroSeleccion>();
        public List<FiltroSeleccion> LineasProducto { get; private set; } = new List<FiltroSeleccion>();

        public List<ProductoOrdenCompra> ProductosFiltrados
        {
            get { return productos.Where(p => seleccionado(Categorias, p.Categoria) && seleccionado(LineasProducto, p.Linea)).ToList(); }
        }

        public void addProveedor(Proveedor proveedor)
        {
            Proveedores.Add(proveedor);
            productos.AddRange(productoRepository.getByProveedor(proveedor.Clave));
            recargarFiltros();
        }

        public void removeProveedor(Proveedor proveedor)
        {
            Proveedores.RemoveAll(p => p.Clave == proveedor.Clave);
            productos.RemoveAll(p => p.ClaveProveedor == proveedor.Clave);
            recargarFiltros();
        }

        public void limpiar()
        {
            Proveedores.Clear();
            productos.Clear();
            recargarFiltros();
        }

        public bool exist(Proveedor proveedor)
        {
            return Proveedores.Any(p => p.Clave == proveedor.Clave);
        }

        public bool exist(ProductoOrdenCompra producto)
        {
            return productos.Any(p => p.Clave == producto.Clave);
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

        /// <summary>The categories of the chosen suppliers and the lines of their products, keeping what was unticked.</summary>
        private void recargarFiltros()
        {
            Categorias = filtros(Categorias, Proveedores.SelectMany(p => familiaRepository.getFamilias(p.Clave)).Select(c => c.Clave));
            LineasProducto = filtros(LineasProducto, productos.Select(p => p.Linea));
        }

        private static List<FiltroSeleccion> filtros(List<FiltroSeleccion> anteriores, IEnumerable<string> claves)
        {
            return claves.Distinct().Select(c => new FiltroSeleccion { Clave = c, Seleccionado = seleccionado(anteriores, c) }).ToList();
        }

        /// <summary>A value is ticked unless the user unticked it.</summary>
        private static bool seleccionado(List<FiltroSeleccion> filtros, string clave)
        {
            return filtros.FirstOrDefault(f => f.Clave == clave)?.Seleccionado ?? true;
        }
    }
}
