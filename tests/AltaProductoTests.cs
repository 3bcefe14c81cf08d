/*
 * Registers products as the product forms do, one at a time on a shared transaction or in batches
 * through the AltaProductoController singleton, and reads them back through separate repositories.
 * The tests check that a save writes inventory, prices, supplier key, warehouse rows and history
 * together. They also check that a failure part-way leaves none of it behind, that a batch shares
 * one folio, and how the grid's view model validates and copies rows.
 */
using Controller.FaseII;
using Model.Concrete;
using Model.Entities;
using Model.Shared;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>Registering products, one in AltaForm or several in AltaFormDataGrid.</summary>
    public class AltaProductoTests
    {
        [Fact]
        public void RegisteredProductReadsBackFromInventoryPricesWarehousesAndHistory()
        {
            // The first assert checks that Db.clave gives a key not registered yet.
            string clave = Db.clave("A");
            var conn = new TransactionSqlConnectionDB();
            // The controller runs on conn's one transaction; the repositories below open
            // connections of their own, so they see the product only after Save has committed.
            var controller = Db.productoController(conn);
            Assert.False(controller.Exist(clave));

            // Two warehouses must give two rows each in MULT and multiinve.
            var almacenes = new List<ALMACENES> { new ALMACENES { CVE_ALM = 1 }, new ALMACENES { CVE_ALM = 2 } };
            Assert.True(controller.Save(Db.Usuario, Db.producto(clave, publico: 12.5f), almacenes, true));

            Assert.True(controller.Exist(clave));
            Producto leido = new SqlProductoRepository().getBy(clave);
            Assert.Equal("Producto " + clave, leido.DatosGenerales.Descripcion);
            Assert.Equal("pz", leido.DatosGenerales.UnidadSalida);
            Assert.Equal(1f, leido.PreciosYControl.Esquema);
            Assert.Equal(12.5f, new SqlPrecioRepository().getPrecio(clave, SqlPrecioRepository.PUBLICO));
            // The public price is the one passed in; the PRECIO3 of 75 comes from what Db.producto
            // fills in.
            Assert.Equal(75f, new SqlPrecioRepository().getPrecio(clave, SqlPrecioRepository.PRECIO3));
            Assert.Equal("PRV1", new SqlClaveProveedorProductoRepository().getBy(clave).Proveedor1);
            Assert.Equal(2, Db.count("MULT WHERE CVE_ART = @p0", clave));
            Assert.Equal(2, Db.count("multiinve WHERE cve_art = @p0", clave));
            // Single fails if the product got no history row or more than one.
            RegistroHistorial historial = new SqlRegistroHistorialRepository().getBy(RegistroHistorialTipo.NUEVO_PRODUCTO).Single(r => r.Clave == clave);
            Assert.Equal("sistemas", historial.Usuario);

            // The next folio comes after the one just used.
            Assert.Equal(historial.Folio + 1, controller.getNextFolio().Folio);
            // The controller never closes the shared connection; its owner does.
            conn.close();
        }

        [Fact]
        public void FailurePartWayLeavesNothingAndTheNextSaveWorks()
        {
            string clave = Db.clave("A");
            var conn = new TransactionSqlConnectionDB();
            var controller = Db.productoController(conn);

            // The same warehouse twice fails on the second MULT row, after INVE, prices and supplier were written.
            var repetido = new List<ALMACENES> { new ALMACENES { CVE_ALM = 3 }, new ALMACENES { CVE_ALM = 3 } };
            // Save returns false instead of throwing and keeps the reason in Errores.
            Assert.False(controller.Save(Db.Usuario, Db.producto(clave), repetido, true));
            Assert.NotEqual("", controller.Errores);
            // Every table written before the failure is empty for the key, so all of Save ran in
            // one transaction that was rolled back.
            Assert.Equal(0, Db.count("INVE WHERE CVE_ART = @p0", clave));
            Assert.Equal(0, Db.count("PRECIO_X_PROD WHERE CVE_ART = @p0", clave));
            Assert.Equal(0, Db.count("claveproveedorproducto WHERE clave = @p0", clave));
            Assert.Equal(0, Db.count("MULT WHERE CVE_ART = @p0", clave));
            Assert.Equal(0, Db.count("registrohistorial WHERE clave = @p0", clave));

            // The same controller and connection then register the product; a second time the key is refused.
            Assert.True(controller.Save(Db.Usuario, Db.producto(clave), new List<ALMACENES>(), false));
            // The key now exists, so a repeat is refused and history keeps one row.
            Assert.False(controller.Save(Db.Usuario, Db.producto(clave), new List<ALMACENES>(), false));
            Assert.Equal(1, Db.count("registrohistorial WHERE clave = @p0", clave));
            conn.close();
        }

        [Fact]
        public void SeveralProductsAreRegisteredUnderOneFolioOrNotAtAll()
        {
            var controller = AltaProductoController.getInstance();
            string a = Db.clave("B"), b = Db.clave("B");
            Assert.True(controller.save(new List<Producto> { Db.producto(a), Db.producto(b) }, Db.Usuario, new List<ALMACENES> { new ALMACENES { CVE_ALM = 1 } }));
            Assert.True(controller.existeClave(a) && controller.existeClave(b));
            var historial = new SqlRegistroHistorialRepository().getBy(RegistroHistorialTipo.NUEVO_PRODUCTO).Where(r => r.Clave == a || r.Clave == b).ToList();
            Assert.Equal(2, historial.Count);
            // Both history rows must carry the same folio.
            Assert.Single(historial.Select(r => r.Folio).Distinct());

            // A batch holding an already registered key saves none of its products.
            string c = Db.clave("B");
            // c is listed first yet is not kept, so the batch is undone as a whole; "duplicate
            // key" is the wording of PostgreSQL's unique-violation error.
            Assert.False(controller.save(new List<Producto> { Db.producto(c), Db.producto(a) }, Db.Usuario, new List<ALMACENES>()));
            Assert.Contains("duplicate key", controller.getLogErrores());
            Assert.False(controller.existeClave(c));
        }

        [Fact]
        public void GridRowsAreCheckedAndANewRowCopiesTheLastButItsKey()
        {
            var vm = new Sylania.ViewModel.VMAltaProducto(true);
            // A new view model starts with one empty row, and IsValid lists every missing field in
            // one message.
            Assert.False(vm.IsValid(out string mensaje));
            Assert.Contains("clave", mensaje);
            // A new row has no units yet, and they are required.
            Assert.Contains("unidad de entrada", mensaje);
            Assert.Contains("unidad de salida", mensaje);
            vm.Productos[0] = Db.producto(Db.clave("G"));
            Assert.True(vm.IsValid(out mensaje));

            // addProduct copies the last row except its key, which it leaves empty.
            vm.addProduct();
            Producto nuevo = vm.Productos[1];
            Assert.Equal("", nuevo.DatosGenerales.Clave);
            Assert.Equal("PRV1", nuevo.PreciosYControl.Proveedor1);
            nuevo.DatosGenerales.Clave = vm.Productos[0].DatosGenerales.Clave;
            // exist finds a key already used by another row of the grid.
            Assert.True(vm.exist(nuevo));
            nuevo.PreciosYControl.Publico = 99;
            // The first row's public price stays at 10, so the new row does not share its price
            // object with the one it copied.
            Assert.Equal(10f, vm.Productos[0].PreciosYControl.Publico);
        }

        [Fact]
        public void InventoryIsBackedUpIntoInveErp()
        {
            string clave = Db.clave("R");
            // The product is written outside the controller, which here has no shared connection.
            Db.registrar(Db.producto(clave));
            var controller = Db.productoController(null);
            RespaldoProducto respaldo = controller.getProductos().Single(p => p.CVE_ART == clave);
            // Copies the product from the backup list into inveerp, so the inventory is no longer
            // empty.
            controller.importarInventario(respaldo);
            Assert.False(controller.inventarioVacio());
            Assert.Equal("Producto " + clave, Db.scalar("SELECT descr FROM inveerp WHERE cve_art = @p0", clave));
        }

        [Fact]
        public void LookupsOfTheFormFollowTheCatalogues()
        {
            var controller = Db.productoController(null);
            Assert.True(controller.existCodigoSat("01010101"));
            Assert.False(controller.existCodigoSat("99999999"));
            // ON CONFLICT DO NOTHING lets the insert run again on every run.
            Db.scalar("INSERT INTO CLIN (CVE_LIN) VALUES ('Z09XC') ON CONFLICT DO NOTHING");
            // Line lookup ignores case.
            Assert.True(controller.existLinea("z09xc"));
            Assert.False(controller.existLinea("Z09XX"));
        }
    }
}
