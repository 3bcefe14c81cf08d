using ClosedXML.Excel;
using Controller;
using Model.Concrete;
using Model.Entities;
using Model.Shared;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>The phase I purchase order, through OrdenCompraController built as Orden/OrdenCompra builds it.</summary>
    public class OrdenCompraTests
    {
        private static readonly Usuario usuario = new Usuario { Name = "sistemas" };

        /// <summary>
        /// Every repository except SqlEsquemaRepository gets the shared transaction; passing null
        /// gives a controller for reads only.
        /// </summary>
        internal static OrdenCompraController controller(TransactionSqlConnectionDB tx) =>
            new OrdenCompraController(new SqlFolioOrdenCompraRepository(tx), new SqlOrdenCompraRepository(tx), new SqlProductoOrdenCompraRepository(tx),
                new SqlObservacionRepository(tx), new SqlEsquemaRepository(), new SqlCampoLibreRepository(tx), new SqlRegistroHistorialRepository(tx));

        /// <summary>What the window does to add a product by its key.</summary>
        internal static void addProduct(OrdenCompraController ctrl, OrdenCompra orden, string clave)
        {
            // Each added product takes the tax figures of its scheme, the order's warehouse and
            // discount, and the current price for its key.
            ProductoOrdenCompra producto = ctrl.getProductoBy(clave);
            Esquema esquema = ctrl.getEsquema(producto.EsquemaImpuesto);
            producto.ClaveEsquema = esquema.Clave;
            producto.IVA = esquema.Iva;
            producto.IEPS = esquema.Ieps;
            producto.NumeroAlmacen = orden.NumeroAlmacen;
            producto.Descuento1 = orden.Descuento;
            producto.Precio = ctrl.getPrecio(producto.Clave);
            orden.Productos.Add(producto);
        }

        /// <summary>What saveOrden does: both halves on the shared transaction, or neither.</summary>
        internal static bool saveOrden(TransactionSqlConnectionDB tx, OrdenCompraController ctrl, OrdenCompra orden, out OrdenCompra conIva, out OrdenCompra sinIva)
        {
            // The current folios are read once, before the split, and both halves are saved with
            // them.
            FolioOrdenCompra folio = ctrl.folioActual();
            FolioObservacion folioObservacion = ctrl.folioObservaciones();
            ctrl.splitOrden(orden, out conIva, out sinIva);
            // The untaxed half is saved first; because of &&, a failure there skips the taxed
            // half. A missing half counts as saved.
            bool ok = (sinIva == null || ctrl.Save(usuario, sinIva, folio, folioObservacion)) && (conIva == null || ctrl.Save(usuario, conIva, folio, folioObservacion));
            // Both halves are committed or rolled back together, and the connection is closed in
            // either case.
            if (ok) tx.commit(); else tx.rollback();
            tx.close();
            return ok;
        }

        [Fact]
        public void SavedOrderGivesTwoOrdersAdvancesFoliosAndWritesHistoryAndFiles()
        {
            ComprasDb.proveedorConProductos("P30", "T30IVA", "T30SIN");
            var tx = new TransactionSqlConnectionDB();
            var ctrl = controller(tx);
            int antes = ctrl.folioActual().NumeroFolio;
            var orden = new OrdenCompra { ClaveProveedor = "P30", RefProveedor = "REF-30", Descuento = 10, NumeroAlmacen = ctrl.getNumeroAlmacen() };
            orden.Observacion.Content = "Entregar en la mañana";
            addProduct(ctrl, orden, "T30IVA");
            addProduct(ctrl, orden, "T30SIN");
            var totales = new Sylania.ViewModel.VmTotales(orden);
            // The figures fit two lines of 10: subtotal 20, a 10% discount of 2, and a tax of 1.44
            // on the taxed line's 9, giving 18 + 1.44 = 19.44.
            Assert.Equal(20f, totales.Subtotal);
            Assert.Equal(2f, totales.Descuento);
            Assert.Equal(1.44f, totales.TotalIva, 3);
            Assert.Equal(19.44f, totales.Total, 3);

            Assert.True(saveOrden(tx, ctrl, orden, out OrdenCompra conIva, out OrdenCompra sinIva));

            // The untaxed order is saved first, so it takes the first new folio and the taxed
            // order the second.
            Assert.Equal(antes + 1, sinIva.Folio);
            Assert.Equal(antes + 2, conIva.Folio);
            // A fresh read outside the transaction shows the stored folio advanced by two after
            // the commit.
            Assert.Equal(antes + 2, new SqlFolioOrdenCompraRepository(null).get().NumeroFolio);
            OrdenCompra leida = new SqlOrdenCompraRepository().getBy(conIva.Folio);
            Assert.Equal("REF-30", leida.RefProveedor);
            Assert.Equal("Entregar en la mañana", leida.Observacion.Content);
            Assert.Equal(new[] { "T30IVA" }, new SqlProductoOrdenCompraRepository().getBy(conIva.Folio).Select(p => p.Clave));
            Assert.Equal(new[] { "T30SIN" }, new SqlProductoOrdenCompraRepository().getBy(sinIva.Folio).Select(p => p.Clave));
            var historial = new SqlRegistroHistorialRepository().getBy(RegistroHistorialTipo.ORDEN_DE_COMPRA).Select(r => r.Folio).ToList();
            Assert.Contains(sinIva.Folio, historial);
            Assert.Contains(conIva.Folio, historial);

            string pdf = Path.Combine(Path.GetTempPath(), "orden30.pdf"), xlsx = Path.Combine(Path.GetTempPath(), "orden30.xlsx");
            Assert.True(ctrl.printPdf(conIva, pdf, out string error));
            // The PDF of the one-line order is expected to fit on one page.
            Assert.Equal(1, new iTextSharp.text.pdf.PdfReader(pdf).NumberOfPages);
            Assert.True(ctrl.printXls(conIva, xlsx, out error));
            using (var libro = new XLWorkbook(xlsx))
                Assert.Contains(libro.Worksheet(1).CellsUsed(), c => c.GetString() == "T30IVA");
        }

        [Fact]
        public void FailurePartWayLeavesNothing()
        {
            ComprasDb.proveedorConProductos("P30", "T30IVA", "T30SIN");
            var tx = new TransactionSqlConnectionDB();
            var ctrl = controller(tx);
            int antes = ctrl.folioActual().NumeroFolio;
            var orden = new OrdenCompra { ClaveProveedor = "P30", RefProveedor = "REF-FALLA" };
            // The untaxed product is added first; the taxed product at index 1 goes to the taxed
            // half, which is saved second.
            addProduct(ctrl, orden, "T30SIN");
            addProduct(ctrl, orden, "T30IVA");
            orden.Productos[1].Clave = new string('X', 30);   // longer than the column: the second order fails

            Assert.False(saveOrden(tx, ctrl, orden, out _, out OrdenCompra sinIva));

            // The untaxed half was saved and numbered in memory, yet the rollback leaves the
            // stored folio where it was.
            Assert.Equal(antes + 1, sinIva.Folio);
            Assert.Equal(antes, new SqlFolioOrdenCompraRepository(null).get().NumeroFolio);
            // The count is read as a long, and no free-field row with this reference may remain.
            Assert.Equal(0L, ComprasDb.scalar("SELECT count(*) FROM campolibre WHERE refproveedor = 'REF-FALLA'"));
        }

        [Fact]
        public void ImportKeepsTheFileDiscountsListsUnknownKeysAndReplaceKeepsThePlace()
        {
            ComprasDb.proveedorConProductos("P30", "T30IVA");
            string archivo = Path.Combine(Path.GetTempPath(), "importar30.xlsx");
            using (var libro = new XLWorkbook())
            {
                var hoja = libro.Worksheets.Add("Productos");
                hoja.Cell(1, 1).Value = "Clave";
                // Row 1 is a header. Row 2 holds the key, then a quantity of 5 and a discount of
                // 7; row 3 holds an unknown key.
                hoja.Cell(2, 1).Value = "T30IVA"; hoja.Cell(2, 2).Value = 5; hoja.Cell(2, 3).Value = 7;
                hoja.Cell(3, 1).Value = "NOEXISTE";
                libro.SaveAs(archivo);
            }
            var ctrl = controller(null);
            var noEncontrados = new List<string>();

            // Import reads the file's rows; searchInRepository returns the known products and adds
            // each unknown key to noEncontrados.
            List<ProductoOrdenCompra> encontrados = ctrl.searchInRepository(ctrl.Import(archivo), noEncontrados);

            Assert.Equal("T30IVA", encontrados.Single().Clave);
            Assert.Equal(5f, encontrados[0].Cantidad);
            Assert.Equal(7f, encontrados[0].Descuento1);
            Assert.Equal(new[] { "NOEXISTE" }, noEncontrados);
            Assert.Null(ctrl.getProductoBy("NOEXISTE"));

            var nuevo = ctrl.getProductoBy("T30IVA");
            // replace copies the line number and quantity of the second product onto the first, so
            // the new product takes the old one's place in the order.
            ctrl.replace(nuevo, new ProductoOrdenCompra { NumeroPartida = 3, Cantidad = 4 });
            Assert.Equal(3, nuevo.NumeroPartida);
            Assert.Equal(4f, nuevo.Cantidad);
        }
    }
}
