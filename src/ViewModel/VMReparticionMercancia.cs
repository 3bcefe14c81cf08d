/*
 * Builds a merchandise distribution document. The constructor is private, so every instance comes
 * from create(), which sets the default header values. Lines are appended blank, from a list, or
 * after ValidLastProduct confirms that the last line is assigned.
 */
using System;
using System.Collections.Generic;
using Model.Entities;
using System.Linq;

namespace Sylania.ViewModel
{
    public class VMReparticionMercancia
    {
        public AltaReparticionMercancia ReparticionMercancia { get; set; }

        private VMReparticionMercancia()
        {
            this.ReparticionMercancia = new AltaReparticionMercancia();
        }

        /// <summary>
        /// An empty list counts as valid; otherwise the result is the last line's IsAssigned.
        /// </summary>
        public bool ValidLastProduct()
        {
            bool value = false;

            if (this.ReparticionMercancia.Partidas.Count == 0)
            {
                value = true;
            }
            else
            {
                AltaReparticionMercancia_Producto partida = ReparticionMercancia.Partidas.LastOrDefault();
                value = partida.IsAssigned;
            }

            return value;
        }

        public void addProducto()
        {
            AltaReparticionMercancia_Producto producto = new AltaReparticionMercancia_Producto();
            this.ReparticionMercancia.Partidas.Add(producto);
        }

        /// <summary>
        /// Only the supplier's Clave is stored on the document.
        /// </summary>
        public void addProveedor(Model.Entities.Proveedor itemSeleccionado)
        {
            ReparticionMercancia.Proveedor = itemSeleccionado.Clave;
        }

        public void addOrdenes(List<OrdenCompra> ordenesCompra)
        {

        }

        // metodo que recibe una lista de partidas y las copia a la repartcion de mercancia.
        public void addPartidas(List<AltaReparticionMercancia_Producto> partidas)
        {
            // Appends after the existing lines; nothing is cleared.
            foreach (AltaReparticionMercancia_Producto rep in partidas)
            {
                this.ReparticionMercancia.Partidas.Add(rep);
            }
        }


        /// <summary>
        /// Initial state is status "E", creation time from the local clock, no cancellation date,
        /// and empty observations and supplier.
        /// </summary>
        public static VMReparticionMercancia create()
        {
            VMReparticionMercancia vmRepartia = new VMReparticionMercancia();
            vmRepartia.ReparticionMercancia.Estatus = "E";
            vmRepartia.ReparticionMercancia.FechaElaboracion = DateTime.Now;
            vmRepartia.ReparticionMercancia.FechaCancelacion = null;
            vmRepartia.ReparticionMercancia.Observaciones = "";
            vmRepartia.ReparticionMercancia.Proveedor = "";
            return vmRepartia;
        }
    }
}
