/*
 * Tests the rotating inventory count: the differences a counted row works out, the Excel worksheet
 * the controller writes from a list of rows, and the adjustment path. In the adjustment path, rows
 * built from the multi-warehouse report are counted, and their differences become a delivery note
 * for shortages and a return for surpluses. Both documents are saved through their controllers,
 * and the test then checks the stored lines and the resulting stock.
 */
using ClosedXML.Excel;
using Controller.FaseII;
using Model.Entities;
using Sylania.CatalogoFacturacion;
using Sylania.Multialmacen;
using Sylania.ViewModel;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>The rotating count's differences and its worksheet.</summary>
    public class InventarioRotativoTests
    {
        [Fact]
        public void CountedRowsGiveTheirDifferencesAndTheWorksheetHoldsThem()
        {
            // The expected differences fit FISICO − EXIST, with the cost difference times
            // ULT_COSTO: 7 − 10 = −3 and −3 × 2 = −6, and 6 − 4 = 2.
            var faltante = new InventarioRotativo { CVE_ART = "IR-1", EXIST = 10, ULT_COSTO = 2 };
            var sobrante = new InventarioRotativo { CVE_ART = "IR-2", EXIST = 4, ULT_COSTO = 1 };
            // FISICO is never set on this row, so its difference is expected to be 0, not −7.
            var sinContar = new InventarioRotativo { CVE_ART = "IR-3", EXIST = 7 };
            faltante.FISICO = 7;
            sobrante.FISICO = 6;
            Assert.Equal((-3f, -6f, 2f, 0f), (faltante.DIF_PIEZAS, faltante.DIF_COSTO, sobrante.DIF_PIEZAS, sinContar.DIF_PIEZAS));

            string path = Path.Combine(Path.GetTempPath(), "rotativo.xlsx");
            var controller = InventarioRotativoController.getInstance();
            // The workbook is written to a fixed name in the temp folder, so each run overwrites
            // the last.
            Assert.True(controller.generarReporteXls(new List<InventarioRotativo> { faltante, sobrante, sinContar }, DateTime.Now, path));
            using (var libro = new XLWorkbook(path))
            {
                var hoja = libro.Worksheet(1);
                // Row 2 holds the headers. FISICO is in column 10 and DIF_PIEZAS in column 11.
                Assert.Equal(("FISICO", "DIF_PIEZAS"), (hoja.Cell(2, 10).GetString(), hoja.Cell(2, 11).GetString()));
                // Data starts on row 3 in list order, so the third row, IR-3, lands on row 5.
                Assert.Equal(("IR-1", -3.0, "IR-3"), (hoja.Cell(3, 1).GetString(), hoja.Cell(3, 11).GetDouble(), hoja.Cell(5, 1).GetString()));
            }
            // An empty list yields false, and no workbook is checked.
            Assert.False(controller.generarReporteXls(new List<InventarioRotativo>(), DateTime.Now, Path.GetTempPath()));
        }

        [Fact]
        public void AdjustedDifferencesGoToADeliveryNoteAndAReturnThatMoveTheStock()
        {
            SaeDatos.catalogos("J45A");
            SaeDatos.catalogos("J45B");
            // DashboardReporteMultialmacen hands the report's rows to the count; the user counts and marks them.
            var reporte = ReporteMultialmacenController.getInstance().getAll().Where(r => r.CVE_ART == "J45A" || r.CVE_ART == "J45B").ToList();
            List<InventarioRotativo> registros = new AdaptersProductosToModulos().createProducts_InventarioRotativo(reporte);
            // J45A is counted at 7 and J45B at 12, and both are marked to adjust; the expected
            // documents below imply a stock of 10 for each before the count.
            registros.ForEach(r => (r.FISICO, r.AJUSTAR) = (r.CVE_ART == "J45A" ? 7 : 12, true));

            // UCListaInventarioRotativo's getPartidasRemision and getPartidasDevolucion.
            var remisionPartidas = registros.Where(p => p.AJUSTAR && p.DIF_PIEZAS < 0).Select(p => new AltaFacturaRemisionSae_Partida { Producto = p.CVE_ART, Cantidad = p.DIF_PIEZAS * -1 }).ToList();
            var devolucionPartidas = registros.Where(p => p.AJUSTAR && p.DIF_PIEZAS > 0).Select(p => new AltaFacturaDevolucionSae_Partida { Producto = p.CVE_ART, Cantidad = p.DIF_PIEZAS }).ToList();
            // Asignar fills each line's product data; the check before saving requires every line
            // to be assigned.
            remisionPartidas.ForEach(AdapterProductoOrdenCompra.Asignar);
            devolucionPartidas.ForEach(AdapterProductoOrdenCompra.Asignar);

            // The two forms start new documents with those lines; Guardar keeps only assigned lines with a quantity.
            var remisiones = FacturaRemisionController.getInstance();
            var remision = new VMFacturaRemisionSae();
            FacturacionTests.encabezado(remision.RemisionSae, remisiones.getFolioConsecutivo(), remisiones.getNumeroAlmacen(), "J45A");
            remisionPartidas.ForEach(remision.RemisionSae.Partidas.Add);
            var devoluciones = FacturaDevolucionController.getInstance();
            var devolucion = new VMFacturaDevolucionSae();
            FacturacionTests.encabezado(devolucion.DevolucionSae, devoluciones.getFolioConsecutivo(), devoluciones.getNumeroAlmacen(), "J45A");
            devolucionPartidas.ForEach(devolucion.DevolucionSae.Partidas.Add);
            Assert.All(remision.RemisionSae.Partidas.Concat(devolucion.DevolucionSae.Partidas), p => Assert.True(p.IsAssigned && p.Cantidad > 0));
            // The controller's log is the assertion message, so a failed save shows why.
            Assert.True(remisiones.save(remision.RemisionSae, Db.Usuario), remisiones.getLog());
            Assert.True(devoluciones.save(devolucion.DevolucionSae, Db.Usuario), devoluciones.getLog());

            PAR_FACTR linea = remisiones.getPartidasBy(remision.RemisionSae.Folio).Single();
            Assert.Equal(("J45A", 3.0, 100.0), (linea.CVE_ART, linea.CANT, linea.PREC));
            PAR_FACTD devuelta = devoluciones.getPartidasBy(devolucion.DevolucionSae.Folio).Single();
            Assert.Equal(("J45B", 2.0), (devuelta.CVE_ART, devuelta.CANT));
            // After the delivery note takes 3 and the return adds 2, the stock equals the counted
            // figures.
            Assert.Equal((7.0, 12.0), (SaeDatos.existencia("J45A"), SaeDatos.existencia("J45B")));
        }
    }
}
