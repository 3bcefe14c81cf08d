/*
 * Walks a goods distribution from saving through the CM, CB and FM transfers built from it, and
 * checks the results in the ERP tables through Db.Erp. The first test seeds two products, saves a
 * distribution under the folio nextFolio announced, prints it and checks that a second save is
 * refused. It then loads the distribution through the linking controller and lets
 * VMTraspasoPorReparticion split it into three transfers. It edits the merged grid, saves and
 * prints the transfers, checks the stock, and finally cancels the distribution. The second test
 * checks that an empty distribution, or a batch of transfers with one bad line, leaves folios and
 * stock unchanged.
 */
using Controller.FaseII;
using Model.Entities;
using Sylania.ViewModel;
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>Goods distribution, and the three transfers (CM, CB, FM) made from it.</summary>
    public class ReparticionMercanciaTests
    {
        /// <summary>
        /// Builds a line that is already assigned, with the description equal to the key and one
        /// quantity per destination; the sum over the saved lines below adds these three
        /// quantities.
        /// </summary>
        private static AltaReparticionMercancia_Producto Linea(string clave, float cm, float cb, float fm) =>
            new AltaReparticionMercancia_Producto { Producto = clave, Descripcion = clave, IsAssigned = true, CantidadCM = cm, CantidadCB = cb, CantidadFM = fm };

        [Fact]
        public void DistributionIsSavedUnderItsFolioAndBecomesThreeTransfers()
        {
            foreach (string clave in new[] { "REP-1", "REP-2" })
            {
                Db.Erp("INSERT INTO inve (cve_art, descr, exist, costo_prom, uni_med) VALUES (@p0, 'Producto ' || @p0, 20, 3, 'PZA')", clave);
                // The positional insert gives each product 20 units in warehouse 12, which is the
                // row the stock check near the end reads back.
                Db.Erp("INSERT INTO mult VALUES (@p0, 12, 20)", clave);
            }
            var controller = ReparticionMercanciaController.getInstance();
            var reparticion = new AltaReparticionMercancia { Estatus = "E", FechaElaboracion = DateTime.Now, Proveedor = "PRV1", Observaciones = "" };
            reparticion.Partidas.Add(Linea("REP-1", 3, 2, 0));
            reparticion.Partidas.Add(Linea("REP-2", 1, 1, 1));
            string folio = controller.nextFolio();

            Assert.True(controller.save(reparticion), controller.getLog());
            Assert.Equal(folio, reparticion.Folio);
            // REP-1 gives 3 + 2 + 0 and REP-2 gives 1 + 1 + 1, so 5 + 3 = 8 units are expected
            // over the saved lines.
            Assert.Equal(8f, controller.getPartidasBy(folio).Sum(p => p.CantidadTotal));
            Assert.True(controller.printPdf(reparticion, Path.Combine(Path.GetTempPath(), "reparticion.pdf")));
            // A distribution that already holds its folio is refused on a second save, and the
            // reason is written to the log.
            Assert.False(controller.save(reparticion));
            Assert.Contains("ya está guardada", controller.getLog());

            // UCFormTraspasosPorReparticion: link the distribution, edit a quantity in the merged grid, save.
            var enlace = EnlaceDocumentosTraspasoController.getInstance();
            // The search text has to match the new folio for Single to find it; the lines are
            // loaded separately before the view model reads them.
            AltaReparticionMercancia elegida = enlace.getDocumentosBy("RM-").Single(r => r.Folio == folio);
            elegida.Partidas = enlace.getProductosBy(elegida.Folio);
            var vm = new VMTraspasoPorReparticion(elegida);
            vm.setPartidasFromReparticion();
            var porReparticion = TraspasosPorReparticionController.getInstance();
            // Every transfer leaves from warehouse 12, where the stock was seeded, and each
            // destination gets its own warehouse number.
            foreach (var (t, destino) in new[] { (vm.traspasoCM, 16), (vm.traspasoCB, 23), (vm.traspasoFM, 26) })
            {
                (t.NumeroAlmacen, t.NumeroAlmacenDestino) = (12, destino);
                foreach (var p in t.Partidas)
                    p.NumeroAlmacen = 12;
            }
            // setDatosPartida fills each merged row from inve, so REP-1 gets its description and
            // its average cost of 3.
            vm.Partidas.ForEach(porReparticion.setDatosPartida);
            Assert.Equal(("Producto REP-1", 3f), (vm.Partidas[0].Descripcion, vm.Partidas[0].CostoPorUnidad));
            vm.Partidas[0].CantidadCM = 5;
            vm.Partidas[1].CantidadFM = 0;   // FM gets nothing
            // copyDatosPartidas carries the grid's edits into the three transfers before they are
            // saved.
            vm.copyDatosPartidas();

            Assert.True(porReparticion.saveTraspasos(vm.traspasoCM, vm.traspasoCB, vm.traspasoFM), porReparticion.getLog());
            // REP-1's FM was 0 and REP-2's FM is now set to 0, so the FM transfer has no lines
            // after saving.
            Assert.Empty(vm.traspasoFM.Partidas);
            // imprimir: each saved transfer to <folio>.pdf; FM, not saved, is not printed.
            var guardados = new[] { vm.traspasoCM, vm.traspasoCB, vm.traspasoFM }.Where(t => t.Partidas.Count > 0)
                .Select(t => (traspaso: t, pdf: Path.Combine(Path.GetTempPath(), t.FolioDocumento + ".pdf"))).ToList();
            // Two distinct paths show that CM and CB were given different folios.
            var pdfs = guardados.Select(g => g.pdf).Distinct().ToList();
            Assert.Equal(2, pdfs.Count);
            Assert.All(guardados, g => Assert.True(porReparticion.printPdf(g.traspaso, g.pdf)));
            // The first page of each PDF names both products, because CM (5 and 1) and CB (2 and
            // 1) each hold two lines.
            Assert.Equal(new[] { 2, 2 }, pdfs.Select(p => System.Text.RegularExpressions.Regex.Matches(
                System.Text.Encoding.ASCII.GetString(new iTextSharp.text.pdf.PdfReader(p).GetPageContent(1)), @"\(REP-\d\)").Count));
            // Warehouse 12 started with 20 units of REP-1 and sent 5 through CM and 2 through CB,
            // so 20 − 7 = 13 remain.
            Assert.Equal(13.0, Convert.ToDouble(Db.Erp("SELECT exist FROM mult WHERE cve_art = 'REP-1' AND cve_alm = 12")));
            Assert.Equal(5f, TraspasosController.getInstance().getPartidas(vm.traspasoCM.Id).Single(p => p.Producto == "REP-1").Cantidad);

            // Once cancelled, the distribution no longer appears among the documents to link, and
            // a second cancel fails with the reason logged.
            Assert.True(controller.cancel(reparticion));
            Assert.DoesNotContain(enlace.getDocumentosBy(folio), r => r.Folio == folio);
            Assert.False(controller.cancel(reparticion));
            Assert.Contains("cancelada", controller.getLog());
        }

        [Fact]
        public void EmptyDistributionOrFailedTransferSavesNothing()
        {
            var controller = ReparticionMercanciaController.getInstance();
            string folio = controller.nextFolio();
            // A distribution with no lines is refused, and the next check shows it does not use up
            // its folio.
            Assert.False(controller.save(new AltaReparticionMercancia { Estatus = "E", FechaElaboracion = DateTime.Now }));
            Assert.Contains("partidas", controller.getLog());
            Assert.Equal(folio, controller.nextFolio());

            var porReparticion = TraspasosPorReparticionController.getInstance();
            string folioTraspaso = porReparticion.getFolioConsecutivo();
            AltaTraspasoSae bueno = VMTraspasoSae.createSalida().TraspasoSae, malo = VMTraspasoSae.createSalida().TraspasoSae, vacio = VMTraspasoSae.createSalida().TraspasoSae;
            Db.Erp("INSERT INTO inve (cve_art, exist) VALUES ('REP-3', 5)");
            bueno.Partidas.Add(new AltaTraspasoSae_Partida { Producto = "REP-3", Cantidad = 1, NumeroAlmacen = 12 });
            malo.Partidas.Add(new AltaTraspasoSae_Partida { Producto = "NO-EXISTE", Cantidad = 1, NumeroAlmacen = 12 });
            // bueno on its own has a valid product, but malo's unknown product in the same call
            // makes the whole save fail; neither the folio counter nor REP-3's stock of 5 changes.
            Assert.False(porReparticion.saveTraspasos(bueno, malo, vacio));
            Assert.Equal(folioTraspaso, porReparticion.getFolioConsecutivo());
            Assert.Equal(5.0, Convert.ToDouble(Db.Erp("SELECT exist FROM inve WHERE cve_art = 'REP-3'")));
        }
    }
}
