/*
 * Exercises the price bulletin flows. One test writes a bulletin straight into the remote database
 * and receives it through RecepcionBupController. It checks that a second receive of the same
 * folio is refused and leaves a single copy. The other test builds a bulletin in VMBup as the form
 * does, then saves and prints it, and checks that a bulletin left with no products is refused.
 * Both read back what was stored through the BupController singleton.
 */
using Controller.FaseII;
using Model.Entities;
using Sylania.ViewModel;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>Price bulletins made here, and those received from the central server.</summary>
    public class BupTests
    {
        [Fact]
        public void BulletinReceivedFromTheRemoteDatabaseIsStoredOnce()
        {
            // Runs SQL on the connection configured as LINKED_ERP, so the bulletin exists only on
            // the remote side until it is received.
            Func<string, object[], object> remoto = (sql, args) => Db.Scalar(c => c.LINKED_ERP, sql, args);
            // RETURNING id makes the scalar the new bulletin's key, which the product row below
            // takes as idboletin.
            int id = (int)remoto("INSERT INTO boletinunico (folio, fecha, numerosucursales) VALUES (900, now(), '16,23') RETURNING id", new object[0]);
            remoto("INSERT INTO boletinunicoproducto (idboletin, cve_art, descr, fechainicio, fechafin, preciaso, precionormal, aplicasucursal16, aplicasucursal23, aplicasucursal26) " +
                   "VALUES (@p0, 'BUP-R', 'Remoto', now(), now(), 9.5, 12, true, true, false)", new object[] { id });

            var recepcion = RecepcionBupController.getInstance();
            BoletinUnico boletin = recepcion.getFromRemote().Single(b => b.Folio == 900);
            string errors = "";
            // errors is passed by ref; when save fails, its text becomes the assertion message.
            Assert.True(recepcion.save(boletin, ref errors), errors);

            BoletinUnico guardado = BupController.getInstance().getBoletinesCreados().Single(b => b.Folio == 900);
            BoletinUnico_Producto producto = guardado.Productos.Single();
            Assert.Equal(("BUP-R", 9.5f, 12f, true, false), (producto.CVE_ART, producto.Preciaso, producto.PrecioNormal, producto.AplicaSucursal23, producto.AplicaSucursal26));

            // A fresh copy of folio 900 from the remote side must be refused, with the folio named
            // in errors, and only one stored copy may remain.
            Assert.False(recepcion.save(recepcion.getFromRemote().Single(b => b.Folio == 900), ref errors));
            Assert.Contains("900", errors);
            Assert.Single(BupController.getInstance().getBoletinesCreados(), b => b.Folio == 900);
        }

        [Fact]
        public void NewBulletinTakesTheNextFolioKeepsOnlyProductsWithBranchesAndPrints()
        {
            var controller = BupController.getInstance();
            // UCFormBUP: a new bulletin with the default branches, then the products, then Guardar.
            var vm = new VMBup(null);
            // getLastFolio is taken as the new folio; after saving, the next one is expected to be
            // one higher.
            vm.Bup.Folio = controller.getLastFolio();
            // DialogSelectedSucursal lists the branches of the settings; the user picks two of them.
            vm.setSucursales(SucursalController.getInstance().getSucursales().Where(s => s != "23").ToList());
            Assert.True(vm.ValidLastProduct());
            vm.addProducto();
            BoletinUnico_Producto p = vm.Bup.Productos.Single();
            (p.CVE_ART, p.DESCR, p.Preciaso, p.PrecioNormal, p.FechaInicio, p.FechaFin, p.IsAssigned) = ("BUP-N", "Nuevo", 5, 7, DateTime.Today, DateTime.Today.AddDays(7), true);
            // Called again without arguments once the product is filled in; the saved product's
            // flags are then checked as true for 16 and false for 23.
            vm.setSucursales();
            vm.removeProductSinSucursal();

            Assert.True(controller.save(vm.Bup), controller.getLog());
            BoletinUnico guardado = controller.getBoletinesCreados().Single(b => b.Folio == vm.Bup.Folio);
            Assert.Equal(("16,26", true, false), (guardado.NumeroSucursales, guardado.Productos.Single().AplicaSucursal16, guardado.Productos.Single().AplicaSucursal23));
            Assert.Equal(vm.Bup.Folio + 1, controller.getLastFolio());
            // Saving a bulletin that is already stored is refused.
            Assert.False(controller.save(guardado));
            string pdf = Path.Combine(Path.GetTempPath(), "bup.pdf");
            Assert.True(controller.printPdf(guardado, pdf));
            // A PDF file starts with the "%PDF" header, and that is all this checks of the output.
            Assert.StartsWith("%PDF", File.ReadAllText(pdf));

            // A bulletin whose only, empty product has no branches: after removeProductSinSucursal
            // nothing is left, so save fails and the log mentions "productos".
            var sinSucursal = new VMBup(null);
            sinSucursal.addProducto();
            sinSucursal.setSucursales(new List<string>());
            sinSucursal.removeProductSinSucursal();
            Assert.False(controller.save(sinSucursal.Bup));
            Assert.Contains("productos", controller.getLog());
        }
    }
}
