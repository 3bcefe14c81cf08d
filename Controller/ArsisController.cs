/*
 * Reads a day's point-of-sale lines, nets their returns and compares the units sold with stock
 * (getRegistros), then turns the same lines into remisión lines with getProductosVistaPrevia, both
 * for the preview and again inside generarRemisionV2, which posts them. The list the caller passes
 * around is the one normalizar changed in place: units reduced and zero lines removed. The
 * posting's writes share one connection whose transaction is committed or rolled back here, after
 * which the connection is reopened; the history row and the remote stock update follow only a
 * commit. Whether a day was posted already is a separate call, remisionGenerada.
 */
using Model.Concrete;
using Model.Entities;
using Model.Shared;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Controller
{
    /// <summary>
    /// A day's Arsis point-of-sale sales against SAE: loads them (netting the returns), previews and exports them,
    /// and posts them to SAE as one remisión to the counter customer, with its lines, the stock taken out of INVE,
    /// the MINVE movements, the folio and the log, in the one transaction of the shared connection.
    /// </summary>
    public class ArsisController
    {
        /// <summary>
        /// Key of the SAE customer every remisión is issued to; generarRemisionV2 fails when SAE
        /// has no customer with it.
        /// </summary>
        public const string CLIENTE_MOSTRADOR = "MOSTRADOR";
        /// <summary>
        /// Written as CVE_CPTO on every MINVE movement that sacarExistencia makes.
        /// </summary>
        public const int CONCEPTO_REMISION = 51;

        /// <summary>
        /// Built once and shared by all instances: the CSV columns in this order, each read from a
        /// PosVsSae line by its selector.
        /// </summary>
        private static readonly Reporte<PosVsSae> reporte = new Reporte<PosVsSae>(
            ("Ticket", r => r.TicketID), ("Fecha", r => r.TicketDate), ("Código", r => r.BarCode), ("Producto", r => r.ProductName),
            ("Unidades", r => r.Unit), ("Precio", r => r.Price), ("Precio con descuento", r => r.DiscountPrice), ("Existencia", r => r.Exist),
            ("Diferencia", r => r.Diferencia), ("Costo promedio", r => r.costo_prom));

        private readonly SqlHistorialRemisionesRepository historialRemisionesRepository;
        private readonly SqlPosVsSaeRepository posVsSaeRepository;
        private readonly SqlFolioRemisionRepository folioRemisionRepository;
        private readonly SqlTblControlRepository tblControlRepository;
        private readonly SqlClienteRepository clienteRepository;
        private readonly SqlInfCliRepository infCliRepository;
        private readonly SqlBitaRepository bitaRepository;
        private readonly SqlRemisionRepository remisionRepository;
        private readonly SqlProductoRemisionRepository productoRemisionRepository;
        private readonly SqlInveRepository inveRepository;
        private readonly SqlEsquemaRepository esquemaRepository;
        private readonly SqlKardexRepository kardexRepository;
        private readonly SqlConfiguracionRepository configuracionRepository;
        private readonly SqlRemoteUpdaterExistenciasInventario remoteUpdater;
        private readonly SqlRegistroHistorialInveRepository registroHistorialInveRepository;
        private readonly SqlRegistroHistorialMinveRepository registroHistorialMinveRepository;
        /// <summary>
        /// Committed, rolled back, closed and reopened by generarRemisionV2, so the posting's
        /// writes are kept or dropped together with it.
        /// </summary>
        private readonly TransactionSqlConnectionDB connection;

        public ArsisController(SqlHistorialRemisionesRepository historialRemisionesRepository, SqlPosVsSaeRepository posVsSaeRepository,
                               SqlFolioRemisionRepository folioRemisionRepository, SqlTblControlRepository tblControlRepository,
                               SqlClienteRepository clienteRepository, SqlInfCliRepository infCliRepository, SqlBitaRepository bitaRepository,
                               SqlRemisionRepository remisionRepository, SqlProductoRemisionRepository productoRemisionRepository,
                               SqlInveRepository inveRepository, SqlEsquemaRepository esquemaRepository, SqlKardexRepository kardexRepository,
                               SqlConfiguracionRepository configuracionRepository, SqlRemoteUpdaterExistenciasInventario remoteUpdater,
                               SqlRegistroHistorialInveRepository registroHistorialInveRepository,
                               SqlRegistroHistorialMinveRepository registroHistorialMinveRepository, TransactionSqlConnectionDB connection)
        {
            this.historialRemisionesRepository = historialRemisionesRepository;
            this.posVsSaeRepository = posVsSaeRepository;
            this.folioRemisionRepository = folioRemisionRepository;
            this.tblControlRepository = tblControlRepository;
            this.clienteRepository = clienteRepository;
            this.infCliRepository = infCliRepository;
            this.bitaRepository = bitaRepository;
            this.remisionRepository = remisionRepository;
            this.productoRemisionRepository = productoRemisionRepository;
            this.inveRepository = inveRepository;
            this.esquemaRepository = esquemaRepository;
            this.kardexRepository = kardexRepository;
            this.configuracionRepository = configuracionRepository;
            this.remoteUpdater = remoteUpdater;
            this.registroHistorialInveRepository = registroHistorialInveRepository;
            this.registroHistorialMinveRepository = registroHistorialMinveRepository;
            this.connection = connection;
        }

        /// <summary>
        /// The ticket lines of <paramref name="day"/>, returns netted (<paramref name="resultNormalizacion"/> tells
        /// how), each with Diferencia = its product's stock less all the units of the product sold that day.
        /// </summary>
        public IEnumerable<PosVsSae> getRegistros(DateTime day, ref string resultNormalizacion)
        {
            // Materialized so normalizar can change units and remove lines in this same list,
            // which is also the one returned.
            List<PosVsSae> registros = posVsSaeRepository.getRegistros(day).ToList();
            resultNormalizacion = normalizar(registros);
            // Grouped after netting, so the sums use net units. Example: a product with Exist 10
            // on two lines of 3 and 2 units gives unidades 5 and Diferencia 5 on both lines.
            foreach (var producto in registros.GroupBy(r => r.BarCode))
            {
                float unidades = producto.Sum(r => r.Unit);
                foreach (PosVsSae registro in producto)
                    registro.Diferencia = registro.Exist - unidades;
            }
            return registros;
        }

        /// <summary>
        /// Nets each return (a line of negative units) against the same product's sales of the day, in ticket order,
        /// and drops the lines left at zero units; a return with no sale left to net stays negative.
        /// </summary>
        private static string normalizar(List<PosVsSae> registros)
        {
            var resultado = new StringBuilder();
            // The returns are copied into their own list first; the inner query walks the same
            // list lazily, and a return's units only move toward zero, so a return never turns
            // into a sale. Example: sales of 2 (ticket A) and 3 (ticket B) and a return of 4
            // (ticket C): A gives 2, leaving C at -2; B gives 2, leaving B at 1 and C at 0, which
            // ends the inner loop.
            foreach (PosVsSae devolucion in registros.Where(r => r.Unit < 0).ToList())
            {
                foreach (PosVsSae venta in registros.Where(r => r.BarCode == devolucion.BarCode && r.Unit > 0))
                {
                    // The smaller of the sale's units and the return's remaining units, so neither
                    // line crosses zero.
                    float unidades = Math.Min(venta.Unit, -devolucion.Unit);
                    venta.Unit -= unidades;
                    devolucion.Unit += unidades;
                    resultado.AppendLine($"{devolucion.BarCode} {devolucion.ProductName}: {unidades} unidad(es) devuelta(s) en el ticket {devolucion.TicketID} descontada(s) del ticket {venta.TicketID}.");
                    // Stops at the first sale that settles the return, leaving later sales
                    // untouched.
                    if (devolucion.Unit == 0)
                        break;
                }
                if (devolucion.Unit < 0)
                    resultado.AppendLine($"{devolucion.BarCode} {devolucion.ProductName}: {-devolucion.Unit} unidad(es) devuelta(s) en el ticket {devolucion.TicketID} sin venta de qué descontarla(s).");
            }
            // Removed only after both loops, since the inner query enumerates this list and
            // removing during it would change the list mid-enumeration; in the example A and C go
            // and B stays with 1 unit.
            registros.RemoveAll(r => r.Unit == 0);
            // The text for a day with no returns; the caller receives it through
            // resultNormalizacion.
            return resultado.Length > 0 ? resultado.ToString() : "No hubo registros negativos que normalizar.";
        }

        public bool imprimir(List<PosVsSae> registros, string path)
        {
            return reporte.csv("Ventas Arsis contra SAE", registros, path);
        }

        public bool remisionGenerada(DateTime day)
        {
            // True when the history table has a row for the day; generarRemisionV2 adds that row
            // after a commit.
            return historialRemisionesRepository.exist(day);
        }

        /// <summary>
        /// The remisión's lines, one per product: its units, and the price and amount the tickets charged, split
        /// into the amount before tax and the IVA of the product's tax scheme.
        /// </summary>
        public List<ProductoRemision> getProductosVistaPrevia(List<PosVsSae> registros)
        {
            // Scheme keys are trimmed to match the ticket's numeric scheme turned into text; two
            // schemes whose trimmed keys are equal would make ToDictionary throw.
            Dictionary<string, Esquema> esquemas = esquemaRepository.getAll().ToDictionary(e => e.Clave.Trim());
            int partida = 0;
            return registros.GroupBy(r => r.BarCode).Select(producto =>
            {
                PosVsSae registro = producto.First();
                // A missing scheme throws, which inside generarRemisionV2 happens before anything
                // is written.
                if (!esquemas.TryGetValue(registro.cveesqimp.ToString(), out Esquema esquema))
                    throw new Exception($"El esquema de impuestos {registro.cveesqimp} del producto {registro.BarCode} no existe en SAE.");
                // Example: two lines of 1 unit at a discount price of 116 with IVA 16 give
                // cantidad 2, total 232, subtotal 232 / 1.16 = 200, PREC 100 and TOTIMP4 32.
                float cantidad = producto.Sum(r => r.Unit), total = producto.Sum(r => r.DiscountPrice * r.Unit), subtotal = total / (1 + esquema.Iva / 100);
                // Description and cost come from the product's first line; a product whose units
                // sum to zero gets price 0 rather than a division by zero.
                return new ProductoRemision
                {
                    NUM_PAR = ++partida, CVE_ART = registro.BarCode, DESCR = registro.ProductName, CANT = cantidad,
                    PREC = cantidad == 0 ? 0 : subtotal / cantidad, COST = registro.costo_prom, IMPU4 = esquema.Iva,
                    TOT_PARTIDA = subtotal, TOTIMP4 = total - subtotal
                };
            }).ToList();
        }

        /// <summary>
        /// Posts the remisión of <paramref name="day"/>. On failure nothing is kept, and <paramref name="errors"/>
        /// says why. Once posted, the day is recorded as done and, with multi-warehouse on, the new stock is sent to
        /// the linked server.
        /// </summary>
        public bool generarRemisionV2(List<PosVsSae> registros, Usuario usuario, DateTime day, ref string errors)
        {
            // Assigned only in the try; the lines after the finally run only when the try reached
            // the commit, because the catch returns.
            string cveDoc;
            // Collects each product's INVE row with its new stock, for the linked server once
            // committed.
            var existencias = new List<Inve>();
            ConfiguracionMultialmacen multialmacen;
            try
            {
                // Read first because its default warehouse goes on the header and on every line.
                multialmacen = configuracionRepository.get().ConfiguracionMultialmacen;
                // Rebuilt from the lines rather than taken from the preview; a missing tax scheme
                // stops the posting here, before any write.
                List<ProductoRemision> partidas = getProductosVistaPrevia(registros);
                ClienteSae cliente = clienteRepository.getBy(CLIENTE_MOSTRADOR)
                                     ?? throw new Exception($"El cliente {CLIENTE_MOSTRADOR} no existe en SAE.");
                // A null folio throws into the catch, where the transaction is rolled back.
                cveDoc = folioRemisionRepository.next() ?? throw new Exception("SAE no tiene folio de remisiones.");
                // The same INFCLI number keys the counter-customer data row and is set on the
                // header as DAT_MOSTR, which links the two.
                int cveInfo = tblControlRepository.next(SqlTblControlRepository.INFCLI);
                infCliRepository.insert(new InfCli { CVE_INFO = cveInfo, CVE_CLIE = cliente.CLAVE, NOMBRE = cliente.NOMBRE, RFC = cliente.RFC });
                // Header totals are the lines' sums: CAN_TOT the amount before tax, IMP_TOT4 the
                // IVA, and IMPORTE both together.
                remisionRepository.insert(new FACTR
                {
                    CVE_DOC = cveDoc, CVE_CLPV = cliente.CLAVE, STATUS = "A", FECHA_DOC = day.Date, CAN_TOT = partidas.Sum(p => p.TOT_PARTIDA),
                    IMP_TOT4 = partidas.Sum(p => p.TOTIMP4), IMPORTE = partidas.Sum(p => p.TOT_PARTIDA + p.TOTIMP4), DAT_MOSTR = cveInfo,
                    NUM_ALMA = multialmacen.AlmacenDefault
                });
                foreach (ProductoRemision partida in partidas)
                {
                    // The line gets the folio and warehouse here because getProductosVistaPrevia
                    // leaves them unset; sacarExistencia reads both from it.
                    partida.CVE_DOC = cveDoc;
                    partida.NUM_ALM = multialmacen.AlmacenDefault;
                    productoRemisionRepository.insert(partida);
                    // Each line's stock is taken out right after the line is written, inside the
                    // same transaction.
                    sacarExistencia(partida, cliente, usuario, day, existencias);
                }
                bitaRepository.insert(new Bita
                {
                    CVE_BITA = tblControlRepository.next(SqlTblControlRepository.BITA), CVE_CLIE = cliente.CLAVE, USUARIO = usuario?.Name,
                    ACTIVIDAD = "Remisión de ventas Arsis", FECHAHORA = DateTime.Now,
                    OBSERVACIONES = $"Remisión {cveDoc} de las ventas del {day:dd/MM/yyyy}"
                });
                // Nothing is kept until here; an exception anywhere before it lands in the catch
                // and rolls everything back.
                connection.commit();
            }
            catch (Exception ex)
            {
                connection.rollback();
                // Only the exception's message reaches the caller.
                errors = ex.Message;
                return false;
            }
            finally
            {
                // Runs whether the posting was committed or rolled back, so the controller keeps
                // an open connection for the calls that follow.
                connection.close();
                connection.open();
            }
            // Written after the commit and the reopen, so this row is outside the remisión's
            // transaction.
            historialRemisionesRepository.insert(day, cveDoc, usuario?.Name);
            // The stock goes to the linked server only when multi-warehouse is set to 1, and only
            // for the products of this remisión.
            if (multialmacen.MultialmacenActivado == 1)
                remoteUpdater.actualizarExistencias(multialmacen.AlmacenDefault, existencias);
            return true;
        }

        /// <summary>Takes a line's units out of the product's stock, with its MINVE movement and the ERP's records of both.</summary>
        private void sacarExistencia(ProductoRemision partida, ClienteSae cliente, Usuario usuario, DateTime day, List<Inve> existencias)
        {
            // Read fresh for each line; the lines are one per product, so the stock subtracted
            // from is the stored one.
            Inve inve = inveRepository.getBy(partida.CVE_ART) ?? throw new Exception($"El producto {partida.CVE_ART} no existe en SAE.");
            // Example: EXIST 10 and CANT 3 give 7.
            float existencia = inve.EXIST - partida.CANT;
            inveRepository.updateExistencia(inve.CVE_ART, existencia);
            registroHistorialInveRepository.insert(new RegistroHistorialInve
            {
                CVE_ART = inve.CVE_ART, ExistenciaAnterior = inve.EXIST, ExistenciaNueva = existencia, Referencia = partida.CVE_DOC,
                Usuario = usuario?.Name, Fecha = DateTime.Now
            });
            // One MINVE number for the movement and its history row, which ties the two.
            int numMov = tblControlRepository.next(SqlTblControlRepository.MINVE);
            // SIGNO -1 marks the units as leaving stock; EXISTENCIA is the stock after this
            // movement, and COSTO is the average cost stored in INVE, not the ticket's.
            kardexRepository.insert(new Kardex
            {
                NUM_MOV = numMov, CVE_ART = inve.CVE_ART, ALMACEN = partida.NUM_ALM, CVE_CPTO = CONCEPTO_REMISION, FECHA_DOCU = day.Date,
                TIPO_DOC = "R", REFER = partida.CVE_DOC, CLAVE_CLPV = cliente.CLAVE, CANT = partida.CANT, COSTO = inve.COSTO_PROM,
                PRECIO = partida.PREC, SIGNO = -1, EXISTENCIA = existencia
            });
            registroHistorialMinveRepository.insert(new RegistroHistorialMinve
            {
                NUM_MOV = numMov, CVE_ART = inve.CVE_ART, CANT = partida.CANT, Referencia = partida.CVE_DOC, Usuario = usuario?.Name, Fecha = DateTime.Now
            });
            // The in-memory row is updated before it is collected, so the linked server receives
            // the new stock.
            inve.EXIST = existencia;
            existencias.Add(inve);
        }
    }
}
