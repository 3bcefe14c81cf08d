/*
 * Prepares a sales remission from an existing remission record with its client and seller, or from
 * raw remission lines and rows added by hand. Saving needs a client key, a seller key and at least
 * one line. IsValidCliente rejects a suspended client, or a new balance above a positive credit
 * limit, and reports the failed check in its out message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Model.Entities;

namespace Sylania.ViewModel
{
    public class VMFacturaRemisionSae : IVMBaseDocumentoFacturaSae
    {
        public VMFacturaRemisionSae()
        {
            RemisionSae = new AltaFacturaRemisionSae();
        }

        /// <summary>
        /// this() creates RemisionSae before copyFrom fills it; update mode is set afterward.
        /// </summary>
        public VMFacturaRemisionSae(FACTR factR, ClienteSae cliente, VEND vendedor) : this()
        {
            RemisionSae.copyFrom(factR, cliente, vendedor);
            this.IsModeUpdate = true;
        }


        public void addPartidas(List<PAR_FACTR> partidas)
        {
            foreach(PAR_FACTR p in partidas)
            {
                AltaFacturaRemisionSae_Partida m = AltaFacturaRemisionSae_Partida.FromPartidaFactR(p);
                RemisionSae.Partidas.Add(m);
            }
        }

        public void addCliente(ClienteSae cliente)
        {
            RemisionSae.setCliente(cliente);
        }

        public void addVendedor(VEND vend)
        {
            RemisionSae.setVendedor(vend);
        }

        public bool IsValidForSave()
        {
            bool valid = true;
            // Each check is chained on valid, so the first failure decides the result.
            valid = valid && !string.IsNullOrEmpty(RemisionSae.ClaveCliente);
            valid = valid && !string.IsNullOrEmpty(RemisionSae.ClaveVendedor);
            valid = valid && RemisionSae.Partidas.Count > 0;
            return valid;
        }

        public bool IsValidCliente(out string error)
        {
            bool valid = true;
            string status = RemisionSae.ClienteSae.STATUS;
            float limite = RemisionSae.ClienteSae.LIMCRED;
            float saldoNuevo = RemisionSae.NuevoSaldoCliente;
            string conCredito = RemisionSae.ClienteSae.CON_CREDITO;

            error = "";
            // The check is case-insensitive, so "S" and "s" both mark the client as suspended.
            if (status.ToLower().Equals("s"))
            {
                valid = false;
                error = string.Format("Cliente Suspendido. No se pueden realizar esta acción a clientes suspendidos");
            }

            // With a limit of 500 and a new balance of 650 the check fails; a limit of 0 never
            // fails.
            if (limite > 0)
            {
                if (saldoNuevo > limite)
                {
                    valid = false;
                    // If the client is also suspended, this message replaces the suspension one.
                    error = string.Format("Limite Excedido. Verificar el limite de saldo del cliente {0}", RemisionSae.ClienteSae.CLAVE);
                }
            }

            return valid;
        }

        public bool IsModeUpdate { get; set; }

        public AltaFacturaRemisionSae RemisionSae { get; set; }

        public TipoCliente TipoCliente { get; set; }

        public bool ValidLastProduct()
        {
            bool valid = false;
            // An empty remission passes; otherwise the last row must be assigned.
            if(RemisionSae.Partidas.Count == 0)
            {
                valid = true;
            } else
            {
                IDocumentoBaseFactura_Partida lastProductoEnLista = RemisionSae.Partidas.LastOrDefault();
                valid = lastProductoEnLista.IsAssigned;
            }
            return valid;
        }

        public IDocumentoBaseFactura DocumentoSae
        {
            get { return RemisionSae; }
        }

        public void addProducto()
        {
            AltaFacturaRemisionSae_Partida producto = new AltaFacturaRemisionSae_Partida();
            // New rows start in the remission's warehouse at quantity 1.
            producto.NumeroAlmacen = RemisionSae.NumeroAlmacen;
            producto.Cantidad = 1;
            RemisionSae.Partidas.Add(producto);
        }
    }
}
