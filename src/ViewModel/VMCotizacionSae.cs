/*
 * Prepares a sales quotation, either from an existing quotation record with its client and seller
 * or built row by row. Saving needs a client key, a seller key and at least one line. ExistProduct
 * flags a product key that appears on more than one line.
 */
using System.Collections.Generic;
using System.Linq;
using Model.Entities;

namespace Sylania.ViewModel
{
    public class VMCotizacionSae : IVMBaseDocumentoFacturaSae
    {
        public VMCotizacionSae()
        {
            CotizacionSae = new AltaCotizacionSae();
        }

        public VMCotizacionSae(FACTC factC, ClienteSae cliente, VEND vendedor) : this()
        {
           
            CotizacionSae.copyFrom(factC, cliente, vendedor);
            this.IsModeUpdate = true;
        }

        public bool IsModeUpdate { get; set; }

        public AltaCotizacionSae CotizacionSae { get; set; }

        public void addPartidas(List<PAR_FACTC> partidas)
        {
            foreach (PAR_FACTC p in partidas)
            {
                CotizacionSae.Partidas.Add(AltaCotizacionSae_Partida.FromPartidaFactC(p));
            }
        }

        public void addCliente(ClienteSae cliente)
        {
            CotizacionSae.setCliente(cliente);
        }

        public void addVendedor(VEND vend)
        {
            CotizacionSae.setVendedor(vend);
        }

        public void addProducto()
        {
            // The new row is added with no warehouse, quantity or discount preset here.
            AltaCotizacionSae_Partida producto = new AltaCotizacionSae_Partida();
            CotizacionSae.Partidas.Add(producto);
        }

        public bool IsValidForSave()
        {
            bool valid = true;
            valid = !string.IsNullOrEmpty(CotizacionSae.ClaveCliente);
            valid = valid && !string.IsNullOrEmpty(CotizacionSae.ClaveVendedor);
            valid = valid && CotizacionSae.Partidas.Count > 0;
            return valid;
        }

        public bool ValidLastProduct()
        {
            // An empty quotation passes; otherwise the last row must be assigned.
            bool valid = false;
            if (CotizacionSae.Partidas.Count == 0)
            {
                valid = true;
            }
            else
            {
                IDocumentoBaseFactura_Partida lastProductoEnLista = CotizacionSae.Partidas.LastOrDefault();
                valid = lastProductoEnLista.IsAssigned;
            }
            return valid;
        }

        public IDocumentoBaseFactura DocumentoSae
        {
            get { return CotizacionSae; }
        }

        public bool ExistProduct(string clave)
        {
            bool exist = false;
            // Rows with a null Producto count as non-matching.
            int count = this.CotizacionSae.Partidas.Where(p => p.Producto?.Equals(clave)?? false).Count();
            // A key on a single row gives 1 and false; the same key on two rows gives 2 and true.
            if (count > 1)
            {
                exist = true;
            }
            return exist;
        }
    }
}
