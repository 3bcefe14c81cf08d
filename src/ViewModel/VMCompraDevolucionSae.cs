/*
 * Prepares a purchase return document for editing or saving. It is filled in one of three ways:
 * from an existing return record plus its supplier (update mode), from purchases whose lines are
 * copied over tagged with their purchase folio, or from raw return lines. esDevolucionDirecta then
 * tells these apart by whether any line carries a purchase folio. Save readiness only requires a
 * supplier key.
 */
using System.Collections.Generic;
using System.Linq;
using Model.Entities;

namespace Sylania.ViewModel
{
    public class VMCompraDevolucionSae : IVMBaseDocumentoCompraSae
    {
        public bool IsModeUpdate { get; set; }

        public VMCompraDevolucionSae()
        {
            DevolucionSae = new AltaCompraDevolucionSae();
        }

        /// <summary>
        /// this() runs first so DevolucionSae exists before copyFrom fills it.
        /// </summary>
        public VMCompraDevolucionSae(COMPD compD, Model.Entities.Proveedor proveedor) : this()
        {
            DevolucionSae.copyFrom(compD, proveedor);
            IsModeUpdate = true;
        }

        public AltaCompraDevolucionSae DevolucionSae { get; set; }

        public void addCompras(List<AltaCompraSae> compras)
        {
            // Existing lines are dropped, so calling this twice keeps only the second set of
            // purchases.
            DevolucionSae.Partidas.Clear();
            // Sorting is done on a new list, leaving the caller's list order untouched. Header
            // values come from the lowest-folio purchase, or blank text and zero when the list is
            // empty.
            compras = compras.OrderBy(o => o.Folio).ToList();
            AltaCompraSae compra = compras.FirstOrDefault();
            DevolucionSae.EntregarA = compra?.EntregaA ?? "";
            DevolucionSae.DescuentoSugerido = compra?.DescuentoSugerido ?? 0;
            DevolucionSae.ReferenciaProveedor = compra?.ReferenciaProveedor ?? "";
            DevolucionSae.PartidasOriginales = 0;
            foreach (var compraSae in compras)
            {
                foreach (AltaCompraSae_Partida partidaCompra in compraSae.Partidas)
                {
                    AltaCompraDevolucionSae_Partida partida = AltaCompraDevolucionSae_Partida.FromPartidaCompra(partidaCompra, compraSae.Folio);
                    DevolucionSae.Partidas.Add(partida);
                    // PartidasOriginales ends as the number of lines copied from purchases; for
                    // example, two purchases with 3 and 2 lines give 5.
                    DevolucionSae.PartidasOriginales++;
                }
            }
        }

        public void addPartidas(List<PAR_COMPD> partidas)
        {
            foreach (PAR_COMPD p in partidas)
            {
                AltaCompraDevolucionSae_Partida partida = AltaCompraDevolucionSae_Partida.FromPartidaCOMPD(p);
                DevolucionSae.Partidas.Add(partida);
            }
        }

        public void addProveedor(Model.Entities.Proveedor proveedor)
        {
            DevolucionSae.setProveedor(proveedor);
        }

        public bool IsValidForSave()
        {
            bool valid = false;
            valid = !string.IsNullOrEmpty(DevolucionSae.ClaveProveedor);
            return valid;
        }

        public bool ValidLastProduct()
        {
            bool valid = false;
            if (DevolucionSae.Partidas.Count == 0)
            {
                valid = true;
            }
            else
            {
                IDocumentoBaseCompra_Partida lastProductoEnLista = DevolucionSae.Partidas.LastOrDefault();
                valid = lastProductoEnLista.IsAssigned;
            }
            return valid;
        }

        public IDocumentoBaseCompra DocumentoSae
        {
            get { return DevolucionSae; }
        }

        public bool ExistProduct(string clave)
        {
            return false;
        }

        public void addProducto()
        {
            AltaCompraDevolucionSae_Partida producto = new AltaCompraDevolucionSae_Partida();
            // New rows inherit the document's warehouse and suggested discount and start at
            // quantity 1.
            producto.NumeroAlmacen = DevolucionSae.NumeroAlmacen;
            producto.Descuento = DevolucionSae.DescuentoSugerido;
            producto.Cantidad = 1;
            DevolucionSae.Partidas.Add(producto);
        }

        public bool esDevolucionDirecta()
        {
            bool directa = true;
            // True when no line has a purchase folio, including an empty document; a single
            // folio-tagged line makes it false.
            foreach(AltaCompraDevolucionSae_Partida p in DevolucionSae.Partidas)
            {
                if(!string.IsNullOrEmpty(p.FolioCompra))
                {
                    directa = false;
                }
            }
            return directa;
        }
    }

}
