/*
 * Checks outgoing transfers between warehouses in the ERP database. Saving a transfer lowers the
 * origin stock with a concept 58 movement. Once the transfer is copied to the branches' database,
 * the destination, chosen by the configured default warehouse, receives it as an entry with
 * concept 7. Other tests cover cancellation, failed saves, the PDF and report exports, and the
 * folio counter. The helpers seed a product in warehouse 1, build transfers the way the screen
 * does and publish them to the branches' database.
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
    /// <summary>Transfers out, their reception at the destination, reconciliations, cancellation and reports.</summary>
    public class TraspasosTests
    {
        /// <summary>
        /// Runs SQL on the branches' connection rather than on the ERP one.
        /// </summary>
        private static object Remoto(string sql, params object[] args) => Db.Scalar(c => c.Sucursales, sql, args);

        /// <summary>
        /// A missing mult row reads as 0; the result is a boxed double, so callers compare it with
        /// double values.
        /// </summary>
        private static object Existencia(string clave, int almacen) =>
            Convert.ToDouble(Db.Erp("SELECT exist FROM mult WHERE cve_art = @p0 AND cve_alm = @p1", clave, almacen) ?? 0.0);

        private static void Producto(string clave, double exist)
        {
            Db.Erp("INSERT INTO inve (cve_art, descr, exist) VALUES (@p0, 'Producto ' || @p0, @p1)", clave, exist);
            Db.Erp("INSERT INTO mult VALUES (@p0, 1, @p1)", clave, exist);
        }

        /// <summary>A new outgoing transfer as UCFormTraspasos builds it: origin = own warehouse, one line.</summary>
        private static AltaTraspasoSae Salida(TraspasosController controller, string clave, float cantidad, int destino)
        {
            // Starts from the view model so the transfer gets that view model's defaults, then
            // fills the single line by hand.
            VMTraspasoSae vm = VMTraspasoSae.createSalida();
            vm.TraspasoSae.NumeroAlmacen = controller.getNumeroAlmacen();
            vm.TraspasoSae.NumeroAlmacenDestino = destino;
            vm.addProducto();
            AltaTraspasoSae_Partida p = vm.TraspasoSae.Partidas[0];
            (p.Producto, p.Cantidad, p.CostoPorUnidad, p.UnidadMedida, p.IsAssigned) = (clave, cantidad, 2.5f, "PZA", true);
            return vm.TraspasoSae;
        }

        /// <summary>Copies a saved transfer to the branches' database, as the destination branch reads it.</summary>
        private static void Publicar(AltaTraspasoSae t)
        {
            // Inserts the header as concept 58 with status 'E', keeping the UUID that ties the
            // destination's entry to this transfer, and reads the new id from RETURNING for use on
            // the lines.
            int id = (int)Remoto("INSERT INTO traspaso (tipodocumento, tipo, numero, descripcion, numeroalmacen, numeroalmacendestino, foliodocumento, fecha, estatus, uuid) " +
                                 "VALUES ('Salida', @p0, 58, @p1, @p2, @p3, @p4, now(), 'E', @p5) RETURNING id",
                                 t.Tipo, t.Descripcion, t.NumeroAlmacen, t.NumeroAlmacenDestino, t.FolioDocumento, t.UUID);
            // Each line is copied with its origin warehouse and cost, and numeroalmacenapuntado is
            // left at 0.
            foreach (var p in t.Partidas)
                Remoto("INSERT INTO traspasopartida (idtraspaso, producto, cantidad, numeroalmacen, numeroalmacenapuntado, costoporunidad) VALUES (@p0, @p1, @p2, @p3, 0, @p4)",
                       id, p.Producto, p.Cantidad, p.NumeroAlmacen, p.CostoPorUnidad);
        }

        [Fact]
        public void TransferOutLowersStockWith58AndItsEntryRaisesItWith7AtTheOtherWarehouse()
        {
            Producto("TRA-1", 10);
            var controller = TraspasosController.getInstance();
            AltaTraspasoSae salida = Salida(controller, "TRA-1", 4, 2);
            string folio = controller.getFolioConsecutivo();

            Assert.True(controller.saveSalida(salida), controller.getLog());
            Assert.Equal(folio, salida.FolioDocumento);
            // 10 in stock minus the 4 sent leaves 6 in warehouse 1, and the outgoing movement is
            // referenced by the folio.
            Assert.Equal(6.0, Existencia("TRA-1", 1));
            Assert.Equal(-1, Db.Erp("SELECT signo FROM minve WHERE cve_art = 'TRA-1' AND cve_cpto = 58 AND refer = @p0", folio));
            Assert.Equal(4f, controller.getPartidas(controller.getAll().Single(t => t.FolioDocumento == folio).Id).Single().Cantidad);

            Publicar(salida);
            // Warehouse 2 becomes the default so that the same controller acts as the destination;
            // the finally block sets it back to 1 so later tests start from warehouse 1.
            Db.Erp("UPDATE configuracionmultialmacen SET almacendefault = 2");
            try
            {
                var notificaciones = TraspasoNotificacionesController.getInstance();
                // The published transfer is found among the pending notifications by its UUID, and
                // its lines are read from the branches' database.
                AltaTraspasoSae alta = notificaciones.getAll().Single(t => t.UUID == salida.UUID);
                alta.Partidas = notificaciones.getPartidasRemotas(alta.Id);
                AltaTraspasoSae entrada = VMTraspasoSae.createEntrada(alta).TraspasoSae;

                // Receiving adds the 4 units to warehouse 2 with an incoming concept 7 movement
                // and removes the notification.
                Assert.True(controller.saveEntrada(entrada), controller.getLog());
                Assert.Equal(4.0, Existencia("TRA-1", 2));
                Assert.Equal(1, Db.Erp("SELECT signo FROM minve WHERE cve_art = 'TRA-1' AND cve_cpto = 7 AND almacen = 2 AND refer = @p0", entrada.FolioDocumento));
                Assert.DoesNotContain(notificaciones.getAll(), t => t.UUID == salida.UUID);
                // Receiving the same entry again is refused.
                Assert.False(controller.saveEntrada(entrada));
                Assert.Contains("ya fue recibido", controller.getLog());

                // Conciliation pairs both halves of the transfer under their shared UUID.
                var par = controller.getConciliaciones().Where(t => t.UUID == salida.UUID).ToList();
                Assert.Contains(par, t => t.TipoDocumento == "Entrada" && t.Partidas.Single().Producto == "TRA-1");
                Assert.Contains(par, t => t.TipoDocumento == "Salida");
            }
            finally
            {
                Db.Erp("UPDATE configuracionmultialmacen SET almacendefault = 1");
            }
        }

        [Fact]
        public void CancelPutsTheStockBackOnceUnderACancellationFolio()
        {
            Producto("TRA-2", 5);
            var controller = TraspasosController.getInstance();
            AltaTraspasoSae salida = Salida(controller, "TRA-2", 2, 3);
            Assert.True(controller.saveSalida(salida));
            Assert.Equal(3.0, Existencia("TRA-2", 1));

            AltaTraspasoSae guardada = controller.getAll().Single(t => t.UUID == salida.UUID);
            guardada.Partidas = controller.getPartidas(guardada.Id);
            // Cancelling needs the saved lines loaded. It returns the 2 units (3 + 2 = 5), marks
            // the transfer 'C' and writes one incoming movement under a folio starting with 'TC-'.
            Assert.True(controller.cancelSalida(guardada), controller.getLog());
            Assert.Equal(5.0, Existencia("TRA-2", 1));
            Assert.Equal("C", controller.getAll().Single(t => t.UUID == salida.UUID).Estatus);
            Assert.Equal(1L, Db.Erp("SELECT count(*) FROM minve WHERE cve_art = 'TRA-2' AND signo = 1 AND refer LIKE 'TC-%'"));

            // A second cancel is refused and the stock stays at 5.
            Assert.False(controller.cancelSalida(guardada));
            Assert.Equal(5.0, Existencia("TRA-2", 1));
        }

        [Fact]
        public void FailedSaveKeepsStockAndFolioUnchanged()
        {
            var controller = TraspasosController.getInstance();
            string folio = controller.getFolioConsecutivo();
            // An unknown product makes the save fail and is named in the log, and an empty
            // transfer fails for lack of lines; neither case advances the folio.
            Assert.False(controller.saveSalida(Salida(controller, "NO-EXISTE", 1, 2)));
            Assert.Contains("NO-EXISTE", controller.getLog());
            AltaTraspasoSae vacia = VMTraspasoSae.createSalida().TraspasoSae;
            Assert.False(controller.saveSalida(vacia));
            Assert.Contains("partidas", controller.getLog());
            Assert.Equal(folio, controller.getFolioConsecutivo());
            Assert.False(controller.existClaveProducto(null));
        }

        [Fact]
        public void PdfAndReportsHoldTheTransfersOfTheWarehouse()
        {
            Producto("TRA-3", 8);
            var controller = TraspasosController.getInstance();
            AltaTraspasoSae salida = Salida(controller, "TRA-3", 3, 4);
            Assert.True(controller.saveSalida(salida));
            string pdf = Path.Combine(Path.GetTempPath(), "traspaso.pdf");
            Assert.True(controller.printPdf(salida, pdf));
            // A valid PDF file starts with the %PDF header.
            Assert.StartsWith("%PDF", File.ReadAllText(pdf).Substring(0, 4));

            // The reports are requested for warehouse 4, the destination of this transfer, and
            // cell (3,1) of the worksheet is expected to hold its folio.
            var almacen = new ALMACENES { CVE_ALM = 4 };
            string xlsx = Path.Combine(Path.GetTempPath(), "traspasos.xlsx");
            Assert.True(controller.printXlsReport(DateTime.Today, DateTime.Today, almacen, xlsx));
            using (var libro = new ClosedXML.Excel.XLWorkbook(xlsx))
                Assert.Equal(salida.FolioDocumento, libro.Worksheet(1).Cell(3, 1).GetString());
            Assert.True(controller.printReport(DateTime.Today, DateTime.Today, almacen, pdf));
            // Passing a folder instead of a file path makes the report fail.
            Assert.False(controller.printReport(DateTime.Today, DateTime.Today, almacen, Path.GetTempPath()));
        }

        [Fact]
        public void CountersAreSavedOnceAndThenUpdated()
        {
            var controller = ConfiguracionModuloTraspasosController.getInstance();
            ConfiguracionModuloTraspasos configuracion = controller.getFirst();
            // Raising the counter by 100 checks that the next folio follows the saved value; for
            // example, a counter of 105 would give FOLIO followed by 106.
            configuracion.ConsecutivoFolio += 100;
            Assert.True(controller.saveOrUpdate(configuracion));
            // After saveOrUpdate, the configuration row has an id of at least 1.
            Assert.True(controller.getFirst().Id >= 1);
            Assert.Equal(TraspasosController.FOLIO + (configuracion.ConsecutivoFolio + 1), TraspasosController.getInstance().getFolioConsecutivo());
        }
    }
}
