/*
 * Handles transfer documents between warehouses. An outgoing transfer is saved with sign -1 and an
 * incoming one with sign 1. Both go through guardar inside enTransaccion, which takes the next
 * folio from the module configuration, stores the document and records one SAE movement per line.
 * The UUID links an outgoing document to its incoming one: receipts are checked against it,
 * cancelled outgoing transfers are put back, and getConciliaciones pairs local and remote
 * documents by it. Reports list every line of the transfers for a warehouse over a span of days.
 */
using Model.Concrete;
using Model.ConcreteSae7;
using Model.Entities;
using Model.Shared;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Controller.FaseII
{
    /// <summary>
    /// The transfers between warehouses. Saving an outgoing transfer takes the next folio and moves its lines out
    /// of the origin warehouse in SAE (movement 58); saving the incoming one moves them into the destination
    /// (movement 7); cancelling an outgoing one puts them back under a cancellation folio.
    /// </summary>
    public class TraspasosController : ControllerBase
    {
        public const string FOLIO = "TR-";
        public const string FOLIO_CANCELACION = "TC-";
        private static readonly string[] ENCABEZADOS_REPORTE = { "Folio", "Fecha", "Tipo", "Estatus", "Origen", "Destino", "Producto", "Descripción", "Cantidad", "Costo" };

        private static TraspasosController instance;
        private readonly SqlTraspasoRepository repository = new SqlTraspasoRepository();
        private readonly SqlConfiguracionModuloTraspasosRepository configuracion = new SqlConfiguracionModuloTraspasosRepository();

        public static TraspasosController getInstance()
        {
            return instance ?? (instance = new TraspasosController());
        }

        public IEnumerable<AltaTraspasoSae> getAll()
        {
            return repository.getAll();
        }

        public ObservableCollection<AltaTraspasoSae_Partida> getPartidas(int id)
        {
            return repository.getPartidas(id);
        }

        /// <summary>
        /// The transfers, here or at the other branches, whose outgoing and incoming documents both exist, each
        /// pair together (the outgoing first), with their lines.
        /// </summary>
        public IEnumerable<AltaTraspasoSae> getConciliaciones()
        {
            SqlTraspasoRepository remoto = SqlTraspasoRepository.remoto();
            // Each transfer is tagged with the repository it came from, so its lines are later
            // read from the same database. Groups by UUID are kept only if they hold both a
            // "Salida" and an "Entrada". Descending order puts "Salida" before "Entrada", because
            // "S" sorts after "E".
            var pares = repository.getAll().Select(t => (t, origen: repository)).Concat(remoto.getAll().Select(t => (t, origen: remoto)))
                                  .GroupBy(x => x.t.UUID)
                                  .Where(g => g.Any(x => x.t.TipoDocumento == "Salida") && g.Any(x => x.t.TipoDocumento == "Entrada"))
                                  .SelectMany(g => g.OrderByDescending(x => x.t.TipoDocumento)).ToList();
            foreach (var (t, origen) in pares)
                t.Partidas = origen.getPartidas(t.Id);
            return pares.Select(x => x.t).ToList();
        }

        public bool saveSalida(AltaTraspasoSae traspaso)
        {
            return enTransaccion(c => guardar(traspaso, -1, c));
        }

        public bool saveEntrada(AltaTraspasoSae traspaso)
        {
            // The duplicate-receipt check runs before the transaction, against the field
            // repository.
            if (repository.existEntrada(traspaso.UUID))
            {
                fallar("El traspaso " + traspaso.FolioDocumento + " ya fue recibido.");
                return false;
            }
            return enTransaccion(c => guardar(traspaso, 1, c));
        }

        /// <summary>Stores the transfer under the next folio and moves its lines in (signo 1) or out (-1) in SAE.</summary>
        internal static void guardar(AltaTraspasoSae traspaso, int signo, ISqlConnectionDB connection)
        {
            // Throwing here, inside the caller's transaction, ends the whole save, including the
            // other transfers of a batch.
            if (traspaso.Partidas.Count == 0)
                throw new Exception("El traspaso no tiene partidas.");
            var configuracion = new SqlConfiguracionModuloTraspasosRepository(connection);
            ConfiguracionModuloTraspasos folios = configuracion.getFirst();
            // The counter is raised and stored before the document is saved, so the folio is taken
            // even if a later step fails. If the stored value is 41, it becomes 42 and the folio
            // is "TR-42".
            folios.ConsecutivoFolio++;
            configuracion.saveOrUpdate(folios);
            traspaso.FolioDocumento = FOLIO + folios.ConsecutivoFolio;
            traspaso.Fecha = DateTime.Now;
            traspaso.Estatus = "E";
            // An existing UUID is kept, so an incoming transfer saved from an outgoing one keeps
            // that UUID. A new GUID is made only when it is null.
            traspaso.UUID = traspaso.UUID ?? Guid.NewGuid().ToString();
            new SqlTraspasoRepository(connection).save(traspaso);
            var sae = new SqlMovimientoInventarioRepository(connection);
            // Each line moves its quantity and unit cost under the new folio, with signo setting
            // the direction. The warehouse comes from the line's NumeroAlmacen.
            foreach (AltaTraspasoSae_Partida p in traspaso.Partidas)
                sae.mover(p.Producto, p.NumeroAlmacen, traspaso.Numero, traspaso.FolioDocumento, p.Cantidad, p.CostoPorUnidad, signo);
        }

        public bool cancelSalida(AltaTraspasoSae traspaso)
        {
            // Only an outgoing transfer whose status is not "C" can be cancelled.
            if (traspaso.TipoDocumento != "Salida" || traspaso.Estatus == "C")
            {
                fallar("Sólo se cancela una salida vigente.");
                return false;
            }
            return enTransaccion(c =>
            {
                var configuracion = new SqlConfiguracionModuloTraspasosRepository(c);
                ConfiguracionModuloTraspasos folios = configuracion.getFirst();
                // The cancellation has its own counter, separate from ConsecutivoFolio. A stored
                // value of 7 gives "TC-8".
                folios.ConsecutivoFolioCancelacion++;
                configuracion.saveOrUpdate(folios);
                var traspasos = new SqlTraspasoRepository(c);
                var sae = new SqlMovimientoInventarioRepository(c);
                // The lines are read again from the database by Id instead of taken from the
                // in-memory object, and each is moved back with sign 1.
                foreach (AltaTraspasoSae_Partida p in traspasos.getPartidas(traspaso.Id))
                    sae.mover(p.Producto, p.NumeroAlmacen, traspaso.Numero, FOLIO_CANCELACION + folios.ConsecutivoFolioCancelacion, p.Cantidad, p.CostoPorUnidad, 1);
                traspasos.updateEstatus(traspaso.Id, "C");
                // The in-memory status is changed only after the database update inside the same
                // lambda.
                traspaso.Estatus = "C";
            });
        }

        public bool printPdf(AltaTraspasoSae traspaso, string path)
        {
            return intentar(() => imprimir(traspaso, path));
        }

        internal static void imprimir(AltaTraspasoSae t, string path)
        {
            Reporte.pdf(path, t.Descripcion + " " + t.FolioDocumento,
                        new[] { "Fecha: " + t.Fecha.ToString("dd/MM/yyyy HH:mm"), "Sucursal: " + t.Sucursal, "Estatus: " + t.Estatus,
                                "Almacén origen: " + t.NumeroAlmacen + "    Almacén destino: " + t.NumeroAlmacenDestino, "Observaciones: " + t.Observaciones },
                        new[] { "Cantidad", "Producto", "Descripción", "Unidad", "Costo" },
                        t.Partidas.Select(p => new object[] { p.Cantidad, p.Producto, p.Descripcion, p.UnidadMedida, p.CostoPorUnidad }));
        }

        /// <summary>The lines of the transfers dated between the two days that leave or reach the warehouse.</summary>
        private IEnumerable<object[]> filasReporte(DateTime from, DateTime to, ALMACENES almacen)
        {
            // Only the date parts are compared, so both end days count whole. A transfer qualifies
            // if the warehouse is its origin or its destination. Each line becomes one row, in the
            // same order as ENCABEZADOS_REPORTE.
            return repository.getAll()
                             .Where(t => t.Fecha.Date >= from.Date && t.Fecha.Date <= to.Date && (t.NumeroAlmacen == almacen.CVE_ALM || t.NumeroAlmacenDestino == almacen.CVE_ALM))
                             .SelectMany(t => repository.getPartidas(t.Id).Select(p => new object[] { t.FolioDocumento, t.Fecha.ToString("dd/MM/yyyy"), t.TipoDocumento, t.Estatus,
                                                                                                        t.NumeroAlmacen, t.NumeroAlmacenDestino, p.Producto, p.Descripcion, p.Cantidad, p.CostoPorUnidad }))
                             .ToList();
        }

        private static string tituloReporte(DateTime from, DateTime to, ALMACENES almacen)
        {
            return string.Format("Traspasos del almacén {0} del {1:dd/MM/yyyy} al {2:dd/MM/yyyy}", almacen.CVE_ALM, from, to);
        }

        public bool printReport(DateTime from, DateTime to, ALMACENES almacen, string path)
        {
            return intentar(() => Reporte.pdf(path, tituloReporte(from, to, almacen), new string[0], ENCABEZADOS_REPORTE, filasReporte(from, to, almacen)));
        }

        public bool printXlsReport(DateTime from, DateTime to, ALMACENES almacen, string path)
        {
            return intentar(() => Reporte.xlsx(path, tituloReporte(from, to, almacen), ENCABEZADOS_REPORTE, filasReporte(from, to, almacen)));
        }

        public int getNumeroAlmacen()
        {
            return ConfiguracionLocal.numeroAlmacen();
        }

        /// <summary>The folio the next transfer will take.</summary>
        public string getFolioConsecutivo()
        {
            // This is a preview only; nothing is stored. The real folio is taken in guardar from
            // the value stored at save time.
            return FOLIO + (configuracion.getFirst().ConsecutivoFolio + 1);
        }

        public string getSucursal()
        {
            // The branch is shown as this installation's warehouse number.
            return getNumeroAlmacen().ToString();
        }

        public bool existClaveProducto(string clave)
        {
            return new SqlMovimientoInventarioRepository().existClaveProducto(clave);
        }
    }
}
