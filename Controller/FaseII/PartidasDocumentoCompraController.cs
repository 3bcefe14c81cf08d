using Model.Concrete;

namespace Controller.FaseII
{
    /// <summary>The line grid of the purchase documents: whether a product key exists, and in a warehouse.</summary>
    public class PartidasDocumentoCompraController
    {
        private static readonly PartidasDocumentoCompraController instance = new PartidasDocumentoCompraController();

        public static PartidasDocumentoCompraController getInstance() => instance;

        public bool existArticuloEnAlmacen(string clave, int almacen) => new SqlInventarioSaeRepository().existEnAlmacen(clave, almacen);

        public bool existClaveProducto(string clave) => !string.IsNullOrEmpty(clave) && new SqlInventarioSaeRepository().existClave(clave);
    }
}
