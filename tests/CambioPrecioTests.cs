/*
 * Checks a price change through CambioPrecioController. A product is loaded, edited as a
 * ProductoCambioPrecio and saved on a TransactionSqlConnectionDB that the test commits or rolls
 * back itself. The shared connection goes only to the history, change-row and INVE repositories;
 * the other repositories are built without it. Results are read back through new repositories and
 * Db once the connection has been committed or rolled back.
 */
using Controller;
using Model.Abstract;
using Model.Concrete;
using Model.Entities;
using Model.Shared;
using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>Changing prices in CambioPrecio, which commits the shared transaction itself.</summary>
    public class CambioPrecioTests
    {
        /// <summary>Built as CambioPrecio_Loaded builds it.</summary>
        private static CambioPrecioController controller(TransactionSqlConnectionDB conn)
        {
            // Typing the null as ISqlConnectionDB fixes which constructor overload these
            // repositories use; they get no shared connection.
            ISqlConnectionDB sinConexion = null;
            return new CambioPrecioController(new SqlProductoOrdenCompraRepository(sinConexion), new SqlRegistroHistorialRepository(conn),
                new SqlPrecioRepository(sinConexion), new SqlProductoCambioPrecioRepository(conn), new SqlFolioCambioPrecioRepository(),
                new SqlEsquemaRepository(), new SqlProductoOrdenCompraRepository(sinConexion), new SqlInveCPRepository(conn),
                new SqlLineaProductoRepository(), new SqlUnidadMedidaRepository(), new SqlProveedorRepository(),
                new SqlCategoriaProveedorRepository(), new SqlCodigoProdServRepository());
        }

        /// <summary>
        /// Loads the product, fills in its prices and tax scheme, then wraps it as a change row
        /// that starts out unmodified.
        /// </summary>
        private static ProductoCambioPrecio cargar(CambioPrecioController controller, string clave)
        {
            ProductoOrdenCompra producto = controller.getProductoBy(clave);
            controller.setPreciosYEsquema(producto);
            return ProductoCambioPrecio.From(producto);
        }

        [Fact]
        public void PriceChangeUpdatesThePriceAndAdvancesTheFolio()
        {
            string clave = Db.clave("C");
            Db.registrar(Db.producto(clave, publico: 20f));
            // Ensures tax scheme 7 exists with 16 in its last column; the reloaded row's Iva is
            // expected to be 16.
            Db.scalar("INSERT INTO IMPU VALUES (7, 'IVA 16', 0, 16) ON CONFLICT DO NOTHING");
            var conn = new TransactionSqlConnectionDB();
            var cambioPrecio = controller(conn);
            // Read before saving: the change must take this folio and move the next one up by one.
            int folio = new SqlFolioCambioPrecioRepository().getNextFolio();

            ProductoCambioPrecio cambio = cargar(cambioPrecio, clave);
            Assert.Equal(20f, cambio.Precio1);
            Assert.False(cambio.IsModified);
            cambio.Precio1 = 25.5f;
            cambio.ClaveEsquemaImpu = 7;
            (cambio.ClvProv, cambio.ClvCatProv) = ("PRV2", "CAT2");
            Assert.True(cambio.IsModified);
            Assert.True(cambioPrecio.CambiarPrecio(Db.Usuario, cambio));
            // CambiarPrecio writes through conn, so the checks below come only after the commit.
            conn.commit();

            Assert.Equal(25.5f, new SqlPrecioRepository().getPrecio(clave, SqlPrecioRepository.PUBLICO));
            ProductoCambioPrecio guardado = cargar(cambioPrecio, clave);
            Assert.Equal(7, guardado.ClaveEsquemaImpu);
            Assert.Equal(16f, guardado.Iva);
            // Supplier and supplier category are read straight from INVE and joined as
            // "PRV2/CAT2".
            Assert.Equal("PRV2/CAT2", Db.Scalar(c => c.SAE, "SELECT CVE_PROV || '/' || CVE_PROVCAT FROM INVE WHERE CVE_ART = @p0", clave));
            Assert.Equal(folio, cambio.Folio);
            Assert.Equal(folio + 1, new SqlFolioCambioPrecioRepository().getNextFolio());
            Assert.Equal(clave, new SqlProductoCambioPrecioRepository().getBy(folio).Single().Clave);
            Assert.Contains(new SqlRegistroHistorialRepository().getBy(RegistroHistorialTipo.CAMBIO_PRECIO), r => r.Folio == folio && r.Clave == clave);
            conn.close();
        }

        [Fact]
        public void RowsOfOneSaveShareAFolioAndARollbackKeepsTheOldPrices()
        {
            string a = Db.clave("C"), b = Db.clave("C");
            Db.registrar(Db.producto(a, publico: 5f));
            Db.registrar(Db.producto(b, publico: 6f));
            var conn = new TransactionSqlConnectionDB();
            var cambioPrecio = controller(conn);
            ProductoCambioPrecio ca = cargar(cambioPrecio, a), cb = cargar(cambioPrecio, b);
            ca.Precio1 = 50f;
            cb.Precio1 = 60f;
            // && stops at the first failure, so both saves must succeed before their folios are
            // compared; both rows share one folio.
            Assert.True(cambioPrecio.CambiarPrecio(Db.Usuario, ca) && cambioPrecio.CambiarPrecio(Db.Usuario, cb));
            Assert.Equal(ca.Folio, cb.Folio);

            // The rollback undoes both saves: the old price of 5 stays and no change row for a
            // remains.
            conn.rollback();
            Assert.Equal(5f, new SqlPrecioRepository().getPrecio(a, SqlPrecioRepository.PUBLICO));
            Assert.Equal(0, Db.count("productocambioprecio WHERE clave = @p0", a));
            conn.close();
        }

        [Fact]
        public void UnknownProductsAndCellValuesAreRefused()
        {
            var conn = new TransactionSqlConnectionDB();
            var cambioPrecio = controller(conn);
            Assert.Null(cambioPrecio.getProductoBy("NO-EXISTE"));
            // There is no product with this key, so the change is refused.
            Assert.False(cambioPrecio.CambiarPrecio(Db.Usuario, new ProductoCambioPrecio { Clave = "NO-EXISTE", Precio1 = 1 }));
            // The connection is closed before the catalogue lookups, which go through repositories
            // built without it.
            conn.rollback();
            conn.close();

            // A cell's value is looked up whatever its case and blanks, and the catalogue's own key is kept.
            Assert.True(cambioPrecio.existUnidadMedida(" KG "));
            Assert.Equal("kg", cambioPrecio.getUnidadMedida(" KG "));
            Assert.True(cambioPrecio.existCodigoProdServ("43211500"));
            // CAT1 is the supplier category the test products use, not a product/service code, so
            // it is not found.
            Assert.False(cambioPrecio.existCodigoProdServ("CAT1"));
            Assert.False(cambioPrecio.existCategoriaProveedor("NO-EXISTE"));
        }
    }
}
