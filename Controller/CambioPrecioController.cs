/*
 * Looks up a product, fills in its public price and tax rates, and posts a price change: the folio
 * is drawn first, then the inventory is updated, and only when that succeeds is the change stored
 * and a history row added. The exist and get pairs turn a value typed on screen into the form the
 * catalogue stores it in. Each get method dereferences the row it finds, so it must follow a true
 * from its exist method.
 */
using Model.Abstract;
using Model.Concrete;
using Model.Entities;
using System;

namespace Controller
{
    /// <summary>
    /// Changes the price and attributes of existing products. The writes go through the repositories built on the
    /// window's shared transaction; the window commits or rolls back.
    /// </summary>
    public class CambioPrecioController
    {
        private readonly IProductoOrdenCompraRepository productoRepository;
        private readonly IRegistroHistorialRepository historialRepository;
        private readonly IPrecioRepository precioRepository;
        private readonly IProductoCambioPrecioRepository productoCambioPrecioRepository;
        private readonly IFolioCambioPrecioRepository folioRepository;
        private readonly IEsquemaRepository esquemaRepository;
        private readonly IInveCPRepository inveCPRepository;
        private readonly ILineaProductoRepository lineaRepository;
        private readonly IUnidadMedidaRepository unidadMedidaRepository;
        private readonly IProveedorRepository proveedorRepository;
        private readonly ICategoriaProveedorRepository categoriaProveedorRepository;
        private readonly ICodigoProdServRepository codigoProdServRepository;

        /// <summary>The window hands the product repository twice (first and seventh); the first is used.</summary>
        public CambioPrecioController(IProductoOrdenCompraRepository productoRepository, IRegistroHistorialRepository historialRepository,
                                      IPrecioRepository precioRepository, IProductoCambioPrecioRepository productoCambioPrecioRepository,
                                      IFolioCambioPrecioRepository folioRepository, IEsquemaRepository esquemaRepository,
                                      IProductoOrdenCompraRepository repo, IInveCPRepository inveCPRepository,
                                      ILineaProductoRepository lineaRepository, IUnidadMedidaRepository unidadMedidaRepository,
                                      IProveedorRepository proveedorRepository, ICategoriaProveedorRepository categoriaProveedorRepository,
                                      ICodigoProdServRepository codigoProdServRepository)
        {
            this.productoRepository = productoRepository;
            this.historialRepository = historialRepository;
            this.precioRepository = precioRepository;
            this.productoCambioPrecioRepository = productoCambioPrecioRepository;
            this.folioRepository = folioRepository;
            this.esquemaRepository = esquemaRepository;
            this.inveCPRepository = inveCPRepository;
            this.lineaRepository = lineaRepository;
            this.unidadMedidaRepository = unidadMedidaRepository;
            this.proveedorRepository = proveedorRepository;
            this.categoriaProveedorRepository = categoriaProveedorRepository;
            this.codigoProdServRepository = codigoProdServRepository;
        }

        /// <summary>The product of that key, or null when it is not in the inventory.</summary>
        public ProductoOrdenCompra getProductoBy(string clave)
        {
            return productoRepository.getBy(clave);
        }

        /// <summary>Fills in the product's public price and the IVA and IEPS of its tax scheme.</summary>
        public void setPreciosYEsquema(ProductoOrdenCompra producto)
        {
            // Price list PUBLICO; the value is whatever getPrecio returns for the key.
            producto.Precio = precioRepository.getPrecio(producto.Clave, SqlPrecioRepository.PUBLICO);
            // The product's scheme number is looked up as text.
            Esquema esquema = esquemaRepository.getBy(producto.EsquemaImpuesto.ToString());
            // With no scheme found, IVA and IEPS keep the values the product already had.
            if (esquema != null)
            {
                producto.IVA = esquema.Iva;
                producto.IEPS = esquema.Ieps;
            }
        }

        /// <summary>
        /// Writes the change into the inventory, keeps it under the next price-change folio and adds a history row.
        /// False when the product is not in the inventory.
        /// </summary>
        public bool CambiarPrecio(Usuario usuario, ProductoCambioPrecio cambio)
        {
            // Set before anything else so the stored change and the history row carry the same
            // folio.
            cambio.Folio = folioRepository.getNextFolio();
            // A false update returns before any insert, so nothing else is written for that
            // change.
            if (!inveCPRepository.update(cambio))
                return false;
            productoCambioPrecioRepository.insert(cambio);
            // usuario is dereferenced here, so it must not be null; Tipo is the enum member's name
            // as text.
            historialRepository.insert(new RegistroHistorial
            {
                Folio = cambio.Folio,
                Tipo = RegistroHistorialTipo.CAMBIO_PRECIO.ToString(),
                Clave = cambio.Clave,
                Usuario = usuario.Name,
                Fecha = DateTime.Now
            });
            return true;
        }

        public bool existLinea(string linea)
        {
            return lineaRepository.exist(linea);
        }

        /// <summary>The stored key of the line typed, as the catalogue writes it.</summary>
        public string getLinea(string linea)
        {
            // getBy's result is dereferenced, so call this only after existLinea returns true.
            return lineaRepository.getBy(linea).Linea;
        }

        public bool existUnidadMedida(string unidad)
        {
            return unidadMedidaRepository.exist(unidad);
        }

        public string getUnidadMedida(string unidad)
        {
            // Same pairing: call after existUnidadMedida; gives the unit's Clave.
            return unidadMedidaRepository.getBy(unidad).Clave;
        }

        public bool existEsquema(string esquema)
        {
            return esquemaRepository.exist(esquema);
        }

        public string getEsquema(string esquema)
        {
            // Call after existEsquema; gives the scheme's Clave.
            return esquemaRepository.getBy(esquema).Clave;
        }

        public bool existClaveProveedor(string proveedor)
        {
            return proveedorRepository.exist(proveedor);
        }

        public string getClaveProveedor(string proveedor)
        {
            // Call after existClaveProveedor; gives the supplier's Clave.
            return proveedorRepository.getBy(proveedor).Clave;
        }

        public bool existCategoriaProveedor(string categoria)
        {
            return categoriaProveedorRepository.exist(categoria);
        }

        public string getCategoriaProveedor(string categoria)
        {
            // Call after existCategoriaProveedor; gives the category's Clave.
            return categoriaProveedorRepository.getBy(categoria).Clave;
        }

        public bool existCodigoProdServ(string codigo)
        {
            return codigoProdServRepository.exist(codigo);
        }

        public string getCodigoProdServ(string codigo)
        {
            // Call after existCodigoProdServ; gives the Codigo column rather than a Clave.
            return codigoProdServRepository.getBy(codigo).Codigo;
        }
    }
}
