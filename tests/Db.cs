/*
 * Gives the tests their direct access to the databases. Scalar opens a connection for the section
 * chosen from the XML configuration, binds the arguments as @p0, @p1 and so on, runs one statement
 * and closes the connection. The shorter helpers fix that section to ERP or Sucursales.
 * productoController builds ProductoController on a TransactionSqlConnectionDB, and registrar uses
 * it to save a product filled by producto under a unique key from clave.
 */
using Controller;
using Model.Concrete;
using Model.ConcreteSae7;
using Model.Entities;
using Model.Shared;
using Npgsql;
using System;
using System.Collections.Generic;

namespace Tests
{
    /// <summary>Rows the tests put in or read back directly, and the products they register.</summary>
    public static class Db
    {
        /// <summary>
        /// The user every registration is saved under; the log test expects "sistemas" on its
        /// entries.
        /// </summary>
        public static readonly Usuario Usuario = new Usuario { Name = "sistemas" };

        /// <summary>A product key no other test or run uses.</summary>
        public static string clave(string prefijo) => prefijo + Guid.NewGuid().ToString("N").Substring(0, 8).ToUpper();

        public static object Erp(string sql, params object[] args) => scalar(sql, args);

        /// <summary>
        /// ExecuteScalar gives null when there is no row and DBNull for a NULL value; both reach
        /// the caller as null.
        /// </summary>
        public static object scalar(string sql, params object[] args)
        {
            object value = Scalar(c => c.ERP, sql, args);
            return value is DBNull ? null : value;
        }

        /// <summary>
        /// The result is discarded, which suits statements that return nothing.
        /// </summary>
        public static void exec(string sql, params object[] args) => Scalar(c => c.ERP, sql, args);

        public static void execRemoto(string sql, params object[] args) => Scalar(c => c.Sucursales, sql, args);

        public static object Scalar(Func<Configuracion, ConexionBD> seccion, string sql, params object[] args)
        {
            using (var cn = new NpgsqlConnection(XmlDatabaseConfigRepository.connectionString(seccion)))
            using (var cmd = new NpgsqlCommand(sql, cn))
            {
                cn.Open();
                for (int i = 0; i < args.Length; i++)
                    cmd.Parameters.AddWithValue("p" + i, args[i] ?? DBNull.Value);
                return cmd.ExecuteScalar();
            }
        }

        public static long count(string sql, params object[] args) => (long)scalar("SELECT count(*) FROM " + sql, args);

        /// <summary>ProductoController built as AltaForm builds it, on its own shared transaction.</summary>
        public static ProductoController productoController(TransactionSqlConnectionDB conn) =>
            new ProductoController(conn, new SqlProductoRepository(conn), new SqlPrecioRepository(conn), new SqlRegistroHistorialRepository(conn),
                new SqlFolioProductoRepository(), new SqlClaveProveedorProductoRepository(conn),
                new SqlRespaldoProductoRepository(), new SqlProveedorFamiliaRepository(),
                new SqlLineaProductoRepository(), new SqlCodigoProdServRepository(), new SqlInveAltaRepository(conn),
                new SqlConfiguracionRepository(), new SqlMULTRepository(conn), new SqlRemoteMultiInveRepository(conn));

        /// <summary>A product as the registration form fills it.</summary>
        public static Producto producto(string clave, string proveedor = "PRV1", float publico = 10f)
        {
            return new Producto
            {
                DatosGenerales = new DatosGenerales { Clave = clave, Descripcion = "Producto " + clave, Linea = "S01LT", ControlAlmacen = "A1",
                                                      CodigoProdServ = "01010101", UnidadEntrada = "caja", UnidadSalida = "pz",
                                                      ClasificacionContable = "G", UnidadDeEmpaque = 6 },
                PreciosYControl = new PreciosYControl { Proveedor1 = proveedor, Categoria = "CAT1", Esquema = 1, Costeo = "P", Publico = publico, Precio3 = publico * 6 },
                RegistroYAcumulados = new RegistroYAcumulados(),
                DatosAdicionales = new DatosAdicionales()
            };
        }

        /// <summary>Registers a product through the controller and returns its folio.</summary>
        public static int registrar(Producto producto, params int[] almacenes)
        {
            var conn = new TransactionSqlConnectionDB();
            var controller = productoController(conn);
            // The folio returned is the one read before saving.
            int folio = controller.getNextFolio().Folio;
            var lista = new List<ALMACENES>();
            // Each warehouse number becomes an ALMACENES with only CVE_ALM set; with no numbers,
            // an empty list is passed.
            foreach (int a in almacenes)
                lista.Add(new ALMACENES { CVE_ALM = a });
            // On failure, the controller's Errores text becomes the exception message.
            if (!controller.Save(Usuario, producto, lista, true))
                throw new Exception(controller.Errores);
            conn.close();
            return folio;
        }
    }
}
