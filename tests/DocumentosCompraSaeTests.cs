/*
 * Exercises SAE purchasing end to end. It covers a purchase that moves stock and is printed and
 * cancelled, an order split by tax and received by a linked purchase, a return linked to a
 * purchase, a failed save and the line grid's lookups. Each test seeds a supplier and products
 * through ComprasDb, fills a view model as the screens do (addLinea stands in for the line grid)
 * and saves through a controller singleton. Stock is then read straight from INVE and MULT. Keys
 * containing IVA get tax scheme 16 and the others scheme 0, which decides how an order splits.
 */
using System;
using Controller.FaseII;
using Model.Concrete;
using Model.Entities;
using Sylania.ViewModel;
using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>SAE purchases, purchase orders and returns, through the controllers as CatalogoCompras uses them.</summary>
    public class DocumentosCompraSaeTests
    {
        private static readonly Usuario usuario = new Usuario { Name = "sistemas" };

        /// <summary>
        /// The stock kept on the product's INVE row.
        /// </summary>
        private static float existencia(string clave) => Convert.ToSingle(ComprasDb.scalar("SELECT EXIST FROM INVE WHERE CVE_ART = @p0", clave));

        /// <summary>
        /// With no MULT row for that warehouse the scalar is null, which counts as zero stock.
        /// </summary>
        private static float existenciaAlmacen(string clave, int almacen) =>
            Convert.ToSingle(ComprasDb.scalar("SELECT EXIST FROM MULT WHERE CVE_ART = @p0 AND CVE_ALM = @p1", clave, almacen) ?? 0f);

        /// <summary>What the line grid does when the user types a product key: the finder's product on a new line.</summary>
        private static void addLinea(IVMBaseDocumentoCompraSae vm, PartidaCompraSae linea, string clave, float cantidad)
        {
            // Unit price and unit cost both take the average cost COSTO_PROM (8 as ComprasDb seeds
            // it), while IVA and IEPS come from the product's tax scheme.
            ProductoOrdenCompra p = new SqlProductoOrdenCompraRepository().getBy(clave);
            Esquema esquema = new SqlEsquemaRepository().getBy(p.EsquemaImpuesto.ToString());
            linea.Producto = p.Clave; linea.Descripcion = p.Descripcion; linea.Iva = esquema.Iva; linea.Ieps = esquema.Ieps;
            linea.CostoPorUnidad = p.COSTO_PROM; linea.PrecioUnitario = p.COSTO_PROM; linea.Esquema = p.EsquemaImpuesto;
            linea.Cantidad = cantidad; linea.IsAssigned = true;
        }

        [Fact]
        public void PurchaseRaisesStockCancelLowersItBackAndPrints()
        {
            ComprasDb.proveedorConProductos("P32", "T32IVA");
            var ctrl = ComprasController.getInstance();
            var vm = new VMCompraSae();
            // Folio and warehouse come from the controller, as the new-purchase screen sets them.
            vm.CompraSae.Folio = ctrl.getFolioConsecutivo();
            vm.CompraSae.NumeroAlmacen = ctrl.getNumeroAlmacen();
            Assert.True(ctrl.existProveedor("P32"));
            vm.addProveedor(ctrl.getProveedor("P32"));
            vm.addProducto();
            addLinea(vm, (PartidaCompraSae)vm.CompraSae.Partidas[0], "T32IVA", 5);
            vm.CompraSae.Observacion.Content = "Factura 123";
            // Stock is read before saving so that the checks compare differences, since the seeded
            // products may already exist from earlier runs.
            float antes = existencia("T32IVA"), antesAlmacen = existenciaAlmacen("T32IVA", 1);

            Assert.True(ctrl.save(vm.CompraSae), ctrl.getLog());

            Assert.Equal(antes + 5, existencia("T32IVA"));
            Assert.Equal(antesAlmacen + 5, existenciaAlmacen("T32IVA", 1));
            // Folios are numeric strings, and saving moves the next one up by one.
            Assert.Equal((int.Parse(vm.CompraSae.Folio) + 1).ToString(), ctrl.getFolioConsecutivo());
            COMPC compc = ctrl.getAll().Single(c => c.CVE_DOC == vm.CompraSae.Folio);
            // 40 plus 6.4 of IVA gives 46.4, compared to three decimal places.
            Assert.Equal(46.4f, compc.IMPORTE, 3);   // 5 x 8 + 16 % IVA

            // Opened from the list, as DashboardCompras does.
            var abierta = new VMCompraSae(compc, DashboardComprasController.getInstance().getProveedor(compc.CVE_CLPV));
            abierta.addPartidas(ctrl.getPartidasBy(compc.CVE_DOC).ToList());
            // Observations are loaded separately from the lines.
            ctrl.setObservaciones(abierta.CompraSae);
            Assert.Equal("Factura 123", abierta.CompraSae.Observacion.Content);
            Assert.Equal("T32IVA", ((PartidaCompraSae)abierta.CompraSae.Partidas.Single()).Producto);
            string pdf = Path.Combine(Path.GetTempPath(), "Compra" + compc.CVE_DOC.Trim() + ".pdf");
            Assert.True(ctrl.printPdf(abierta.CompraSae, pdf));
            // A single line fits on one page.
            Assert.Equal(1, new iTextSharp.text.pdf.PdfReader(pdf).NumberOfPages);

            Assert.True(ctrl.cancel(abierta.CompraSae, usuario), ctrl.getLog());
            Assert.Equal(antes, existencia("T32IVA"));
            Assert.Equal("C", ctrl.getAll().Single(c => c.CVE_DOC == compc.CVE_DOC).STATUS);
            // A second cancel is refused with "ya está cancelado" and does not lower the stock
            // again.
            Assert.False(ctrl.cancel(abierta.CompraSae, usuario));   // twice
            Assert.Contains("ya está cancelado", ctrl.getLog());
            Assert.Equal(antes, existencia("T32IVA"));
        }

        [Fact]
        public void OrderIsSplitAndSavedThenALinkedPurchaseReceivesIt()
        {
            // T33IVA gets scheme 16 and T33SIN scheme 0, so the order holds lines of both kinds.
            ComprasDb.proveedorConProductos("P33", "T33IVA", "T33SIN");
            var ordenes = OrdenComprasController.getInstance();
            var vm = new VMOrdenCompraSae();
            vm.OrdenSae.Folio = ordenes.getFolioConsecutivo();
            vm.OrdenSae.NumeroAlmacen = ordenes.getNumeroAlmacen();
            vm.addProveedor(ordenes.getProveedor("P33"));
            Assert.True(vm.IsProveedorValido(vm.OrdenSae.Proveedor));
            vm.addPartida();
            addLinea(vm, (PartidaCompraSae)vm.OrdenSae.Partidas[0], "T33IVA", 10);
            vm.addPartida();
            addLinea(vm, (PartidaCompraSae)vm.OrdenSae.Partidas[1], "T33SIN", 3);
            vm.OrdenSae.Observacion.Content = "Entregar el lunes";

            // Stores one order for the IVA lines and one for the rest, the one with IVA taking the
            // lower of two consecutive folios.
            ResultSaveOrdenCompra result = ordenes.splitAndSave(vm.OrdenSae, usuario);

            Assert.False(result.Fail, ordenes.getLog());
            Assert.Equal(int.Parse(result.OrdenConIva.Folio) + 1, int.Parse(result.OrdenSinIva.Folio));
            Assert.Equal(new[] { "T33IVA" }, ordenes.getPartidasBy(result.OrdenConIva.Folio).Select(p => p.CVE_ART));
            // PXR is the quantity still pending, here all 3 units of the order without IVA.
            Assert.Equal(3f, ordenes.getPartidasBy(result.OrdenSinIva.Folio).Single().PXR);
            Assert.True(ordenes.printPdf(result.OrdenConIva, Path.Combine(Path.GetTempPath(), "Orden" + result.OrdenConIva.Folio + ".pdf"), true));

            // A purchase linked to the order with IVA (DialogEnlaceDocumentosCompra, then VMCompraSae.addCompras) receives 10 of 10.
            var enlace = new EnlaceDocumentosCompraController(new SqlProveedorRepository(), new SqlOrdenCompraRepository(null));
            // Only orders with quantity pending are offered for linking; once the purchase
            // receives everything, this order is no longer listed.
            OrdenCompra orden = enlace.getDocumentosPorProveedor("P33").Single(o => o.Folio.ToString() == result.OrdenConIva.Folio);
            orden.Productos = enlace.getProductosBy(orden.Folio.ToString());
            var compra = new VMCompraSae();
            compra.addProveedor(enlace.getProveedor("P33"));
            compra.addCompras(new[] { orden }.ToList());
            Assert.Equal(10f, ((PartidaCompraSae)compra.CompraSae.Partidas.Single()).Cantidad);
            Assert.Equal("Entregar el lunes", compra.CompraSae.Observacion.Content);
            // Saving the linked purchase takes the order's pending quantity from 10 to 0, and
            // cancelling it puts the 10 back.
            Assert.True(ComprasController.getInstance().save(compra.CompraSae), ComprasController.getInstance().getLog());

            Assert.Equal(0f, ordenes.getPartidasBy(result.OrdenConIva.Folio).Single().PXR);
            Assert.DoesNotContain(enlace.getDocumentosPorProveedor("P33"), o => o.Folio.ToString() == result.OrdenConIva.Folio);
            Assert.True(ComprasController.getInstance().cancel(compra.CompraSae, usuario));
            Assert.Equal(10f, ordenes.getPartidasBy(result.OrdenConIva.Folio).Single().PXR);
        }

        [Fact]
        public void LinkedReturnLowersStockAndCancelRaisesItBack()
        {
            ComprasDb.proveedorConProductos("P34", "T34SIN");
            var compra = new VMCompraSae();
            // Warehouse 1 is set directly rather than asked of the controller.
            compra.CompraSae.NumeroAlmacen = 1;
            compra.addProveedor(ComprasController.getInstance().getProveedor("P34"));
            compra.addProducto();
            addLinea(compra, (PartidaCompraSae)compra.CompraSae.Partidas[0], "T34SIN", 8);
            Assert.True(ComprasController.getInstance().save(compra.CompraSae));
            float antes = existencia("T34SIN");

            var enlace = new EnlaceDocumentosDevolucionController(new SqlProveedorRepository(), new SqlAltaCompraSaeRepository());
            // The purchase to return from is picked by folio among the supplier's purchases
            // offered for returns.
            AltaCompraSae comprada = enlace.getDocumentosPorProveedor("P34").Single(c => c.Folio == compra.CompraSae.Folio);
            var ctrl = ComprasDevolucionesController.getInstance();
            var vm = new VMCompraDevolucionSae();
            vm.DevolucionSae.FolioDevolucion = ctrl.getFolioConsecutivo();
            vm.addProveedor(enlace.getProveedor("P34"));
            vm.addCompras(new[] { comprada }.ToList());
            // Built from a purchase, so this is not a direct return.
            Assert.False(vm.esDevolucionDirecta());

            Assert.True(ctrl.save(vm.DevolucionSae), ctrl.getLog());
            // The return takes the 8 units back out of stock.
            Assert.Equal(antes - 8, existencia("T34SIN"));
            PAR_COMPD linea = ctrl.getPartidasBy(vm.DevolucionSae.FolioDevolucion).Single();
            // DOC_ANT ties the return line to the purchase it came from.
            Assert.Equal(compra.CompraSae.Folio, linea.DOC_ANT);

            Assert.True(ctrl.cancel(vm.DevolucionSae, usuario));
            Assert.Equal(antes, existencia("T34SIN"));
            // Returns mark cancellation with ESTATUS "CANCELADA", while purchases use STATUS "C".
            Assert.Equal("CANCELADA", ctrl.getAll().Single(d => d.CVE_DOC == vm.DevolucionSae.FolioDevolucion).ESTATUS);
        }

        [Fact]
        public void AFailedSaveLeavesNoDocumentStockOrFolio()
        {
            ComprasDb.proveedorConProductos("P32", "T32IVA");
            var ctrl = ComprasController.getInstance();
            var vm = new VMCompraSae();
            vm.CompraSae.NumeroAlmacen = 1;
            vm.addProveedor(ctrl.getProveedor("P32"));
            vm.addProducto();
            addLinea(vm, (PartidaCompraSae)vm.CompraSae.Partidas[0], "T32IVA", 2);
            vm.addProducto();
            ((PartidaCompraSae)vm.CompraSae.Partidas[1]).Producto = null;   // a line with no product: the insert fails
            // Read before the save and expected unchanged after it, so a failed save uses up no
            // folio.
            string folio = ctrl.getFolioConsecutivo();
            float antes = existencia("T32IVA");

            Assert.False(ctrl.save(vm.CompraSae));

            Assert.NotEmpty(ctrl.getLog());
            Assert.Equal(folio, ctrl.getFolioConsecutivo());
            // The first line's 2 units were not added either, so nothing of the failed document
            // remains.
            Assert.Equal(antes, existencia("T32IVA"));
            Assert.DoesNotContain(ctrl.getAll(), c => c.CVE_DOC == folio);
        }

        [Fact]
        public void LineGridChecksKeysAndWarehouses()
        {
            ComprasDb.proveedorConProductos("P32", "T32IVA");
            // A MULT row for warehouse 7 with zero stock; existArticuloEnAlmacen is expected true,
            // so having the row is what counts.
            ComprasDb.scalar("INSERT INTO MULT (CVE_ART, CVE_ALM, EXIST) VALUES ('T32IVA', 7, 0) ON CONFLICT DO NOTHING");
            var ctrl = PartidasDocumentoCompraController.getInstance();
            Assert.True(ctrl.existClaveProducto("T32IVA"));
            // A null key gives false rather than an exception.
            Assert.False(ctrl.existClaveProducto(null));
            Assert.False(ctrl.existClaveProducto("NOEXISTE"));
            Assert.True(ctrl.existArticuloEnAlmacen("T32IVA", 7));
            Assert.False(ctrl.existArticuloEnAlmacen("T32IVA", 99));
        }
    }
}
