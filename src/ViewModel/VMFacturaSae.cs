/*
 * Builds one invoice, an AltaFacturaSae held in FacturaSae, in one of three ways: empty, loaded
 * from an existing FACTF record in update mode, or assembled from quotes or remissions. When built
 * from several source documents, the header comes from the first document and the lines come from
 * all of them. The check methods confirm the required keys and that there is at least one line,
 * check the client's suspension status and credit limit, and test whether the last line is
 * assigned before a new one is added.
 */
using Model.Entities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Sylania.ViewModel
{
    public class VMFacturaSae
        : IVMBaseDocumentoFacturaSae
    {
        #region Propiedades

        public bool IsModeUpdate { get; set; }

        public AltaFacturaSae FacturaSae { get; set; }

        public TipoCliente TipoCliente { get; set; }

        #endregion Propiedades

        #region  Constructor

        public VMFacturaSae()
        {
            FacturaSae = new AltaFacturaSae();
        }

        /// <summary>
        /// Chaining to this() creates FacturaSae before copyFrom writes into it, and IsModeUpdate
        /// marks the document as an existing invoice being edited.
        /// </summary>
        public VMFacturaSae(FACTF factF, ClienteSae cliente, VEND vendedor)
            : this()
        {
            FacturaSae.copyFrom(factF, cliente, vendedor);
            IsModeUpdate = true;
        }

        /// <summary>
        /// Only the first quote supplies the header, while the lines of every quote are appended in
        /// list order after any lines already present.
        /// </summary>
        public void addCotizaciones(List<AltaCotizacionSae> cotizaciones)
        {
            copyHeader(cotizaciones.FirstOrDefault());
            addPartidas(cotizaciones);
        }

        public void addRemisiones(List<AltaFacturaRemisionSae> remisiones)
        {
            copyHeader(remisiones.FirstOrDefault());
            addPartidas(remisiones);
        }

        /// <summary>
        /// Each raw line is converted and appended, and existing lines are kept.
        /// </summary>
        public void addPartidas(List<PAR_FACTF> partidas)
        {
            foreach (PAR_FACTF pd in partidas)
            {
                AltaFacturaSae_Partida partida = AltaFacturaSae_Partida.FromPartidaFactF(pd);
                FacturaSae.Partidas.Add(partida);
            }
        }

        #endregion Constructor

        #region Metodos

        private void copyHeader(AltaCotizacionSae altaCotizacionSae)
        {
            FacturaSae.copyFrom(altaCotizacionSae);
        }

        private void copyHeader(AltaFacturaRemisionSae altaRemisionSae)
        {
            FacturaSae.copyFrom(altaRemisionSae);
        }

        /// <summary>
        /// Each copied line is stamped with its quote's Folio, so lines merged from several quotes
        /// keep a link to their source.
        /// </summary>
        private void addPartidas(List<AltaCotizacionSae> cotizaciones)
        {
            foreach (var cotizacion in cotizaciones)
            {
                foreach (var cotPartida in cotizacion.Partidas)
                {
                    AltaFacturaSae_Partida partidaCopiada = AltaFacturaSae_Partida.FromPartidaCotizacion(cotPartida, cotizacion.Folio);
                    FacturaSae.Partidas.Add(partidaCopiada);
                }
            }
        }

        private void addPartidas(List<AltaFacturaRemisionSae> remisiones)
        {
            foreach (AltaFacturaRemisionSae remision in remisiones)
            {
                foreach (var remPartida in remision.Partidas)
                {
                    AltaFacturaSae_Partida partidaCopiada = AltaFacturaSae_Partida.FromPartidaRemision(remPartida, remision.Folio);
                    FacturaSae.Partidas.Add(partidaCopiada);
                }
            }
        }

        #endregion Metodos
        public void addCliente(ClienteSae cliente)
        {
            FacturaSae.setCliente(cliente);
        }

        public void addVendedor(VEND vend)
        {
            FacturaSae.setVendedor(vend);
        }

        public IDocumentoBaseFactura DocumentoSae
        {
            get
            {
                return FacturaSae;
            }
        }

        /// <summary>
        /// Requires a client key, a seller key and at least one line; once a check fails, the
        /// &amp;&amp; skips the rest.
        /// </summary>
        public bool IsValidForSave()
        {
            bool value = true;

            value = value && !string.IsNullOrEmpty(FacturaSae.ClaveCliente);
            value = value && !string.IsNullOrEmpty(FacturaSae.ClaveVendedor);
            value = value && FacturaSae.Partidas.Count > 0;

            return value;
        }

        /// <summary>
        /// Both checks always run, so when both fail the credit-limit message overwrites the
        /// suspension message. A LIMCRED of 0 or less skips the limit check. For example, LIMCRED
        /// 1000 with NuevoSaldo 1200 returns false.
        /// </summary>
        public bool IsValidCliente(out string error)
        {
            bool value = true;
            string Status = FacturaSae.ClienteSae.STATUS;
            Double LimiteCredito = FacturaSae.ClienteSae.LIMCRED;
            Double NuevoSaldo = FacturaSae.NuevoSaldoCliente;
            string ConCredito = FacturaSae.ClienteSae.CON_CREDITO;
            error = "";

            // The status is compared case-insensitively, so "S" and "s" both count as suspended.
            if (Status.ToLower().Equals("s"))
            {
                value = false;
                error = "Cliente Suspendido. No se pueden realizar esta acción a clientes suspendidos";
            }

            if (LimiteCredito > 0)
            {
                if (NuevoSaldo > LimiteCredito)
                {
                    value = false;
                    error = string.Format("Limite Excedido. Verificar el limite de saldo del cliente {0}", FacturaSae.ClienteSae.CLAVE);
                }
            }
            return value;
        }

        /// <summary>
        /// An empty list counts as valid so that the first line can be added; otherwise the result
        /// is the last line's IsAssigned.
        /// </summary>
        public bool ValidLastProduct()
        {
            bool value = false;

            if (FacturaSae.Partidas.Count == 0)
            {
                value = true;
            }
            else
            {
                IDocumentoBaseFactura_Partida partida = FacturaSae.Partidas.LastOrDefault();
                value = partida.IsAssigned;
            }

            return value;
        }

        /// <summary>
        /// The new line starts with quantity 1 and inherits the header's warehouse and sale type.
        /// </summary>
        public void addProducto()
        {
            AltaFacturaSae_Partida orden = new AltaFacturaSae_Partida();
            orden.NumeroAlmacen = FacturaSae.NumeroAlmacen;
            orden.TipoVenta = FacturaSae.TipoVenta;
            orden.Cantidad = 1;
            FacturaSae.Partidas.Add(orden);
        }

        /// <summary>
        /// Counts the lines with this product key that are not bound to a source document, and
        /// returns true only for two or more matches. One matching line returns false, two return
        /// true.
        /// </summary>
        public bool ExistProduct(string clave)
        {
            bool existProduct = false;
            var count = FacturaSae.Partidas.Where(p => p.Producto == clave && !p.IsBindingToDocument);
            if (count.Count() > 1)
            {
                existProduct = true;
            }
            return existProduct;
        }


    }
}
