/*
 * A lazily created single instance that supplies the lookup lists for the bulk product-entry grid
 * and saves a batch of products. Most lists come from a new repository on each call.
 * Classifications and costing methods are fixed in code. Saving builds a ProductoController on one
 * transactional connection, keeps its error text for getLogErrores and then closes the connection.
 */
using Model.Concrete;
using Model.ConcreteSae7;
using Model.Entities;
using Model.Shared;
using System.Collections.Generic;

namespace Controller.FaseII
{
    /// <summary>Registers several products at once, with the catalogues their grid offers.</summary>
    public class AltaProductoController
    {
        /// <summary>
        /// Created on the first getInstance call. The private constructor sends every caller
        /// through it.
        /// </summary>
        private static AltaProductoController instance;
        /// <summary>
        /// Holds only the result of the latest save and is overwritten each time. It stays empty
        /// until the first save.
        /// </summary>
        private string logErrores = "";

        private AltaProductoController() { }

        public static AltaProductoController getInstance()
        {
            return instance ?? (instance = new AltaProductoController());
        }

        public IEnumerable<LineaProducto> getLineas()
        {
            return new SqlLineaProductoRepository().getAll();
        }

        /// <summary>The accounting classifications; the product form lists them in the same order.</summary>
        public IEnumerable<ClasificacionContable> getClasificaciones()
        {
            // A new list on each call. The single-letter Clave is the value that identifies the
            // classification.
            return new List<ClasificacionContable>
            {
                new ClasificacionContable { Clave = "G", Descripcion = "Mercancía general" },
                new ClasificacionContable { Clave = "C", Descripcion = "Consumo interno" },
                new ClasificacionContable { Clave = "A", Descripcion = "Activo fijo" },
                new ClasificacionContable { Clave = "S", Descripcion = "Servicio" }
            };
        }

        public IEnumerable<UnidadMedida> getUnidades()
        {
            return new SqlUnidadMedidaRepository().getAll();
        }

        public IEnumerable<CodigoProdServ> getCodigosSat()
        {
            return new SqlCodigoProdServRepository().getAll();
        }

        /// <summary>The costing methods, as the product form's radio buttons name them.</summary>
        public IEnumerable<Costeo> getCosteos()
        {
            // The key letters do not follow the descriptions' initials: "U" is UEPS and "E" is
            // PEPS, so match by Clave and not by text.
            return new List<Costeo>
            {
                new Costeo { Clave = "U", Descripcion = "UEPS" },
                new Costeo { Clave = "E", Descripcion = "PEPS" },
                new Costeo { Clave = "P", Descripcion = "Promedio" },
                new Costeo { Clave = "S", Descripcion = "Estándar" }
            };
        }

        public IEnumerable<Esquema> getEsquemas()
        {
            return new SqlEsquemaRepository().getAll();
        }

        public IEnumerable<CategoriaProveedor> getCategorias()
        {
            return new SqlCategoriaProveedorRepository().getAll();
        }

        public IEnumerable<Proveedor> getProveedores()
        {
            return new SqlProveedorRepository().getAll();
        }

        public bool existeClave(string clave)
        {
            // True when the key is already in use. A new repository is made on each call.
            return new SqlProductoRepository().exist(clave);
        }

        /// <summary>Registers every product under one folio in one transaction: all of them or none.</summary>
        public bool save(List<Producto> productos, Usuario usuario, List<ALMACENES> almacenes)
        {
            // This one connection goes to every repository that takes one, so their writes share
            // the transaction. SqlFolioProductoRepository is built without it.
            var conexion = new TransactionSqlConnectionDB();
            // The arguments are positional and must follow ProductoController's constructor order.
            // Each null fills a dependency that this bulk save does not provide.
            var controller = new ProductoController(conexion, new SqlProductoRepository(conexion), new SqlPrecioRepository(conexion),
                new SqlRegistroHistorialRepository(conexion), new SqlFolioProductoRepository(), new SqlClaveProveedorProductoRepository(conexion),
                null, null, null, null, new SqlInveAltaRepository(conexion), null, new SqlMULTRepository(conexion),
                new SqlRemoteMultiInveRepository(conexion));
            bool success = controller.Save(usuario, productos, almacenes, true);
            // Copied before the connection closes, so getLogErrores reports this save.
            logErrores = controller.Errores;
            // Reached only when Save returns. If Save throws, the exception goes to the caller and
            // this line does not run.
            conexion.close();
            return success;
        }

        /// <summary>Why the last save failed.</summary>
        public string getLogErrores()
        {
            return logErrores;
        }
    }
}
