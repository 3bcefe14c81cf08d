/*
 * Wraps an inventory transfer document for editing. The document can be built in three ways: as a
 * blank outbound document, as an inbound document derived from an existing outbound one, or as a
 * wrapper around an existing document. The private constructor forces callers to use these
 * factories, and ValidLastProduct and addProducto work on the wrapped document's line list.
 */
using System;
using System.Linq;
using Model.Entities;

namespace Sylania.ViewModel
{
    public class VMTraspasoSae
    {
        private VMTraspasoSae()
        {
            // Every factory starts from this new document; fromExist replaces it with the caller's
            // object.
            TraspasoSae = new AltaTraspasoSae();
        }

        /// <summary>
        /// An empty list is valid. Otherwise only the last line's IsAssigned decides, so earlier
        /// lines are not rechecked.
        /// </summary>
        public bool ValidLastProduct()
        {
            bool isValid = false;
            if (TraspasoSae.Partidas.Count == 0)
            {
                isValid = true;
            }
            else
            {
                AltaTraspasoSae_Partida lastProduct = TraspasoSae.Partidas.LastOrDefault();
                isValid = lastProduct.IsAssigned;
            }
            return isValid;
        }

        public void addProducto()
        {
            AltaTraspasoSae_Partida productoNuevo = new AltaTraspasoSae_Partida();
            // The new line takes the header's warehouse at the time of the call; changing the
            // header later does not update lines already added.
            productoNuevo.NumeroAlmacen = TraspasoSae.NumeroAlmacen;
            TraspasoSae.Partidas.Add(productoNuevo);
        }

        public static VMTraspasoSae createSalida()
        {
            VMTraspasoSae vmTraspaso = new VMTraspasoSae();
            vmTraspaso.TraspasoSae.TipoDocumento = "Salida";
            vmTraspaso.TraspasoSae.Tipo = "Mov. al inventario";
            vmTraspaso.TraspasoSae.Numero = 58;
            vmTraspaso.TraspasoSae.Descripcion = "Salida x traspaso";
            return vmTraspaso;
        }

        /// <summary>
        /// Builds the inbound counterpart of an outbound transfer. The header keeps the source's Id
        /// and source warehouse, while each line's warehouse becomes the destination and
        /// NumeroAlmacenApuntado keeps the source. The lines and their collection are the source's
        /// own objects, so the source transfer's lines are changed as well.
        /// </summary>
        public static VMTraspasoSae createEntrada(AltaTraspasoSae traspaso)
        {
            VMTraspasoSae vmTraspaso = new VMTraspasoSae();
            vmTraspaso.TraspasoSae.NumeroAlmacen = traspaso.NumeroAlmacen;
            vmTraspaso.TraspasoSae.Id = traspaso.Id;
            vmTraspaso.TraspasoSae.TipoDocumento = "Entrada";
            vmTraspaso.TraspasoSae.Tipo = "Mov. al inventario";
            vmTraspaso.TraspasoSae.Numero = 7; //hace referencia a numero de documentoen base de datos de SAE
            vmTraspaso.TraspasoSae.Descripcion = "Entrada x traspaso";

            foreach (AltaTraspasoSae_Partida partida in traspaso.Partidas)
            {
                partida.NumeroAlmacen = traspaso.NumeroAlmacenDestino;
                partida.NumeroAlmacenApuntado = traspaso.NumeroAlmacen; //para inventario siempre se obtine el costo de la ultima entraa
                Console.WriteLine("Descripcion: " + partida.Descripcion);
            }
            vmTraspaso.TraspasoSae.Partidas = traspaso.Partidas;
            vmTraspaso.TraspasoSae.Estatus = traspaso.Estatus;
            vmTraspaso.TraspasoSae.NumeroAlmacenDestino = traspaso.NumeroAlmacenDestino;
            vmTraspaso.TraspasoSae.UUID = traspaso.UUID;
            vmTraspaso.TraspasoSae.Observaciones = traspaso.Observaciones;

            return vmTraspaso;
        }

        /// <summary>
        /// The given object is used as is, so edits through this wrapper change the caller's
        /// document.
        /// </summary>
        public static VMTraspasoSae fromExist(AltaTraspasoSae traspaso)
        {
            VMTraspasoSae vmTraspaso = new VMTraspasoSae();
            vmTraspaso.TraspasoSae = traspaso;
            return vmTraspaso;
        }

        /// <summary>
        /// Bandera para saber si esta en modo Actualizar
        /// </summary>
        public bool IsModeUpdate { get; set; }

        public AltaTraspasoSae TraspasoSae { get; set; }
    }
}
