/*
 * Prepares a sales return, filled from an existing return record, from raw return lines, or from
 * invoices whose header and lines are copied over. Before saving, IsValidForSave checks client,
 * seller and lines. IsValidCliente checks the client's status, and the new balance against the
 * credit limit, and returns a message for the check that failed.
 */
using System.Collections.Generic;
using System.Linq;
using Model.Entities;

namespace Sylania.ViewModel
{
    public class VMFacturaDevolucionSae : IVMBaseDocumentoFacturaSae
    {
        public bool IsModeUpdate { get; set; }

        public VMFacturaDevolucionSae()
        {
            DevolucionSae = new AltaFacturaDevolucionSae();
        }

        /// <summary>
        /// this() creates the return before copyFrom fills it, and update mode is switched on
        /// afterward.
        /// </summary>
        public VMFacturaDevolucionSae(FACTD factD, ClienteSae cliente, VEND vendedor) : this()
        {
            DevolucionSae.copyFrom(factD, cliente, vendedor);
            this.IsModeUpdate = true;
        }

        public void addPartidas(List<PAR_FACTD> partidas)
        {
            foreach(PAR_FACTD p in partidas)
            {
                AltaFacturaDevolucionSae_Partida m = AltaFacturaDevolucionSae_Partida.FromPartidaFactD(p);
                DevolucionSae.Partidas.Add(m);
            }
        }

        public void addFacturas(List<AltaFacturaSae> facturas)
        {
            // The header comes from the first invoice in list order, with no sorting. Lines are
            // appended without clearing those already present.
            copyHeader(facturas.FirstOrDefault());
            addPartidas(facturas);
        }

        private void copyHeader(AltaFacturaSae altaFacturaSae)
        {
            DevolucionSae.copyFrom(altaFacturaSae);
        }

        private void addPartidas(List<AltaFacturaSae> facturas)
        {
            foreach(AltaFacturaSae f in facturas)
            {
                foreach(AltaFacturaSae_Partida p in f.Partidas)
                {
                    // Each copied line keeps the folio of the invoice it came from.
                    AltaFacturaDevolucionSae_Partida m = AltaFacturaDevolucionSae_Partida.FromPartidaFactura(p, f.Folio);
                    DevolucionSae.Partidas.Add(m);
                }
            }   
        }

        public AltaFacturaDevolucionSae DevolucionSae { get; set; }

        public void addCliente(ClienteSae cliente)
        {
            DevolucionSae.setCliente(cliente);
        }

        public void addVendedor(VEND vend)
        {
            DevolucionSae.setVendedor(vend);
        }

        public bool IsValidForSave()
        {
            bool valid = true;
            valid = valid && !string.IsNullOrEmpty(DevolucionSae.ClaveCliente);
            valid = valid && !string.IsNullOrEmpty(DevolucionSae.ClaveVendedor);
            valid = valid && DevolucionSae.Partidas.Count > 0;
            return valid;
        }

        public bool IsValidCliente(out string error)
        {
            
            bool valid = true;
            string status = DevolucionSae.ClienteSae.STATUS;
            float limite = DevolucionSae.ClienteSae.LIMCRED;
            float saldoNuevo = DevolucionSae.NuevoSaldoCliente;
            string conCredito = DevolucionSae.ClienteSae.CON_CREDITO;

            // error is always assigned, and stays empty when both checks pass.
            error = "";
            // Status "s" in either case marks a suspended client.
            if (status.ToLower().Equals("s"))
            {
                valid = false;
                error = string.Format("Cliente Suspendido. No se pueden realizar esta acción a clientes suspendidos");
            }

            // A limit of zero or less skips the credit check; for example, a limit of 1000 with a
            // new balance of 1200 fails.
            if (limite > 0)
            {
                if (saldoNuevo > limite)
                {
                    // When both checks fail, valid stays false and the limit message overwrites
                    // the suspension message.
                    valid = false;
                    error = string.Format("Limite Excedido. Verificar el limite de saldo del cliente {0}", DevolucionSae.ClienteSae.CLAVE);
                }
            }

            return valid;
        }

        public TipoCliente TipoCliente { get; set; }

        public bool ValidLastProduct()
        {
            bool valid = false;
            if (DevolucionSae.Partidas.Count == 0)
            {
                valid = true;
            }
            else
            {
                IDocumentoBaseFactura_Partida lastProductoEnLista = DevolucionSae.Partidas.LastOrDefault();
                valid = lastProductoEnLista.IsAssigned;
            }
            return valid;
        }

        public IDocumentoBaseFactura DocumentoSae
        {
            get { return DevolucionSae; }
        }

        public void addProducto()
        {
            AltaFacturaDevolucionSae_Partida producto = new AltaFacturaDevolucionSae_Partida();
            // New rows start in the document's warehouse at quantity 1.
            producto.NumeroAlmacen = DevolucionSae.NumeroAlmacen;
            producto.Cantidad = 1;
            DevolucionSae.Partidas.Add(producto);
        }

        /// <summary>
        /// Valida que un producto no se duplique en la partida
        /// </summary>
        internal bool ExistProduct(string clave)
        {
            bool exist = false;
            // Only rows with IsBindingToDocument false are counted; two such rows with the same
            // key give true, and one gives false.
            var productosAuxiliares = this.DevolucionSae.Partidas.Where(p => p.Producto == clave && p.IsBindingToDocument == false);
            if (productosAuxiliares.Count() > 1)
            {
                exist = true;
            }

            return exist;
        }
    }
}
