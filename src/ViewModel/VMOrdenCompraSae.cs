/*
 * Holds a purchase order, an AltaOrdenCompraSae, while it is created or edited. Lines come from
 * stored PAR_COMPO rows, from a ready-made default collection, or are added blank, and the
 * supplier can be set or cleared. The cascade-discount flag given to the first constructor is
 * stamped on every line created by addPartidas(List) and by addPartida.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Model.Entities;
using System.Collections.ObjectModel;

namespace Sylania.ViewModel
{
    public class VMOrdenCompraSae
        : IVMBaseDocumentoCompraSae
    {
        #region Campos

        private bool useDescuentoEnCascada;

        #endregion Campos

        #region Propiedades

        public bool IsModeUpdate { get; set; }

        public AltaOrdenCompraSae OrdenSae { get; set; }

        #endregion Propiedades

        #region Constructor

        public VMOrdenCompraSae(Boolean useDescuentoEnCascada = false)
        {
            this.useDescuentoEnCascada = useDescuentoEnCascada;
            OrdenSae = new AltaOrdenCompraSae();
        }

        /// <summary>
        /// Chains to this() with its default argument, so the cascade discount stays off for lines
        /// later added through this instance.
        /// </summary>
        public VMOrdenCompraSae(COMPO compO, Model.Entities.Proveedor proveedor)
            : this()
        {
            OrdenSae.copyFrom(compO, proveedor);
            IsModeUpdate = true;
        }

        public void addPartidas(List<PAR_COMPO> partidas)
        {
            foreach (PAR_COMPO pd in partidas)
            {
                AltaOrdenCompraSae_Partida partida = AltaOrdenCompraSae_Partida.FromPartidaCOMPO(pd);
                partida.UseDescuentoEnCascada = this.useDescuentoEnCascada;
                OrdenSae.Partidas.Add(partida);
            }
        }

        /// <summary>
        /// Replaces the whole line collection with a new one instead of appending, so existing
        /// lines are dropped. The given lines are added as they are, without setting
        /// UseDescuentoEnCascada.
        /// </summary>
        public void addPartidas(ObservableCollection<AltaOrdenCompraSae_Partida> partidasOrdenDefault)
        {
            this.OrdenSae.Partidas = new ObservableCollection<IDocumentoBaseCompra_Partida>();
            foreach (AltaOrdenCompraSae_Partida pd in partidasOrdenDefault)
            {
                this.OrdenSae.Partidas.Add(pd);
            }
        }

        public void removeProveedor()
        {
            OrdenSae.setProveedor(null);
        }

        public void addProveedor(Model.Entities.Proveedor proveedor)
        {
            OrdenSae.setProveedor(proveedor);
        }

        public IDocumentoBaseCompra DocumentoSae
        {
            get
            {
                return OrdenSae;
            }
        }

        /// <summary>
        /// Only the supplier key is checked; an order with no lines still passes.
        /// </summary>
        public bool IsValidForSave()
        {
            bool value = true;
            value =  !string.IsNullOrEmpty(OrdenSae.ClaveProveedor);
            return value;
        }

        /// <summary>
        /// An empty order counts as valid; otherwise the result is whether the last line is
        /// assigned.
        /// </summary>
        public bool ValidLastPartida()
        {
            bool value = false;

            if (OrdenSae.Partidas.Count == 0)
            {
                value = true;
            }
            else
            {
                IDocumentoBaseCompra_Partida partida = OrdenSae.Partidas.LastOrDefault();
                value = partida.IsAssigned;
            }

            return value;
        }

        public void addPartida()
        {
            AltaOrdenCompraSae_Partida orden = new AltaOrdenCompraSae_Partida();
            orden.NumeroAlmacen = OrdenSae.NumeroAlmacen;
            // New lines start with the order's suggested discount and the warehouse from the
            // header.
            orden.Descuento = OrdenSae.DescuentoSugerido;
            orden.Cantidad = 1;
            orden.UseDescuentoEnCascada = useDescuentoEnCascada;
            OrdenSae.Partidas.Add(orden);
        }

        //metodo que nos sirve para validar si el proveedor es proveedor suspendido si lo es indica que no es válido.
        public bool IsProveedorValido(Model.Entities.Proveedor proveedor)
        {
            // Any status other than SUSPENDIDO counts as valid.
            bool value = true;
            if (proveedor.STATUS == Model.Entities.Proveedor.SUSPENDIDO)
                value = false;
            
            return value;
        }

        #endregion Constructor
    }
}
