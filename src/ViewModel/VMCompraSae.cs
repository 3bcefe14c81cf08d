/*
 * Prepares a purchase document from purchase orders, from an existing purchase record, or from raw
 * purchase lines. addCompras takes its header values from the lowest-folio order, copies only
 * lines with PXR above zero and counts them in PartidasOriginales. Rows added by hand start from
 * the document's warehouse and suggested discount. Saving needs only a supplier key.
 */
using System.Collections.Generic;
using System.Linq;
using Model.Entities;

namespace Sylania.ViewModel
{
    public class VMCompraSae : IVMBaseDocumentoCompraSae
    {
        public bool IsModeUpdate { get; set; }

        public VMCompraSae()
        {
            CompraSae = new AltaCompraSae();
        }

        public VMCompraSae(COMPC compC, Model.Entities.Proveedor proveedor) : this()
        {
            CompraSae.copyFrom(compC, proveedor);
            this.IsModeUpdate = true;
        }

        public AltaCompraSae CompraSae { get; set; }

        public void addCompras(List<OrdenCompra> ordenes)
        {
            CompraSae.Partidas.Clear();
            // The sorted copy replaces only the local reference; the caller's list keeps its
            // order.
            ordenes = ordenes.OrderBy(o => o.Folio).ToList();
            OrdenCompra orden = ordenes.FirstOrDefault();
            CompraSae.EntregaA = orden?.Entrega ?? "";
            CompraSae.DescuentoSugerido = orden?.Descuento ?? 0;
            CompraSae.ReferenciaProveedor = orden?.RefProveedor ?? "";
            // With an empty list orden is null, and the content becomes null.
            CompraSae.Observacion.Content = orden?.Observacion.Content;
            CompraSae.PartidasOriginales = 0;
            foreach (var o in ordenes)
            {
                // Lines are walked in NumeroPartida order within each order, and orders in folio
                // order.
                foreach (var prod in o.Productos.OrderBy(p => p.NumeroPartida))
                {
                    // For example, an order whose lines have PXR 0 and 3 contributes one line and
                    // raises PartidasOriginales by 1.
                    if (prod.PXR > 0)
                    {
                        CompraSae.addPartida(prod);
                        CompraSae.PartidasOriginales++;
                    }
                }
            }
            
        }

        public void addPartidas(List<PAR_COMPC> partidas)
        {
            foreach (PAR_COMPC p in partidas)
            {
                AltaCompraSae_Partida partida = AltaCompraSae_Partida.FromPartidaCOMPC(p);
                CompraSae.Partidas.Add(partida);
            }
        }

        public void addProveedor(Model.Entities.Proveedor proveedor)
        {
            CompraSae.setProveedor(proveedor);
        }

        public bool IsValidForSave()
        {
            bool valid = true;
            // Overwrites the initial true, so the result depends only on ClaveProveedor.
            valid = !string.IsNullOrEmpty(CompraSae.ClaveProveedor);
            return valid;
        }

        public bool ValidLastProduct()
        {
            bool valid = false;
            if (CompraSae.Partidas.Count == 0)
            {
                valid = true;
            }
            else
            {
                // Reached only when there is at least one line, so LastOrDefault returns the last
                // line here.
                IDocumentoBaseCompra_Partida lastProductoEnLista = CompraSae.Partidas.LastOrDefault();
                valid = lastProductoEnLista.IsAssigned;
            }
            return valid;
        }

        public IDocumentoBaseCompra DocumentoSae
        {
            get { return CompraSae; }
        }

        public bool ExistProduct(string clave)
        {
            return false;
        }

        public void addProducto()
        {
            AltaCompraSae_Partida producto = new AltaCompraSae_Partida();
            producto.Cantidad = 1;
            producto.NumeroAlmacen = CompraSae.NumeroAlmacen;
            producto.Descuento = CompraSae.DescuentoSugerido;
            CompraSae.Partidas.Add(producto);
        }
    }
}
