/*
 * Writes new products through repositories and commits or rolls back through the shared
 * transactional connection. registrar does the writes for one product: inventory row, two prices,
 * supplier key, one row per warehouse, optional replication rows and a history row. Save runs it
 * for every product of a batch and then commits once. The other methods are lookups used before
 * saving: existence of keys, lines and SAT codes, the next folio, the multi-warehouse setting and
 * the SAE inventory backup.
 */
using Model.Abstract;
using Model.Concrete;
using Model.ConcreteSae7;
using Model.Entities;
using Model.Shared;
using System;
using System.Collections.Generic;

namespace Controller
{
    /// <summary>
    /// Registers products: each lands in the SAE inventory with its prices, its supplier key, a row in every
    /// chosen warehouse and a history row, all in the shared transaction, which Save commits or rolls back.
    /// Also backs up the SAE inventory into the ERP.
    /// </summary>
    public class ProductoController
    {
        /// <summary>
        /// The connection whose commit and rollback Save calls; it is closed and reopened after
        /// every save.
        /// </summary>
        private readonly TransactionSqlConnectionDB connection;
        private readonly SqlProductoRepository productoRepository;
        private readonly IPrecioRepository precioRepository;
        private readonly IRegistroHistorialRepository historialRepository;
        private readonly SqlFolioProductoRepository folioRepository;
        private readonly SqlClaveProveedorProductoRepository claveProveedorRepository;
        private readonly SqlRespaldoProductoRepository respaldoRepository;
        private readonly ILineaProductoRepository lineaRepository;
        private readonly ICodigoProdServRepository codigoProdServRepository;
        private readonly SqlInveAltaRepository inveAltaRepository;
        private readonly SqlConfiguracionRepository configuracionRepository;
        private readonly SqlMULTRepository multRepository;
        private readonly SqlRemoteMultiInveRepository multiInveRepository;

        public ProductoController(TransactionSqlConnectionDB connection, SqlProductoRepository productoRepository,
                                  IPrecioRepository precioRepository, IRegistroHistorialRepository historialRepository,
                                  SqlFolioProductoRepository folioRepository, SqlClaveProveedorProductoRepository claveProveedorRepository,
                                  SqlRespaldoProductoRepository respaldoRepository, SqlProveedorFamiliaRepository proveedorFamiliaRepository,
                                  ILineaProductoRepository lineaRepository, ICodigoProdServRepository codigoProdServRepository,
                                  SqlInveAltaRepository inveAltaRepository, SqlConfiguracionRepository configuracionRepository,
                                  SqlMULTRepository multRepository, SqlRemoteMultiInveRepository multiInveRepository)
        {
            this.connection = connection;
            this.productoRepository = productoRepository;
            this.precioRepository = precioRepository;
            this.historialRepository = historialRepository;
            this.folioRepository = folioRepository;
            this.claveProveedorRepository = claveProveedorRepository;
            this.respaldoRepository = respaldoRepository;
            this.lineaRepository = lineaRepository;
            this.codigoProdServRepository = codigoProdServRepository;
            this.inveAltaRepository = inveAltaRepository;
            this.configuracionRepository = configuracionRepository;
            this.multRepository = multRepository;
            this.multiInveRepository = multiInveRepository;
        }

        /// <summary>The reason the last save failed, "" when it did not.</summary>
        public string Errores { get; private set; } = "";

        public bool inventarioVacio()
        {
            return respaldoRepository.vacio();
        }

        public IEnumerable<RespaldoProducto> getProductos()
        {
            return respaldoRepository.getProductos();
        }

        public void importarInventario(RespaldoProducto producto)
        {
            respaldoRepository.insert(producto);
        }

        public FolioProducto getNextFolio()
        {
            return folioRepository.getNextFolio();
        }

        public bool Exist(string clave)
        {
            return productoRepository.exist(clave);
        }

        public bool existLinea(string linea)
        {
            return lineaRepository.exist(linea);
        }

        public bool existCodigoSat(string codigo)
        {
            return codigoProdServRepository.exist(codigo);
        }

        public bool replicacionAutomaticaEnMultialmacen()
        {
            // The setting is numeric, and only the value 1 counts as on.
            return configuracionRepository.get().ConfiguracionMultialmacen.ReplicacionAutomatica == 1;
        }

        public bool Save(Usuario usuario, Producto producto, List<ALMACENES> almacenes, bool replicar)
        {
            // A single product takes the batch path, so it gets a folio and a commit of its own.
            return Save(usuario, new List<Producto> { producto }, almacenes, replicar);
        }

        /// <summary>
        /// Registers the products under one folio. With replicar, each is also queued for the chosen warehouses'
        /// inventories. Commits when every write succeeded; otherwise rolls back, keeps the reason in Errores and
        /// returns false. The connection is then ready for the next save.
        /// </summary>
        public bool Save(Usuario usuario, List<Producto> productos, List<ALMACENES> almacenes, bool replicar)
        {
            Errores = "";
            try
            {
                // The folio is read once, so every product of the call shares it;
                // HistorialController.getProductos later returns the whole batch under that folio.
                int folio = folioRepository.getNextFolio().Folio;
                foreach (Producto producto in productos)
                    registrar(usuario, producto, almacenes, replicar, folio);
                connection.commit();
                return true;
            }
            catch (Exception ex)
            {
                Errores = ex.Message;
                connection.rollback();
                return false;
            }
            finally
            {
                // Runs after both the commit and the rollback, leaving the connection open for the
                // next Save.
                connection.close();
                connection.open();
            }
        }

        private void registrar(Usuario usuario, Producto producto, List<ALMACENES> almacenes, bool replicar, int folio)
        {
            string clave = producto.DatosGenerales.Clave;
            PreciosYControl precios = producto.PreciosYControl;
            // Only the public price and price 3 are stored, the same two that HistorialController
            // reads back.
            inveAltaRepository.insert(producto);
            precioRepository.guardar(clave, SqlPrecioRepository.PUBLICO, precios.Publico);
            precioRepository.guardar(clave, SqlPrecioRepository.PRECIO3, precios.Precio3);
            claveProveedorRepository.guardar(clave, precios.Proveedor1, precios.Categoria);
            // With an empty warehouse list, only the inventory row, prices, supplier key and
            // history row are written. With replicar, each warehouse gets both its own row and a
            // replication row.
            foreach (ALMACENES almacen in almacenes)
            {
                multRepository.insert(clave, almacen.CVE_ALM);
                if (replicar)
                    multiInveRepository.insert(producto, almacen.CVE_ALM);
            }
            // usuario must not be null here. Fecha is the local time, and its date is what the day
            // reports filter on.
            historialRepository.insert(new RegistroHistorial
            {
                Folio = folio,
                Tipo = RegistroHistorialTipo.NUEVO_PRODUCTO.ToString(),
                Clave = clave,
                Usuario = usuario.Name,
                Fecha = DateTime.Now
            });
        }
    }
}
