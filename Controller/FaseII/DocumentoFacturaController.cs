using Model.Concrete;
using Model.Entities;
using Model.Shared;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Controller.FaseII
{
    /// <summary>
    /// Lists, saves, cancels and prints the sales documents of one kind (tipo F, R, D or C). Saving writes the
    /// document and its lines, takes the folio, moves the stock (signoInventario: -1 out, +1 in, 0 none) and the
    /// client's balance (signoSaldo) and takes the linked lines from what their documents had pending; cancelling
    /// undoes all of it. A failed save or cancel changes nothing and leaves its reason in getLog().
    /// </summary>
    public abstract class DocumentoFacturaController<TDoc, TFact, TPar> : ControllerBase
        where TDoc : DocumentoBaseFactura, new() where TFact : FACT, new() where TPar : PAR_FACT, new()
    {
        private readonly string tipo;
        private readonly string titulo;
        private readonly int signoInventario;
        private readonly int signoSaldo;
        private readonly int concepto;

        protected DocumentoFacturaController(string tipo, string titulo, int signoInventario, int signoSaldo, int concepto)
        {
            this.tipo = tipo;
            this.titulo = titulo;
            this.signoInventario = signoInventario;
            this.signoSaldo = signoSaldo;
            this.concepto = concepto;
        }

        private SqlDocumentoFacturaSaeRepository repositorio(ISqlConnectionDB conexion = null)
        {
            return new SqlDocumentoFacturaSaeRepository(conexion, tipo);
        }

        public IEnumerable<TFact> getAll()
        {
            return repositorio().getAll<TFact>();
        }

        public IEnumerable<TPar> getPartidasBy(string folio)
        {
            return repositorio().getPartidas<TPar>(folio);
        }

        public string getFolioConsecutivo()
        {
            return repositorio().getFolioSiguiente();
        }

        public int getNumeroAlmacen()
        {
            return new SqlConfiguracionRepository().get().ConfiguracionMultialmacen.AlmacenDefault;
        }

        public bool save(TDoc documento, Usuario usuario)
        {
            return enTransaccion(conexion =>
            {
                SqlDocumentoFacturaSaeRepository documentos = repositorio(conexion);
                documento.Folio = documentos.avanzarFolio();
                // Lines taken from a quote have no warehouse: they leave from the document's.
                foreach (IDocumentoBaseFactura_Partida p in documento.Partidas.Where(p => p.NumeroAlmacen == 0))
                    p.NumeroAlmacen = documento.NumeroAlmacen;
                documentos.insert(documento);
                mover(conexion, documento.Folio, documento.ClaveCliente, documento.ClaveVendedor, documento.Total,
                      documento.Partidas.Cast<DocumentoBaseFactura_Partida>(), 1);
            });
        }

        public bool cancel(TDoc documento, Usuario usuario)
        {
            return enTransaccion(conexion =>
            {
                SqlDocumentoFacturaSaeRepository documentos = repositorio(conexion);
                TFact guardado = documentos.get<TFact>(documento.Folio);
                if (guardado?.STATUS != SqlDocumentoFacturaSaeRepository.ACTIVO)
                    throw new InvalidOperationException($"El documento [{documento.Folio}] no existe o ya está cancelado.");
                documentos.setStatus(guardado.CVE_DOC, SqlDocumentoFacturaSaeRepository.CANCELADO);
                var partidas = documentos.getPartidas<TPar>(guardado.CVE_DOC).Select(p =>
                {
                    DocumentoBaseFactura_Partida partida = documento.nuevaPartida();
                    partida.copyFrom(p);
                    return partida;
                });
                mover(conexion, guardado.CVE_DOC, guardado.CVE_CLPV, guardado.CVE_VEND, guardado.IMPORTE, partidas.ToList(), -1);
            });
        }

        /// <summary>sentido 1 applies a saved document, -1 takes it back.</summary>
        private void mover(ISqlConnectionDB conexion, string folio, string cliente, string vendedor, double total,
                           IEnumerable<DocumentoBaseFactura_Partida> partidas, int sentido)
        {
            var inventario = new SqlInveRepository(conexion);
            foreach (DocumentoBaseFactura_Partida p in partidas)
            {
                if (p.DocumentoAnterior != null)
                    new SqlDocumentoFacturaSaeRepository(conexion, p.TipoDocumentoAnterior).surtir(p.DocumentoAnterior, p.PartidaAnterior, sentido * p.Cantidad);
                // The lines of a delivery note left the warehouse with it.
                if (signoInventario != 0 && p.TipoDocumentoAnterior != "R")
                    inventario.movimiento(new Kardex
                    {
                        CVE_ART = p.Producto, ALMACEN = p.NumeroAlmacen, CVE_CPTO = concepto, FECHA_DOCU = DateTime.Now, TIPO_DOC = tipo,
                        REFER = folio, CLAVE_CLPV = cliente, VEND = vendedor, CANT = (float)p.Cantidad, COSTO = (float)p.Costo, PRECIO = (float)p.PrecioUnitario,
                        SIGNO = sentido * signoInventario
                    });
            }
            if (signoSaldo != 0)
                new SqlClienteSaeRepository(conexion).actualizarSaldo(cliente, sentido * signoSaldo * total);
        }

        /// <summary>
        /// Writes the document as a PDF at <paramref name="path"/>; a saved document shown without its lines gets
        /// them from SAE first. False (and no file) when the document has no lines.
        /// </summary>
        public bool printPdf(TDoc documento, string path)
        {
            if (documento.Partidas.Count == 0)
                foreach (TPar p in getPartidasBy(documento.Folio))
                {
                    DocumentoBaseFactura_Partida partida = documento.nuevaPartida();
                    partida.copyFrom(p);
                    documento.Partidas.Add(partida);
                }
            if (documento.Partidas.Count == 0)
                return false;

            Reporte.pdf(path, $"{titulo} {documento.Folio}",
                new[] { $"Fecha: {documento.FechaDocumento:dd/MM/yyyy HH:mm}",
                        $"Cliente: {documento.ClaveCliente} {documento.ClienteSae?.NOMBRE}   RFC: {documento.ClienteSae?.RFC}",
                        $"Vendedor: {documento.ClaveVendedor} {documento.Vend?.NOMBRE}", "Observaciones: " + documento.Observacion.Content },
                new[] { "Cantidad", "Clave", "Descripción", "Precio", "Importe" },
                documento.Partidas.Cast<DocumentoBaseFactura_Partida>().Select(p => new[] { p.Cantidad.ToString("N2"), p.Producto, p.Descripcion, p.PrecioUnitario.ToString("N2"), p.Importe.ToString("N2") }),
                new[] { ("Subtotal", documento.Subtotal), ("Descuento", documento.DescuentoTotal), ("IEPS", documento.IepsTotal),
                        ("IVA", documento.IvaTotal), ("Total", documento.Total) }.Select(t => $"{t.Item1}: {t.Item2:N2}"));
            return true;
        }
    }
}
