/*
 * Tests the invoice, delivery-note, return and quote controllers the way the billing screens use
 * them. Each test builds a document through its view model and the two helpers, then saves,
 * reopens, prints, links or cancels it. After each step it reads stock and client balance back
 * through SaeDatos. Every test seeds its own key through SaeDatos.catalogos, and the client,
 * seller and product of that test are all looked up by that one key. The last tests cover XML
 * export of delivery notes, a save that fails partway, and the client credit checks.
 */
using Controller.FaseII;
using iTextSharp.text.pdf;
using Model.Concrete;
using Model.ConcreteSae7;
using Model.Entities;
using Sylania.CatalogoFacturacion;
using Sylania.ViewModel;
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Invoices, delivery notes, returns and quotes, through the controllers as DashboardFacturacion and its
    /// forms build and call them, against the SAE stand-in schema; and the XML export of delivery notes.
    /// </summary>
    public class FacturacionTests
    {
        /// <summary>
        /// Every save and cancel in these tests passes this one user.
        /// </summary>
        private static readonly Usuario usuario = new Usuario { Name = "sistemas" };

        /// <summary>As a form starts a new document: next folio, configured warehouse, client and seller by key.</summary>
        internal static void encabezado(DocumentoBaseFactura documento, string folio, int almacen, string clave)
        {
            // The folio is set by the caller, so a test can use the controller's next consecutive
            // folio or a throwaway value.
            documento.Folio = folio;
            documento.NumeroAlmacen = almacen;
            // The client and the seller below are both resolved by the same key, so a seeded key
            // supplies both.
            documento.setCliente(new SelectorClienteSaeController(new SqlClienteSaeRepository(null)).getCliente(clave));
            documento.setVendedor(new SelectorVendorController(new SqlVENDRepository()).getVendedor(clave));
        }

        /// <summary>As the line grid fills the new last line: product by key with its prices, through the adapter.</summary>
        private static void producto(DocumentoBaseFactura documento, Action addProducto, string clave, double cantidad)
        {
            // The new line is appended first and then fetched as the last line, so this call must
            // come before the line is filled.
            addProducto();
            var partida = (DocumentoBaseFactura_Partida)documento.Partidas.Last();
            partida.Producto = clave;
            // Asignar fills the description and prices from the product key, so the key has to be
            // set before it runs.
            AdapterProductoOrdenCompra.Asignar(partida);
            // Quantity is set last, in the same order the grid fills a line: key, then lookup,
            // then quantity.
            partida.Cantidad = cantidad;
        }

        /// <summary>
        /// Reads only page one.
        /// </summary>
        private static string pdf(string path)
        {
            var reader = new PdfReader(path);
            // The raw content stream is decoded as Latin-1, which maps every byte to one character
            // and cannot fail. Assertions can then look for text drawn as plain PDF strings.
            return Encoding.Latin1.GetString(reader.GetPageContent(1));
        }

        [Fact]
        public void FacturaGuardadaSeLeeConSusPartidasBajaExistenciaAvanzaFolioYCancelarLoRestaura()
        {
            SaeDatos.catalogos("J37");
            FacturaController controller = FacturaController.getInstance();
            var vm = new VMFacturaSae();
            // The folio is read before saving so the test can check that save keeps it and then
            // advances the consecutive.
            string folio = controller.getFolioConsecutivo();
            encabezado(vm.FacturaSae, folio, controller.getNumeroAlmacen(), "J37");
            producto(vm.FacturaSae, vm.addProducto, "J37", 3);
            vm.FacturaSae.Observacion.Content = "Entrega en tienda";
            // These are the same two checks the form runs before it allows a save.
            Assert.True(vm.IsValidForSave());
            Assert.True(vm.IsValidCliente(out _));

            // Passing the log as the message makes a failing save show the controller's reason.
            Assert.True(controller.save(vm.FacturaSae, usuario), controller.getLog());
            Assert.Equal(folio, vm.FacturaSae.Folio);
            Assert.NotEqual(folio, controller.getFolioConsecutivo());
            // Three units leave stock at 7, down from 10, both overall and in the warehouse. The
            // balance is 3 × 100 = 300 plus 16% IVA = 348.
            Assert.Equal(7, SaeDatos.existencia("J37"));
            Assert.Equal(7, SaeDatos.existenciaAlmacen("J37"));
            Assert.Equal(348, SaeDatos.saldo("J37"), 6);

            // Opened from the list as the dashboard does.
            FACTF guardada = controller.getAll().Single(f => f.CVE_DOC == folio);
            var dashboard = DashboardFacturacionController.getInstance();
            // The stored header is wrapped with its client and seller resolved by key, and its
            // lines are loaded separately; a view model built this way is in update mode.
            var abierta = new VMFacturaSae(guardada, dashboard.getCliente(guardada.CVE_CLPV), dashboard.getVendedor(guardada.CVE_VEND));
            abierta.addPartidas(controller.getPartidasBy(abierta.FacturaSae.Folio).ToList());
            Assert.True(abierta.IsModeUpdate);
            Assert.Equal("Cliente J37", abierta.FacturaSae.ClienteSae.NOMBRE);
            Assert.Equal("Entrega en tienda", abierta.FacturaSae.Observacion.Content);
            // Reloaded lines come back as AltaFacturaSae_Partida, with the description, price and
            // IVA read from the store.
            var partida = (AltaFacturaSae_Partida)abierta.FacturaSae.Partidas.Single();
            Assert.Equal(("J37", "Producto J37", 3.0, 100.0, 16.0), (partida.Producto, partida.Descripcion, partida.Cantidad, partida.PrecioUnitario, partida.Iva));
            Assert.Equal(348, abierta.FacturaSae.Total, 6);

            string path = Path.Combine(Path.GetTempPath(), "factura-j37.pdf");
            Assert.True(controller.printPdf(abierta.FacturaSae, path));
            Assert.Contains(folio, pdf(path));

            // Cancelling marks the invoice "C", puts the three units back (7 → 10) and clears the
            // balance to 0.
            Assert.True(controller.cancel(abierta.FacturaSae, usuario), controller.getLog());
            Assert.Equal("C", controller.getAll().Single(f => f.CVE_DOC == folio).STATUS);
            Assert.Equal(10, SaeDatos.existencia("J37"));
            Assert.Equal(10, SaeDatos.existenciaAlmacen("J37"));
            Assert.Equal(0, SaeDatos.saldo("J37"), 6);

            // A second cancel of the same invoice is refused, the log explains why, and stock
            // stays at 10.
            Assert.False(controller.cancel(abierta.FacturaSae, usuario));
            Assert.Contains("cancelado", controller.getLog());
            Assert.Equal(10, SaeDatos.existencia("J37"));
        }

        [Fact]
        public void FacturaEnlazadaTomaLasPartidasPendientesDeLasCotizacionesElegidas()
        {
            SaeDatos.catalogos("J37C");
            CotizacionController cotizaciones = CotizacionController.getInstance();
            var cotizacion = new VMCotizacionSae();
            // A quote is saved with warehouse 0, and the assertions further down show that it
            // moves no stock.
            encabezado(cotizacion.CotizacionSae, cotizaciones.getFolioConsecutivo(), 0, "J37C");
            producto(cotizacion.CotizacionSae, cotizacion.addProducto, "J37C", 5);
            Assert.True(cotizaciones.save(cotizacion.CotizacionSae, usuario), cotizaciones.getLog());

            // This controller lists a client's quotes that still have lines pending to invoice.
            var enlace = new EnlaceDocumentosFacturacionTipoCController(new SqlClienteSaeRepository(null), new SqlAltaCotizacionSaeRepository());
            Assert.True(enlace.existCliente("J37C"));
            var elegidas = enlace.getDocumentosPorCliente("J37C");
            Assert.Equal(cotizacion.CotizacionSae.Folio, elegidas.Single().Folio);

            FacturaController facturas = FacturaController.getInstance();
            var vm = new VMFacturaSae();
            // Only folio and warehouse are set by hand. addCotizaciones brings the client, seller
            // and lines from the chosen quotes, as the seller assertion shows.
            vm.FacturaSae.Folio = facturas.getFolioConsecutivo();
            vm.FacturaSae.NumeroAlmacen = facturas.getNumeroAlmacen();
            vm.addCotizaciones(elegidas);
            var partida = (AltaFacturaSae_Partida)vm.FacturaSae.Partidas.Single();
            Assert.True(partida.IsBindingToDocument && partida.IsAssigned);
            Assert.Equal(("J37C", 5.0, 100.0), (partida.Producto, partida.Cantidad, partida.PrecioUnitario));
            Assert.Equal("J37C", vm.FacturaSae.ClaveVendedor);
            // Invoicing 2 of the quote's 5 units leaves 3 pending and takes stock from 10 to 8.
            // Cancelling sets the pending units back to 5 and the stock back to 10.
            partida.Cantidad = 2;
            Assert.True(facturas.save(vm.FacturaSae, usuario), facturas.getLog());

            // Three are left to invoice; the quote itself moved no stock, the invoice took out its two.
            Assert.Equal(3, enlace.getDocumentosPorCliente("J37C").Single().Partidas.Single().Cantidad);
            Assert.Equal(8, SaeDatos.existencia("J37C"));
            Assert.Equal(8, SaeDatos.existenciaAlmacen("J37C"));
            Assert.True(facturas.cancel(vm.FacturaSae, usuario), facturas.getLog());
            Assert.Equal(5, enlace.getDocumentosPorCliente("J37C").Single().Partidas.Single().Cantidad);
            Assert.Equal(10, SaeDatos.existencia("J37C"));
        }

        [Fact]
        public void RemisionGuardadaBajaExistenciaYAlFacturarlaNoVuelveABajar()
        {
            SaeDatos.catalogos("J38");
            FacturaRemisionController remisiones = FacturaRemisionController.getInstance();
            var vm = new VMFacturaRemisionSae();
            encabezado(vm.RemisionSae, remisiones.getFolioConsecutivo(), remisiones.getNumeroAlmacen(), "J38");
            producto(vm.RemisionSae, vm.addProducto, "J38", 4);
            Assert.True(vm.IsValidForSave());
            Assert.True(remisiones.save(vm.RemisionSae, usuario), remisiones.getLog());
            // The delivery note takes 4 units out of stock (10 → 6) but leaves the client balance
            // at 0.
            Assert.Equal(6, SaeDatos.existencia("J38"));
            Assert.Equal(0, SaeDatos.saldo("J38"));

            FACTR guardada = remisiones.getAll().Single(r => r.CVE_DOC == vm.RemisionSae.Folio);
            // Reopened with null client and seller; only the lines are checked after that.
            var abierta = new VMFacturaRemisionSae(guardada, null, null);
            abierta.addPartidas(remisiones.getPartidasBy(abierta.RemisionSae.Folio).ToList());
            Assert.Equal(4, abierta.RemisionSae.Partidas.Single().Cantidad);
            Assert.True(remisiones.printPdf(abierta.RemisionSae, Path.Combine(Path.GetTempPath(), "remision-j38.pdf")));

            var enlace = new EnlaceDocumentosFacturacionTipoRController(new SqlClienteSaeRepository(null), new SqlAltaFacturaRemisionSaeRepository());
            FacturaController facturas = FacturaController.getInstance();
            var factura = new VMFacturaSae();
            factura.FacturaSae.Folio = facturas.getFolioConsecutivo();
            factura.FacturaSae.NumeroAlmacen = facturas.getNumeroAlmacen();
            // The invoice takes its lines from the client's pending delivery notes.
            factura.addRemisiones(enlace.getDocumentosPorCliente("J38"));
            Assert.True(facturas.save(factura.FacturaSae, usuario), facturas.getLog());
            // Invoicing the note leaves stock at 6, because the note already took those units out.
            // It charges the balance with 4 × 100 plus 16% IVA = 464, and the note drops out of
            // the pending list.
            Assert.Equal(6, SaeDatos.existencia("J38"));
            Assert.Equal(464, SaeDatos.saldo("J38"), 6);
            Assert.Empty(enlace.getDocumentosPorCliente("J38"));

            // The invoice is cancelled first, which returns the note to the pending list with its
            // 4 units. Stock is unchanged until the note itself is cancelled; then stock is back
            // at 10 and the note leaves the list.
            Assert.True(facturas.cancel(factura.FacturaSae, usuario), facturas.getLog());
            Assert.Equal(4, enlace.getDocumentosPorCliente("J38").Single().Partidas.Single().Cantidad);
            Assert.Equal(6, SaeDatos.existencia("J38"));
            Assert.True(remisiones.cancel(abierta.RemisionSae, usuario), remisiones.getLog());
            Assert.Equal(10, SaeDatos.existencia("J38"));
            Assert.Empty(enlace.getDocumentosPorCliente("J38"));
        }

        [Fact]
        public void DevolucionDeUnaFacturaRegresaExistenciaYBajaElSaldo()
        {
            SaeDatos.catalogos("J39");
            FacturaController facturas = FacturaController.getInstance();
            var factura = new VMFacturaSae();
            // The invoice is saved with warehouse 1.
            encabezado(factura.FacturaSae, facturas.getFolioConsecutivo(), 1, "J39");
            producto(factura.FacturaSae, factura.addProducto, "J39", 5);
            Assert.True(facturas.save(factura.FacturaSae, usuario), facturas.getLog());

            var enlace = new EnlaceDocumentosDevolucionFacturacionController(new SqlClienteSaeRepository(null), new SqlAltaFacturaSaeRepository());
            FacturaDevolucionController devoluciones = FacturaDevolucionController.getInstance();
            var vm = new VMFacturaDevolucionSae();
            vm.DevolucionSae.Folio = devoluciones.getFolioConsecutivo();
            vm.DevolucionSae.NumeroAlmacen = devoluciones.getNumeroAlmacen();
            // The return is built from the client's invoices that still have units that can be
            // returned.
            vm.addFacturas(enlace.getDocumentosPorCliente("J39"));
            // Only 2 of the invoiced 5 are returned.
            vm.DevolucionSae.Partidas.Single().Cantidad = 2;
            // The invoice type is set before the save check runs.
            vm.DevolucionSae.TipoFactura = "Factura";
            Assert.True(vm.IsValidForSave());
            Assert.True(devoluciones.save(vm.DevolucionSae, usuario), devoluciones.getLog());

            // Returning 2 of the 5 units brings stock from 5 up to 7. The balance drops from 580
            // (5 × 116) by 232 (2 × 116), which is also the return's amount.
            Assert.Equal(7, SaeDatos.existencia("J39"));
            Assert.Equal(580 - 232, SaeDatos.saldo("J39"), 6);
            // Three units remain returnable, and the return's line points back to the invoice
            // folio through DOC_ANT.
            Assert.Equal(3, enlace.getDocumentosPorCliente("J39").Single().Partidas.Single().Cantidad);
            FACTD guardada = devoluciones.getAll().Single(d => d.CVE_DOC == vm.DevolucionSae.Folio);
            Assert.Equal(232, guardada.IMPORTE, 6);
            Assert.Equal(factura.FacturaSae.Folio, devoluciones.getPartidasBy(guardada.CVE_DOC).Single().DOC_ANT);

            // Cancelling the return restores stock to 5, the balance to 580 and the returnable
            // units to 5.
            Assert.True(devoluciones.cancel(vm.DevolucionSae, usuario), devoluciones.getLog());
            Assert.Equal(5, SaeDatos.existencia("J39"));
            Assert.Equal(580, SaeDatos.saldo("J39"), 6);
            Assert.Equal(5, enlace.getDocumentosPorCliente("J39").Single().Partidas.Single().Cantidad);
        }

        [Fact]
        public void CotizacionGuardadaSeAbreEImprimeSinMoverExistencia()
        {
            SaeDatos.catalogos("J40");
            CotizacionController controller = CotizacionController.getInstance();
            var vm = new VMCotizacionSae();
            encabezado(vm.CotizacionSae, controller.getFolioConsecutivo(), 0, "J40");
            producto(vm.CotizacionSae, vm.addProducto, "J40", 2);
            Assert.True(vm.IsValidForSave());
            Assert.True(controller.save(vm.CotizacionSae, usuario), controller.getLog());
            // Saving a quote leaves stock at 10 and stores it with status "A".
            Assert.Equal(10, SaeDatos.existencia("J40"));

            FACTC guardada = controller.getAll().Single(c => c.CVE_DOC == vm.CotizacionSae.Folio);
            Assert.Equal("A", guardada.ESTATUS);
            var dashboard = DashboardFacturacionController.getInstance();
            var abierta = new VMCotizacionSae(guardada, dashboard.getCliente(guardada.CVE_CLPV), dashboard.getVendedor(guardada.CVE_VEND));
            Assert.True(abierta.IsModeUpdate);
            abierta.addPartidas(controller.getPartidasBy(abierta.CotizacionSae.Folio).ToList());   // UCFormCotizacion_Loaded
            Assert.Equal(("J40", 2.0), (abierta.CotizacionSae.Partidas.Single().Producto, abierta.CotizacionSae.Partidas.Single().Cantidad));
            string path = Path.Combine(Path.GetTempPath(), "cotizacion-j40.pdf");
            Assert.True(controller.printPdf(abierta.CotizacionSae, path));
            // The total of 232 is 2 units at 116 each, matching 100 plus 16% IVA in the first
            // test.
            Assert.Equal(232, abierta.CotizacionSae.Total, 6);
            Assert.Contains("Producto J40", pdf(path));
        }

        [Fact]
        public void ElXmlDeUnaRemisionSeEscribeConSusDatos()
        {
            SaeDatos.catalogos("J41");
            FacturaRemisionController remisiones = FacturaRemisionController.getInstance();
            var vm = new VMFacturaRemisionSae();
            encabezado(vm.RemisionSae, remisiones.getFolioConsecutivo(), 1, "J41");
            producto(vm.RemisionSae, vm.addProducto, "J41", 2);
            Assert.True(remisiones.save(vm.RemisionSae, usuario), remisiones.getLog());

            // As the Facturacion window builds it; the date filter takes the whole last day.
            var controller = new Controller.FacturaController(new SqlRemisionRepository(), new SqlXmlCompraRepository(), new XmlBaseRemision());
            // The namespace is written out because the unqualified FacturaController resolves to
            // the Controller.FaseII type imported above. This is a separate controller that works
            // on Remision objects.
            Remision remision = controller.getFacturas().Single(r => r.Folio == vm.RemisionSae.Folio);
            Assert.Contains(controller.getByFilter(DateTime.Today, DateTime.Today), r => r.Folio == remision.Folio);
            // A range ending yesterday leaves out today's note.
            Assert.DoesNotContain(controller.getByFilter(DateTime.Today.AddDays(-3), DateTime.Today.AddDays(-1)), r => r.Folio == remision.Folio);

            // A new empty folder, so the file count at the end counts only what this test writes.
            string carpeta = Directory.CreateTempSubdirectory().FullName;
            string mensaje = "";
            // buildXml writes "<folio>.xml" into the folder and returns that full path through
            // mensaje.
            Assert.True(controller.buildXml(remision, carpeta, ref mensaje));
            XElement xml = XDocument.Load(Path.Combine(carpeta, remision.Folio + ".xml")).Root;
            Assert.Equal(Path.Combine(carpeta, remision.Folio + ".xml"), mensaje);
            Assert.Equal((remision.Folio, "J41", "Cliente J41", 232.0), ((string)xml.Attribute("Folio"), (string)xml.Attribute("Cliente"),
                         (string)xml.Attribute("Nombre"), (double)xml.Attribute("Total")));
            XElement partida = xml.Element("Partida");
            Assert.Equal(("J41", "Producto J41", 2.0, 100.0), ((string)partida.Attribute("Producto"), (string)partida.Attribute("Descripcion"),
                         (double)partida.Attribute("Cantidad"), (double)partida.Attribute("Precio")));

            // A null delivery note is rejected with false.
            Assert.False(controller.buildXml(null, carpeta, ref mensaje));
            var lista = controller.getByFilter(DateTime.Today, DateTime.Today).ToList();
            // The list overload returns how many files it wrote. Files are named by folio, so
            // today's notes give one file each, and rewriting the note exported above keeps the
            // folder count equal to the list count.
            Assert.Equal(lista.Count, controller.buildXml(lista, carpeta));
            Assert.Equal(lista.Count, Directory.GetFiles(carpeta, "*.xml").Length);
        }

        [Fact]
        public void GuardarQueFallaNoDejaNadaYCuentaPorQue()
        {
            SaeDatos.catalogos("JERR");
            FacturaController controller = FacturaController.getInstance();
            var vm = new VMFacturaSae();
            string folio = controller.getFolioConsecutivo();
            encabezado(vm.FacturaSae, folio, 1, "JERR");
            producto(vm.FacturaSae, vm.addProducto, "JERR", 1);
            // A row with the same folio is inserted in advance, so the save collides partway
            // through.
            SaeDatos.scalar("INSERT INTO FACTF (CVE_DOC, STATUS) VALUES (@p0, 'A')", folio);
            try
            {
                // The failed save must keep nothing. Its log is non-empty, the consecutive folio
                // has not advanced, and stock and balance are unchanged.
                Assert.False(controller.save(vm.FacturaSae, usuario));
                Assert.NotEmpty(controller.getLog());
                Assert.Equal(folio, controller.getFolioConsecutivo());
                Assert.Equal(10, SaeDatos.existencia("JERR"));
                Assert.Equal(0, SaeDatos.saldo("JERR"));
            }
            finally
            {
                // The colliding row is deleted even when an assertion fails.
                SaeDatos.scalar("DELETE FROM FACTF WHERE CVE_DOC = @p0", folio);
            }
        }

        [Fact]
        public void ClienteSuspendidoOQueExcedeSuLimiteNoPuedeFacturar()
        {
            // With 300 passed here, 2 units (232 with IVA) pass the client check, and 3 units
            // (348) fail with "Limite Excedido".
            SaeDatos.catalogos("JLIM", 300);
            var vm = new VMFacturaSae();
            // The folio "X" is never saved; this test only validates.
            encabezado(vm.FacturaSae, "X", 1, "JLIM");
            producto(vm.FacturaSae, vm.addProducto, "JLIM", 2);
            Assert.True(vm.IsValidCliente(out string error), error);

            vm.FacturaSae.Partidas.Single().Cantidad = 3;
            Assert.False(vm.IsValidCliente(out error));
            Assert.StartsWith("Limite Excedido", error);

            // With status "S", even 1 unit, below the amount that passed, fails as "Cliente
            // Suspendido".
            vm.FacturaSae.ClienteSae.STATUS = "S";
            vm.FacturaSae.Partidas.Single().Cantidad = 1;
            Assert.False(vm.IsValidCliente(out error));
            Assert.StartsWith("Cliente Suspendido", error);
        }
    }
}
