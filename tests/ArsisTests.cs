/*
 * Posts a day's sales tickets as one remisión into the invoice, stock and movement tables through
 * ArsisController, then checks totals, stock, movements, folio and history. preparar resets the
 * day's rows, the tax scheme, the counter customer and the products, then loads the tickets. Each
 * test builds a controller, reads the day's records with getRegistros and posts them with
 * generarRemisionV2. A failed posting must leave nothing and the next one must work, and returns
 * are netted against sales before posting.
 */
using Controller;
using Model.Concrete;
using Model.Entities;
using Model.Shared;
using System;
using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>A day's Arsis sales against SAE and their remisión, through ArsisController built as Arsis.xaml.cs builds it.</summary>
    public class ArsisTests
    {
        /// <summary>
        /// Only the user's Name is set.
        /// </summary>
        private static readonly Usuario usuario = new Usuario { Name = "sistemas" };

        private static ArsisController controller()
        {
            // The repositories given sqlConnDB write on its single transaction, which also goes to
            // the controller as the last argument.
            var sqlConnDB = new TransactionSqlConnectionDB();
            return new ArsisController(new SqlHistorialRemisionesRepository(), new SqlPosVsSaeRepository(), new SqlFolioRemisionRepository(sqlConnDB), new SqlTblControlRepository(sqlConnDB), new SqlClienteRepository(sqlConnDB), new SqlInfCliRepository(sqlConnDB), new SqlBitaRepository(sqlConnDB), new SqlRemisionRepository(sqlConnDB), new SqlProductoRemisionRepository(sqlConnDB), new SqlInveRepository(sqlConnDB), new SqlEsquemaRepository(), new SqlKardexRepository(sqlConnDB), new SqlConfiguracionRepository(), new SqlRemoteUpdaterExistenciasInventario(), new SqlRegistroHistorialInveRepository(sqlConnDB), new SqlRegistroHistorialMinveRepository(sqlConnDB), sqlConnDB);
        }

        /// <summary>SAE products (key, stock, average cost) under scheme 9025 (IVA 16%), the counter customer, the
        /// remisión folio, and the day's tickets: (ticket, hour, product, units, price charged).</summary>
        private static void preparar(DateTime dia, (string Clave, float Exist)[] productos, params (int Ticket, int Hora, string Clave, float Unit, float Precio)[] lineas)
        {
            // Every run deletes what earlier runs left for the day, the scheme and the counter
            // customer, so reruns start clean.
            Db.exec("DELETE FROM historialremisiones WHERE Fecha = @p0", dia);
            Db.exec("DELETE FROM FACTR WHERE FECHA_DOC = @p0", dia);
            Db.exec("DELETE FROM IMPU WHERE CVE_ESQIMPU = 9025");
            Db.exec("INSERT INTO IMPU (CVE_ESQIMPU, DESCRIPESQ, IMPUESTO4, IMPUESTO1) VALUES (9025, 'IVA 16', 16, 0)");
            Db.exec("DELETE FROM CLIE WHERE CLAVE = @p0", ArsisController.CLIENTE_MOSTRADOR);
            Db.exec("INSERT INTO CLIE VALUES (@p0, 'PUBLICO EN GENERAL', 'XAXX010101000')", ArsisController.CLIENTE_MOSTRADOR);
            // The remisión folio row is added with a zero counter only when none exists, so
            // earlier folios are kept.
            Db.exec("INSERT INTO FOLIOSF SELECT 'R', '', 0 WHERE NOT EXISTS (SELECT 1 FROM FOLIOSF WHERE TIP_DOC = 'R')");
            foreach (var p in productos)
            {
                Db.exec("DELETE FROM INVE WHERE CVE_ART = @p0", p.Clave);
                Db.exec("DELETE FROM MINVE WHERE CVE_ART = @p0", p.Clave);
                // Each product is inserted with the given stock, scheme 9025 and a cost of 5, and
                // then gets the next free ProductID.
                Db.exec("INSERT INTO INVE (CVE_ART, DESCR, LIN_PROD, CVE_ESQIMPU, EXIST, ULT_COSTO, COSTO_PROM) VALUES (@p0, @p0, 'L25', 9025, @p1, 5, 5)", p.Clave, p.Exist);
                Db.exec("DELETE FROM PRODUCTS WHERE BarCode = @p0", p.Clave);
                Db.exec("INSERT INTO PRODUCTS VALUES ((SELECT COALESCE(MAX(ProductID), 0) + 1 FROM PRODUCTS), @p0, @p0)", p.Clave);
            }
            // Offsets ticket numbers by the day: on the 73rd day of a year, ticket 1 becomes ID
            // 7301.
            int ticketBase = dia.DayOfYear * 100;
            // Items go before tickets because each item points to its ticket through IDT.
            Db.exec("DELETE FROM TICKETITEMS WHERE IDT IN (SELECT ID FROM TICKETS WHERE TicketDate >= @p0 AND TicketDate < @p1)", dia, dia.AddDays(1));
            Db.exec("DELETE FROM TICKETS WHERE TicketDate >= @p0 AND TicketDate < @p1", dia, dia.AddDays(1));
            foreach (var l in lineas)
            {
                // NOT EXISTS makes several lines of one ticket share a single TICKETS row, dated
                // the day plus the hour given.
                Db.exec("INSERT INTO TICKETS SELECT @p0, @p1, @p2, @p2 WHERE NOT EXISTS (SELECT 1 FROM TICKETS WHERE ID = @p0)", ticketBase + l.Ticket, l.Ticket, dia.AddHours(l.Hora));
                // The product is found by barcode in PRODUCTS; the item gets the next free ID.
                Db.exec("INSERT INTO TICKETITEMS SELECT (SELECT COALESCE(MAX(ID), 0) + 1 FROM TICKETITEMS), @p0, ProductID, @p1, @p1, 2, @p2 FROM PRODUCTS WHERE BarCode = @p3",
                        ticketBase + l.Ticket, l.Precio, l.Unit, l.Clave);
            }
        }

        /// <summary>
        /// Series, or empty when null, followed by ULT_DOC: the key of the remisión last used.
        /// </summary>
        private static object folio() => Db.scalar("SELECT COALESCE(SERIE, '') || ULT_DOC FROM FOLIOSF WHERE TIP_DOC = 'R'");

        [Fact]
        public void ADaysTicketsPostOneRemisionWithItsLinesStockAndFolio()
        {
            var dia = new DateTime(2031, 3, 14);
            // Stocks are 10 and 4; T25-A sells 3 + 2 and T25-B 1; prices include 16% IVA: 11.6 =
            // 10 × 1.16 and 23.2 = 20 × 1.16.
            preparar(dia, new[] { ("T25-A", 10f), ("T25-B", 4f) }, (1, 10, "T25-A", 3, 11.6f), (1, 10, "T25-B", 1, 23.2f), (2, 12, "T25-A", 2, 11.6f));
            var arsis = controller();
            string normalizacion = null, errors = "";

            var registros = arsis.getRegistros(dia, ref normalizacion).ToList();
            Assert.False(arsis.remisionGenerada(dia));
            // On failure, errors is the assert's message.
            Assert.True(arsis.generarRemisionV2(registros, usuario, dia, ref errors), errors);

            // Diferencia is the stock minus the product's units for the day: 10 − 5 = 5 on both
            // T25-A lines, 4 − 1 = 3 for T25-B.
            Assert.Equal(new[] { 5f, 3f, 5f }, registros.Select(r => r.Diferencia));
            string cveDoc = (string)folio();
            // IMPORTE is the total charged, 5 × 11.6 + 23.2 = 81.2; the last argument is the
            // decimal places compared.
            Assert.Equal(81.2, (double)Db.scalar("SELECT IMPORTE FROM FACTR WHERE CVE_DOC = @p0 AND FECHA_DOC = @p1 AND CVE_CLPV = 'MOSTRADOR'", cveDoc, dia), 3);
            // Lines are without tax: 5 × 10 + 20 = 70.
            Assert.Equal(70.0, (double)Db.scalar("SELECT SUM(TOT_PARTIDA) FROM PAR_FACTR WHERE CVE_DOC = @p0", cveDoc), 3);
            // The two T25-A lines are merged into one line of 5.
            Assert.Equal(5.0, (double)Db.scalar("SELECT CANT FROM PAR_FACTR WHERE CVE_DOC = @p0 AND CVE_ART = 'T25-A'", cveDoc));
            Assert.Equal(5.0, (double)Db.scalar("SELECT EXIST FROM INVE WHERE CVE_ART = 'T25-A'"));
            // An outgoing movement (SIGNO −1) records the stock left, 4 − 1 = 3.
            Assert.Equal(3.0, (double)Db.scalar("SELECT EXISTENCIA FROM MINVE WHERE REFER = @p0 AND CVE_ART = 'T25-B' AND SIGNO = -1", cveDoc));
            // One history row per product, two in all.
            Assert.Equal(2L, Db.scalar("SELECT COUNT(*) FROM registrohistorialminve WHERE Referencia = @p0", cveDoc));
            Assert.True(arsis.remisionGenerada(dia));
            // The Facturacion window lists it with its subtotal and taxes.
            Remision listada = new FacturaController(new SqlRemisionRepository(), new SqlXmlCompraRepository(), new XmlBaseRemision())
                .getByFilter(dia, dia).Single(r => r.Folio == cveDoc);
            // 70 + 70 × 0.16 = 81.2; rounded because the sums are floats.
            Assert.Equal((70.0, 11.2, 81.2), (Math.Round(listada.Subtotal, 3), Math.Round(listada.Impuestos, 3), Math.Round(listada.Total, 3)));
        }

        [Fact]
        public void AFailedPostingKeepsNothingAndTheNextOneWorks()
        {
            var dia = new DateTime(2031, 3, 15);
            preparar(dia, new[] { ("T25-C", 10f), ("T25-D", 10f) }, (1, 9, "T25-C", 1, 11.6f), (1, 9, "T25-D", 1, 11.6f));
            var arsis = controller();
            string normalizacion = null, errors = "";
            var registros = arsis.getRegistros(dia, ref normalizacion).ToList();
            // Read before the failures to prove they leave the folio untouched.
            object antes = folio();

            Db.exec("DELETE FROM CLIE WHERE CLAVE = 'MOSTRADOR'");
            // Without the counter customer the posting fails and its error names the missing
            // customer.
            Assert.False(arsis.generarRemisionV2(registros, usuario, dia, ref errors));
            Assert.Contains("MOSTRADOR", errors);
            Db.exec("INSERT INTO CLIE VALUES ('MOSTRADOR', 'PUBLICO EN GENERAL', 'XAXX010101000')");
            Db.exec("UPDATE INVE SET CVE_ART = 'T25-X' WHERE CVE_ART = 'T25-D'");    // the second line fails, after the first was written
            Assert.False(arsis.generarRemisionV2(registros, usuario, dia, ref errors));

            Assert.Contains("T25-D", errors);
            // Folio, stock, movements and invoice are all as before, and the day still counts as
            // not posted.
            Assert.Equal(antes, folio());
            Assert.Equal(10.0, (double)Db.scalar("SELECT EXIST FROM INVE WHERE CVE_ART = 'T25-C'"));
            Assert.Equal(0L, Db.scalar("SELECT COUNT(*) FROM MINVE WHERE CVE_ART = 'T25-C'"));
            Assert.Equal(0L, Db.scalar("SELECT COUNT(*) FROM FACTR WHERE FECHA_DOC = @p0", dia));
            Assert.False(arsis.remisionGenerada(dia));
            Db.exec("UPDATE INVE SET CVE_ART = 'T25-D' WHERE CVE_ART = 'T25-X'");
            // The same controller, transaction and records then post; T25-C drops to 10 − 1 = 9.
            Assert.True(arsis.generarRemisionV2(registros, usuario, dia, ref errors), errors);
            Assert.Equal(9.0, (double)Db.scalar("SELECT EXIST FROM INVE WHERE CVE_ART = 'T25-C'"));
        }

        [Fact]
        public void ReturnsAreNettedAgainstTheDaysSalesAndThePreviewSplitsTheIva()
        {
            var dia = new DateTime(2031, 3, 16);
            // T25-E has a stock of 1, sells 3 and gets 1 back; T25-F has no stock and gets 2 back
            // with no sale.
            preparar(dia, new[] { ("T25-E", 1f), ("T25-F", 0f) },
                     (1, 9, "T25-E", 3, 11.6f), (2, 11, "T25-E", -1, 11.6f), (3, 12, "T25-F", -2, 5.8f));
            var arsis = controller();
            string normalizacion = null;

            var registros = arsis.getRegistros(dia, ref normalizacion).ToList();
            var vistaPrevia = arsis.getProductosVistaPrevia(registros);

            // T25-E nets 3 − 1 = 2 units, Diferencia 1 − 2 = −1; T25-F keeps −2, Diferencia 0 −
            // (−2) = 2.
            Assert.Equal(new[] { ("T25-E", 2f, -1f), ("T25-F", -2f, 2f) }, registros.Select(r => (r.BarCode, r.Unit, r.Diferencia)));
            Assert.Contains("T25-E T25-E: 1 unidad(es) devuelta(s) en el ticket 2 descontada(s) del ticket 1.", normalizacion);
            Assert.Contains("T25-F T25-F: 2 unidad(es) devuelta(s) en el ticket 3 sin venta", normalizacion);
            ProductoRemision e = vistaPrevia[0];
            // The preview takes the IVA out of the price: 11.6 / 1.16 = 10, 2 units make 20, tax
            // 20 × 0.16 = 3.2.
            Assert.Equal(new[] { 2, 10, 20, 3.2 }, new double[] { e.CANT, e.PREC, e.TOT_PARTIDA, e.TOTIMP4 }.Select(v => Math.Round(v, 3)));
            // A scheme that preparar did not insert must make the preview throw, with the scheme
            // named in the message.
            Db.exec("UPDATE INVE SET CVE_ESQIMPU = 9099 WHERE CVE_ART = 'T25-F'");
            registros = arsis.getRegistros(dia, ref normalizacion).ToList();
            Assert.Contains("9099", Assert.ThrowsAny<Exception>(() => arsis.getProductosVistaPrevia(registros)).Message);
        }
    }
}
