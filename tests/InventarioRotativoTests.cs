using ClosedXML.Excel;
using Controller.FaseII;
using Model.Entities;
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace Tests
{
    /// <summary>J45: the rotating count's differences and its worksheet.</summary>
    public class InventarioRotativoTests
    {
        [Fact]
        public void CountedRowsGiveTheirDifferencesAndTheWorksheetHoldsThem()
        {
            var faltante = new InventarioRotativo { CVE_ART = "IR-1", EXIST = 10, ULT_COSTO = 2 };
            var sobrante = new InventarioRotativo { CVE_ART = "IR-2", EXIST = 4, ULT_COSTO = 1 };
            var sinContar = new InventarioRotativo { CVE_ART = "IR-3", EXIST = 7 };
            faltante.FISICO = 7;
            sobrante.FISICO = 6;
            Assert.Equal((-3f, -6f, 2f, 0f), (faltante.DIF_PIEZAS, faltante.DIF_COSTO, sobrante.DIF_PIEZAS, sinContar.DIF_PIEZAS));

            string path = Path.Combine(Path.GetTempPath(), "rotativo.xlsx");
            var controller = InventarioRotativoController.getInstance();
            Assert.True(controller.generarReporteXls(new List<InventarioRotativo> { faltante, sobrante, sinContar }, DateTime.Now, path));
            using (var libro = new XLWorkbook(path))
            {
                var hoja = libro.Worksheet(1);
                Assert.Equal(("FISICO", "DIF_PIEZAS"), (hoja.Cell(2, 10).GetString(), hoja.Cell(2, 11).GetString()));
                Assert.Equal(("IR-1", -3.0, "IR-3"), (hoja.Cell(3, 1).GetString(), hoja.Cell(3, 11).GetDouble(), hoja.Cell(5, 1).GetString()));
            }
            Assert.False(controller.generarReporteXls(new List<InventarioRotativo>(), DateTime.Now, Path.GetTempPath()));
        }
    }
}
