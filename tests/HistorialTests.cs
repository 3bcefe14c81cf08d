/*
 * Tests the history controller as the registration, price-change and purchase-order history
 * screens build it, passing null for the repositories each screen does not use. Each test writes a
 * record, finds it in the history by folio, then reads its detail or regenerates its PDF or XLSX
 * report for the day and looks for the row inside. The purchase-order test saves an order through
 * the OrdenCompraTests helpers and reprints it from its history entry.
 */
using ClosedXML.Excel;
using Controller;
using iTextSharp.text.pdf;
using Model.Concrete;
using Model.Entities;
using Model.Shared;
using System;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace Tests
{
    /// <summary>The registration and price-change histories with their PDF and XLSX reports.</summary>
    public class HistorialTests
    {
        /// <summary>Built as HistorialAltaProducto builds it.</summary>
        private static HistorialController altaProducto() =>
            new HistorialController(new SqlRegistroHistorialRepository(), new SqlProductoRepository(), null, new SqlPrecioRepository(),
                                    new SqlClaveProveedorProductoRepository(), null, null, new SqlConfiguracionRepository());

        /// <summary>Built as HistorialCambioPrecio builds it.</summary>
        private static HistorialController cambioPrecio() =>
            new HistorialController(new SqlRegistroHistorialRepository(), new SqlProductoRepository(), null, new SqlPrecioRepository(),
                                    null, null, new SqlProductoCambioPrecioRepository(), new SqlConfiguracionRepository());

        [Fact]
        public void RegistrationHistoryShowsTheFolioAndItsReportsHoldTheRows()
        {
            // A product is registered under a fresh key; the folio returned is what the history
            // must list with today's date.
            string clave = Db.clave("H");
            int folio = Db.registrar(Db.producto(clave, "PRVH", 33f));
            var historial = altaProducto();
            Assert.Contains(historial.getHistorial(RegistroHistorialTipo.NUEVO_PRODUCTO), r => r.Folio == folio && r.Fecha.Date == DateTime.Today);
            Producto producto = historial.getProductos(folio).Single();
            Assert.Equal(clave, producto.DatosGenerales.Clave);
            Assert.Equal(33f, producto.PreciosYControl.Publico);
            Assert.Equal("PRVH", producto.PreciosYControl.Proveedor1);

            string pdf = Path.Combine(Path.GetTempPath(), clave + ".pdf"), xlsx = Path.Combine(Path.GetTempPath(), clave + ".xlsx");
            Assert.True(historial.generarReporteAltaProducto(DateTime.Today, pdf));
            var reader = new PdfReader(pdf);
            // Every page's content is joined, so the key is found on whatever page its row lands.
            // The key is wrapped in parentheses because that is how a PDF writes a literal text
            // string.
            string texto = string.Concat(Enumerable.Range(1, reader.NumberOfPages).Select(n => Encoding.ASCII.GetString(reader.GetPageContent(n))));
            Assert.Contains("(" + clave + ")", texto);
            Assert.True(historial.generarReporteAltaProductoXls(DateTime.Today, xlsx));
            using (var libro = new XLWorkbook(xlsx))
            {
                // The row is found by the key in column 2. Column 1 holds the folio and column 6
                // the public price, as text with two decimals (33 → "33.00").
                IXLRow fila = libro.Worksheet(1).RowsUsed().Single(r => r.Cell(2).GetString() == clave);
                Assert.Equal(folio.ToString(), fila.Cell(1).GetString());
                Assert.Equal("33.00", fila.Cell(6).GetString());
            }
        }

        [Fact]
        public void OrderHistoryReprintsTheOrderWithItsSupplier()
        {
            ComprasDb.proveedorConProductos("P20", "T20IVA");
            // The order is saved within a transaction through the purchase-order test helpers;
            // conIva is the saved order whose folio is looked up below.
            var tx = new TransactionSqlConnectionDB();
            var ordenes = OrdenCompraTests.controller(tx);
            var orden = new OrdenCompra { ClaveProveedor = "P20", NumeroAlmacen = 1 };
            OrdenCompraTests.addProduct(ordenes, orden, "T20IVA");
            Assert.True(OrdenCompraTests.saveOrden(tx, ordenes, orden, out OrdenCompra conIva, out _));

            // UCHistorialOrdenCompra: the history built as it builds it, a double-click, then Reimprimir.
            var historial = new HistorialController(new SqlRegistroHistorialRepository(), null, new SqlOrdenCompraRepository(), null, null,
                                                    new SqlProveedorRepository(), null, new SqlConfiguracionRepository());
            OrdenCompra detalle = historial.getDetail(historial.getHistorial(RegistroHistorialTipo.ORDEN_DE_COMPRA).First(r => r.Folio == conIva.Folio));
            string pdf = Path.Combine(Path.GetTempPath(), "orden20.pdf");
            Assert.True(OrdenCompraTests.controller(null).printPdf(detalle, pdf, out string error), error);
            // The reprint shows the supplier key and name on page one.
            Assert.Contains("P20 Proveedor P20", Encoding.ASCII.GetString(new PdfReader(pdf).GetPageContent(1)));
        }

        [Fact]
        public void PriceChangeHistoryShowsTheDetailAndItsReportHoldsTheRows()
        {
            string clave = Db.clave("H");
            Db.registrar(Db.producto(clave));
            // The change and its history record are inserted directly. The record's type is
            // written as the text "CAMBIO_PRECIO" and must be found by the CAMBIO_PRECIO enum
            // below.
            int folio = new SqlFolioCambioPrecioRepository().getNextFolio();
            var cambio = new ProductoCambioPrecio { Folio = folio, Clave = clave, Descripcion = "Cambio", Precio1 = 44f };
            new SqlProductoCambioPrecioRepository().insert(cambio);
            new SqlRegistroHistorialRepository().insert(new RegistroHistorial { Folio = folio, Tipo = "CAMBIO_PRECIO", Clave = clave, Fecha = DateTime.Now });

            var historial = cambioPrecio();
            RegistroHistorial registro = historial.getHistorial(RegistroHistorialTipo.CAMBIO_PRECIO).Single(r => r.Folio == folio);
            Assert.Equal(44f, historial.getDetailCambioPrecio(registro).Single().Precio1);

            string xlsx = Path.Combine(Path.GetTempPath(), clave + ".xlsx");
            Assert.True(historial.generarReporteCambioPrecioXls(DateTime.Today, xlsx));
            using (var libro = new XLWorkbook(xlsx))
                Assert.Contains(libro.Worksheet(1).RowsUsed(), r => r.Cell(2).GetString() == clave && r.Cell(6).GetString() == "44.00");
            Assert.True(historial.generarReporteCambioPrecio(DateTime.Today, Path.ChangeExtension(xlsx, "pdf")));

            // A report of a day with no changes holds only its headings; one that cannot be written reports false.
            Assert.True(historial.generarReporteCambioPrecioXls(DateTime.Today.AddDays(-400), xlsx));
            using (var libro = new XLWorkbook(xlsx))
                Assert.Equal(2, libro.Worksheet(1).RowsUsed().Count());
            // A path inside a folder that does not exist gives false rather than an exception.
            Assert.False(historial.generarReporteCambioPrecio(DateTime.Today, "/no/existe/reporte.pdf"));
        }
    }
}
