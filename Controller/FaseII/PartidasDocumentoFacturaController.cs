/*
 * Each call to getInstance builds a new controller bound to the given document, so nothing is
 * shared between documents. Both checks go straight to the inventory repository owned by that
 * controller.
 */
using Model.Concrete;
using Model.Entities;

namespace Controller.FaseII
{
    /// <summary>
    /// Checks the products typed into the lines of a sales document against SAE's inventory.
    /// </summary>
    public class PartidasDocumentoFacturaController
    {
        private readonly SqlInveRepository inventario = new SqlInveRepository();

        /// <summary>
        /// Only set by getInstance; neither check here reads it.
        /// </summary>
        public IDocumentoBaseFactura Documento { get; private set; }

        public static PartidasDocumentoFacturaController getInstance(IDocumentoBaseFactura documento)
        {
            return new PartidasDocumentoFacturaController { Documento = documento };
        }

        public bool existArticuloEnAlmacen(string producto, int almacen)
        {
            return inventario.existEnAlmacen(producto, almacen);
        }

        public bool existClaveProducto(string producto)
        {
            return inventario.exist(producto);
        }
    }
}
