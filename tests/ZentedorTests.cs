/*
 * Checks SAE reports built from rows that the helpers write straight into the tables. The reports
 * are purchases in a date range, the inventory export, RVU by code and by department, stock and
 * cost by department, purchases by department, and RVU consolidated over branches. Each test reads
 * through its controller, checks sums traced from the seeded rows, then exports to CSV, XLSX or
 * PDF and reads the files back. Keys carry a prefix per test, and the helpers delete before
 * inserting, so a rerun starts from the same rows.
 */
using ClosedXML.Excel;
using Controller;
using Controller.FaseII;
using iTextSharp.text.pdf;
using Model.Concrete;
using Model.Entities;
using System;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace Tests
{
    /// <summary>The SAE reports of Zentedor and RVUConsolidado, through their controllers built as the screens build them.</summary>
    public class ZentedorTests
    {
        /// <summary>
        /// A fresh GUID name gives every export its own file in the temp folder.
        /// </summary>
        private static string archivo(string extension) => Path.Combine(Path.GetTempPath(), Guid.NewGuid() + extension);

        /// <summary>
        /// Joins the text of every used cell on the first sheet with '|', so a row reads as its
        /// values separated by bars.
        /// </summary>
        private static string xlsx(string path)
        {
            using (var libro = new XLWorkbook(path))
                return string.Join("|", libro.Worksheet(1).CellsUsed().Select(c => c.GetString()));
        }

        /// <summary>
        /// Returns the raw content stream of page 1 as ASCII, and the tests search that text.
        /// </summary>
        private static string pdf(string path)
        {
            var lector = new PdfReader(path);
            return Encoding.ASCII.GetString(lector.GetPageContent(1));
        }

        /// <summary>
        /// Every product gets tax scheme 1, and the last-purchase cost and the average cost are
        /// both set to costo.
        /// </summary>
        private static void inve(string clave, string linea, string proveedor, string categoria, float exist, float costo)
        {
            Db.exec("DELETE FROM INVE WHERE CVE_ART = @p0", clave);
            Db.exec("INSERT INTO INVE (CVE_ART, DESCR, LIN_PROD, UNI_MED, CVE_PROV, CVE_PROVCAT, CVE_ESQIMPU, EXIST, ULT_COSTO, COSTO_PROM) " +
                    "VALUES (@p0, @p1, @p2, 'PZA', @p3, @p4, 1, @p5, @p6, @p6)", clave, "Producto " + clave, linea, proveedor, categoria, exist, costo);
        }

        /// <summary>
        /// The header total is the sum of quantity × cost, with 16% tax added: 2 × 10 + 1 × 5 = 25
        /// gives tax 4 and a total of 29. Lines are numbered from 1.
        /// </summary>
        private static void compra(string cveDoc, DateTime fecha, params (string Articulo, float Cant, float Costo)[] partidas)
        {
            Db.exec("DELETE FROM COMPC WHERE CVE_DOC = @p0", cveDoc);
            Db.exec("DELETE FROM PAR_COMPC WHERE CVE_DOC = @p0", cveDoc);
            float total = partidas.Sum(p => p.Cant * p.Costo);
            Db.exec("INSERT INTO COMPC VALUES (@p0, 'PROV1', @p1, @p2, @p3, @p4)", cveDoc, fecha, total, total * 0.16f, total * 1.16f);
            for (int i = 0; i < partidas.Length; i++)
                Db.exec("INSERT INTO PAR_COMPC VALUES (@p0, @p1, @p2, @p3, @p4, @p5)", cveDoc, i + 1, partidas[i].Articulo, partidas[i].Cant,
                        partidas[i].Costo, partidas[i].Cant * partidas[i].Costo);
        }

        /// <summary>
        /// The sign defaults to −1, an outgoing movement; a positive sign records an entry.
        /// </summary>
        private static void salida(string clave, DateTime fecha, float cant, float precio, float costo, int signo = -1)
        {
            Db.exec("INSERT INTO MINVE (CVE_ART, FECHA_DOCU, CANT, PRECIO, COSTO, SIGNO) VALUES (@p0, @p1, @p2, @p3, @p4, @p5)", clave, fecha, cant, precio, costo, signo);
        }

        [Fact]
        public void PurchasesOfTodayAreListedWithTheirLinesAndExported()
        {
            compra("T22-HOY", DateTime.Today.AddHours(9), ("T22-A", 2, 10), ("T22-B", 1, 5));
            compra("T22-ANTES", DateTime.Today.AddDays(-3), ("T22-A", 1, 10));
            var controller = new CompraController(new SqlCompraRepository(), new SqlCompraPartidaRepository());

            // The screen's pickers start at DateTime.Now, time of day included.
            var compras = controller.getCompras(DateTime.Now, DateTime.Now).Where(c => c.CVE_DOC.StartsWith("T22")).ToList();

            // Querying from Now to Now still returns the 9:00 purchase, so the range covers whole
            // days, while the purchase from three days back stays out.
            Compra hoy = Assert.Single(compras);
            Assert.Equal("T22-HOY", hoy.CVE_DOC);
            Assert.Equal(new[] { "T22-A", "T22-B" }, hoy.Partidas.Select(p => p.CVE_ART));
            string csv = archivo(".csv"), xls = archivo(".xlsx");
            Assert.True(controller.imprimirCsv(compras, csv));
            // The CSV writes one row per purchase line: document, supplier, date, line number,
            // article, quantity, cost and amount. The 2 is T22-B's line number.
            Assert.Contains("T22-HOY,PROV1," + DateTime.Today.ToString("dd/MM/yyyy") + ",2,T22-B,1.00,5.00,5.00", File.ReadAllText(csv));
            Assert.True(controller.imprimirExcel(compras, xls));
            Assert.Contains("T22-HOY|PROV1|", xlsx(xls));
        }

        [Fact]
        public void TheInventoryIsExportedToCsvAndXlsx()
        {
            inve("T23-A", "L23", "PROV1", "CAT1", 7, 2.5f);
            Db.exec("UPDATE INVE SET DESCR = 'Tornillo, 1/4' WHERE CVE_ART = 'T23-A'");
            var controller = new ExportarInventarioController(new SqlInveRepository());

            var inves = controller.getInves().ToList();

            Assert.Equal(7, inves.Single(i => i.CVE_ART == "T23-A").EXIST);
            string csv = archivo(".csv"), xls = archivo(".xlsx");
            Assert.True(controller.imprimirCsv(inves, new DateTime(2030, 5, 6, 7, 8, 0), csv));
            string texto = File.ReadAllText(csv);
            // The CSV opens with a byte-order mark and a title stamped with the given date in
            // dd/MM/yyyy HH:mm.
            Assert.StartsWith("\uFEFFInventario SAE al 06/05/2030 07:08", texto);
            // The description that contains a comma is quoted, and both cost columns show 2.50.
            Assert.Contains("T23-A,\"Tornillo, 1/4\",L23,PZA,PROV1,7.00,2.50,2.50", texto);
            Assert.True(controller.imprimirXls(inves, DateTime.Now, xls));
            Assert.Contains("T23-A|Tornillo, 1/4|L23", xlsx(xls));
            // A folder that does not exist makes the CSV export return false.
            Assert.False(controller.imprimirCsv(inves, DateTime.Now, Path.Combine(archivo(""), "no", "existe.csv")));
        }

        [Fact]
        public void RvuSumsTheUnitsOutOfTheRangeByCodeAndByDepartment()
        {
            Db.exec("DELETE FROM MINVE WHERE CVE_ART LIKE 'T24%'");
            inve("T24-A", "L24A", "PROV1", "CAT1", 50, 4);
            inve("T24-B", "L24A", "PROV2", "CAT2", 20, 6);
            inve("T24-C", "L24C", "PROV1", "CAT1", 9, 1);
            var dia = new DateTime(2030, 2, 10);
            // Both of these sales fall inside the range, one at 18:00 on the first day and one at
            // midnight on the second, so the end day counts from 00:00.
            salida("T24-A", dia.AddHours(18), 3, 10, 4);
            salida("T24-A", dia.AddDays(1), 2, 10, 4);
            salida("T24-A", dia.AddDays(2), 100, 10, 4);    // after the range
            salida("T24-A", dia, 40, 0, 4, 1);              // an entry, not a sale
            salida("T24-B", dia, 1, 8, 6);
            salida("T24-C", dia, 1, 2, 1);
            var controller = new RvuController(new SqlRvuDepartamentoRepository(), new SqlMinveRepository(), new SqlConfiguracionRepository());

            // The line filter keeps only L24A codes.
            var codigos = controller.getByCodigo(dia, dia.AddDays(1), new FiltroRvu("L24A", "", "")).ToList();
            var departamentos = controller.getDepartamentos(dia, dia.AddDays(1)).Where(d => d.Departamento.StartsWith("L24")).ToList();

            Assert.Equal(new[] { "T24-A", "T24-B" }, codigos.Select(c => c.CVE_ART));
            Minve a = codigos[0];
            // T24-A sold 3 + 2 = 5 units, giving sales of 5 × 10 = 50, cost of 5 × 4 = 20, profit
            // of 30 and stock of 50. The 100 units after the range and the entry are left out.
            Assert.Equal((5f, 50f, 20f, 30f, 50f), (a.CANT, a.VENTA, a.COSTO, a.UTILIDAD, a.EXIST));
            // The supplier and category filters narrow the result to T24-B, and a category that
            // T24-B lacks leaves no T24 code.
            Assert.Equal(new[] { "T24-B" }, controller.getByCodigo(dia, dia, new FiltroRvu("", "PROV2", "CAT2")).Select(c => c.CVE_ART));
            Assert.DoesNotContain(controller.getByCodigo(dia, dia, new FiltroRvu("", "PROV2", "CAT1")), c => c.CVE_ART.StartsWith("T24"));
            // L24A, expected first, adds up T24-A and T24-B: 5 + 1 units, 50 + 8 in sales and 50 +
            // 20 in stock.
            Assert.Equal((6f, 58f, 70f), (departamentos[0].Minve.CANT, departamentos[0].Minve.VENTA, departamentos[0].Minve.EXIST));
            string pdfCodigos = archivo(".pdf"), csv = archivo(".csv"), xls = archivo(".xlsx");
            Assert.True(controller.buildPdf(codigos, dia, dia.AddDays(1), pdfCodigos));
            Assert.Contains("RVU por c", pdf(pdfCodigos));
            Assert.Contains("T24-B", pdf(pdfCodigos));
            Assert.True(controller.build(departamentos, dia, dia, csv));
            // L24C's row shows 1 unit, sale 2, cost 1, profit 1 and stock 9.
            Assert.Contains("L24C,1.00,2.00,1.00,1.00,9.00", File.ReadAllText(csv));
            Assert.True(controller.buildXls(codigos, dia, dia, xls));
            Assert.Contains("T24-A|Producto T24-A|L24A|5|50|20|30|50", xlsx(xls));
        }

        [Fact]
        public void StockAndCostsByCodeOfADepartmentAndByDepartment()
        {
            inve("T26-A", "L26", "PROV1", "CAT1", 10, 2);
            inve("T26-B", "L26", "PROV1", "CAT1", 3, 5);
            var controller = new ExitenciasYCostosController(new SqlExistenciasYCostosRepository(), new SqlDepartamentoRepository(), new SqlConfiguracionRepository());

            Departamento depto = controller.getClavesDepto().Single(d => d.ToString() == "L26");
            var codigos = controller.getByDepto(depto).ToList();
            var departamentos = controller.getDeptos().ToList();

            // Total cost is stock × cost, so 10 × 2 = 20 and 3 × 5 = 15; the department sums these
            // to 13 units and 35.
            Assert.Equal(new[] { 20f, 15f }, codigos.Select(c => c.COSTO_TOTAL));
            var l26 = departamentos.Single(d => d.LIN_PROD == "L26");
            Assert.Equal((13f, 35f), (l26.EXIST, l26.COSTO_TOTAL));
            string pdfCodigos = archivo(".pdf"), pdfDeptos = archivo(".pdf"), xls = archivo(".xlsx"), csv = archivo(".csv");
            Assert.True(controller.buildPdfCodigos(codigos, pdfCodigos));
            Assert.Contains("T26-B", pdf(pdfCodigos));
            Assert.True(controller.buildPdfDeptos(departamentos, pdfDeptos));
            Assert.Contains("35.00", pdf(pdfDeptos));
            Assert.True(controller.buildXls(departamentos, xls, "departamentos"));
            Assert.Contains("Departamento|Existencia|Costo total|", xlsx(xls));
            Assert.True(controller.build(codigos, csv));
            // The CSV row gives department, code, description, stock, the two costs and the total
            // cost.
            Assert.Contains("L26,T26-A,Producto T26-A,10.00,2.00,2.00,20.00", File.ReadAllText(csv));
        }

        [Fact]
        public void PurchasesAreSummedByDepartment()
        {
            inve("T27-A", "L27", "PROV1", "CAT1", 0, 1);
            inve("T27-B", "L27", "PROV1", "CAT1", 0, 1);
            var dia = new DateTime(2030, 3, 3);
            compra("T27-1", dia.AddHours(10), ("T27-A", 2, 10), ("T27-B", 1, 4));
            compra("T27-2", dia.AddHours(23), ("T27-A", 1, 10));
            compra("T27-3", dia.AddDays(1), ("T27-A", 9, 10));
            var controller = new ComprasPorDepartamentoController(new SqlConfiguracionRepository(), new SqlComprasPorDepartamentoRepository());

            // Only T27-1 at 10:00 and T27-2 at 23:00 fall on the day, while T27-3 on the next day
            // is out. L27 counts 2 purchases, 2 + 1 + 1 = 4 units and 20 + 4 + 10 = 34.
            var compras = controller.getByDeptos(dia, dia).ToList();

            var l27 = Assert.Single(compras, c => c.Departamento == "L27");
            Assert.Equal((2, 4f, 34f), (l27.Compras, l27.Cantidad, l27.Importe));
            string pdfPath = archivo(".pdf"), xls = archivo(".xlsx");
            Assert.True(controller.buildPdf(compras, pdfPath, dia, dia));
            Assert.Contains("L27", pdf(pdfPath));
            Assert.True(controller.buildXls(compras, xls));
            Assert.Contains("L27|2|4|34", xlsx(xls));
        }

        [Fact]
        public void ConsolidatedRvuSumsTheBranches()
        {
            // The consolidated report reads the remote tables, so its rows are seeded with
            // execRemoto.
            Db.execRemoto("DELETE FROM INVE WHERE CVE_ART LIKE 'T28%'");
            Db.execRemoto("DELETE FROM MINVE WHERE CVE_ART LIKE 'T28%'");
            Db.execRemoto("INSERT INTO INVE VALUES ('T28-A', 'Producto T28-A', 'L28', 'PROV1', 'CAT1'), ('T28-B', 'Producto T28-B', 'L29', 'PROV1', 'CAT1')");
            var dia = new DateTime(2030, 4, 4);
            // The first values '1' and '2' give T28-A sales in two places, as SUCURSALES = 2
            // expects: 2 + 1 = 3 units at 5 give 15, at cost 3 give 9, for a profit of 6. The row
            // with 7 units and a positive sign is an entry, not a sale.
            Db.execRemoto("INSERT INTO MINVE VALUES ('1', 'T28-A', @p0, 2, 3, 5, -1), ('2', 'T28-A', @p0, 1, 3, 5, -1), " +
                          "('2', 'T28-A', @p0, 7, 3, 0, 1), ('1', 'T28-B', @p0, 1, 3, 5, -1)", dia);
            var controller = RvuConsolidadoController.getInstance();

            // Filtering on line L28 drops T28-B, which is on L29.
            var codigos = controller.getByCodigo(dia, dia, new FiltroRvu("L28", "", "")).ToList();

            RegistroRVUConsolidado a = Assert.Single(codigos);
            Assert.Equal(("T28-A", 2, 3f, 15f, 6f), (a.CVE_ART, a.SUCURSALES, a.CANT, a.VENTA, a.UTILIDAD));
            string csv = archivo(".csv"), xls = archivo(".xlsx");
            Assert.True(controller.build(codigos, dia, dia, csv));
            // The CSV title carries the range in dd/MM/yyyy format.
            Assert.Contains("RVU consolidado del 04/04/2030 al 04/04/2030", File.ReadAllText(csv));
            Assert.True(controller.buildXls(codigos, dia, dia, xls));
            Assert.Contains("T28-A|Producto T28-A|L28|2|3|15|9|6", xlsx(xls));
        }
    }
}
