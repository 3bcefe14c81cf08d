using Model.Concrete;
using Model.Entities;
using Model.Shared;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Controller.FaseII
{
    /// <summary>
    /// What the three SAE purchase documents share: folios, lists, lines, notes, saving (the document, its lines, the
    /// stock moved and the folio, in one transaction), cancelling (which reverses the stock) and the PDF.
    /// </summary>
    public abstract class DocumentoCompraSaeController<TDocumento, TEncabezado, TPartida> : ControllerBase
        where TDocumento : DocumentoCompraSae where TEncabezado : COMPX, new() where TPartida : PAR_COMPX, new()
    {
        private static readonly string[] COLUMNAS = { "Partida", "Clave", "Descripción", "Almacén", "Cantidad", "Costo", "Desc. %", "IVA %", "IEPS %", "Importe" };

        private readonly string tipo;
        private readonly string titulo;
        private readonly int signo;

        /// <param name="tipo">Folio type: c, o or d.</param>
        /// <param name="signo">Stock moved by a line: 1 in, -1 out, 0 none.</param>
        protected DocumentoCompraSaeController(string tipo, string titulo, int signo)
        {
            this.tipo = tipo;
            this.titulo = titulo;
            this.signo = signo;
        }

        protected SqlDocumentoCompraSaeRepository<TEncabezado, TPartida> repositorio(ISqlConnectionDB connection)
        {
            return new SqlDocumentoCompraSaeRepository<TEncabezado, TPartida>(connection, tipo);
        }

        public string getFolioConsecutivo() => repositorio(null).getFolioSiguiente();

        public int getNumeroAlmacen() => new SqlConfiguracionRepository().get().ConfiguracionMultialmacen.AlmacenDefault;

        public bool existProveedor(string clave) => new SqlProveedorRepository().exist(clave);

        public Proveedor getProveedor(string clave) => new SqlProveedorRepository().getBy(clave);

        public IEnumerable<TEncabezado> getAll() => repositorio(null).getAll();

        public IEnumerable<TPartida> getPartidasBy(string folio) => repositorio(null).getPartidas(folio);

        public void setObservaciones(TDocumento documento)
        {
            documento.Observacion.Content = repositorio(null).getObservacion(documento.Observacion.Folio) ?? "";
        }

        public bool save(TDocumento documento)
        {
            return enTransaccion(tx => guardar(tx, documento));
        }

        /// <summary>Gives the document the next folio, stores it and moves the stock of its lines.</summary>
        protected void guardar(ISqlConnectionDB tx, TDocumento documento)
        {
            var repo = repositorio(tx);
            documento.Folio = repo.tomarFolio();
            repo.save(documento);
            afectar(tx, documento.Folio, 1);
        }

        public bool cancel(TDocumento documento, Usuario usuario)
        {
            return enTransaccion(tx =>
            {
                var repo = repositorio(tx);
                if (repo.isCancelado(documento.Folio))
                    throw new InvalidOperationException("El documento " + documento.Folio + " ya está cancelado.");
                repo.cancelar(documento.Folio);
                afectar(tx, documento.Folio, -1);
            });
        }

        /// <summary>
        /// Moves the stock of the saved lines (sentido 1 on saving, -1 on cancelling), and for a purchase the quantity
        /// still to be received of the order lines it receives.
        /// </summary>
        private void afectar(ISqlConnectionDB tx, string folio, int sentido)
        {
            var inventario = new SqlInventarioSaeRepository(tx);
            var ordenes = new SqlDocumentoCompraSaeRepository<COMPO, PAR_COMPO>(tx, "o");
            foreach (TPartida p in repositorio(tx).getPartidas(folio))
            {
                if (signo != 0)
                    inventario.mover(p.CVE_ART, p.NUM_ALM, p.CANT, signo * sentido, p.COST, signo > 0 ? 1 : 2, folio);
                if (tipo == "c" && !string.IsNullOrEmpty(p.DOC_ANT))
                    ordenes.sumarPendiente(p.DOC_ANT, p.PAR_ANT, -sentido * p.CANT);
            }
        }

        /// <summary>Runs the work in one SAE transaction: all of it is stored, or nothing and the error is in the log.</summary>
        protected bool enTransaccion(Action<TransactionSqlConnectionDB> work)
        {
            return enTransaccion(work, c => c.SAE);
        }

        public bool printPdf(TDocumento documento, string path)
        {
            return print(documento, path, documento.Partidas.Cast<PartidaCompraSae>());
        }

        /// <summary>Writes the PDF of the document with the given lines; false, with the error in the log, when it can't.</summary>
        protected bool print(TDocumento d, string path, IEnumerable<PartidaCompraSae> partidas)
        {
            return intentar(() => Reporte.pdf(path, titulo + " " + d.Folio,
                    new[] { "Proveedor: " + d.ClaveProveedor + " " + d.Proveedor?.Nombre, "Referencia: " + d.ReferenciaProveedor, "Almacén: " + d.NumeroAlmacen,
                        "Observaciones: " + d.Observacion.Content },
                    COLUMNAS,
                    partidas.Select(p => new[] { p.NumeroPartida.ToString(), p.Producto, p.Descripcion, p.NumeroAlmacen.ToString(), p.Cantidad.ToString("N2"),
                        p.CostoPorUnidad.ToString("N2"), p.PorcentajeDescuento.ToString("N2"), p.Iva.ToString("N2"), p.Ieps.ToString("N2"), p.Total.ToString("N2") }),
                    new[] { "Subtotal: " + d.Subtotal.ToString("N2"), "Descuento: " + d.Descuento.ToString("N2"), "IEPS: " + d.TotalIeps.ToString("N2"),
                        "IVA: " + d.TotalIva.ToString("N2"), "Total: " + d.Total.ToString("N2") }));
        }
    }
}
