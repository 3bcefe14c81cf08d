using Model.Concrete;

namespace Controller.FaseII
{
    /// <summary>Linking a distribution to purchase orders: the same lookups as linking a purchase (the supplier, its open orders, their lines).</summary>
    public class EnlaceDocumentosReparticionMercanciaController : EnlaceDocumentosCompraController
    {
        public EnlaceDocumentosReparticionMercanciaController(SqlProveedorRepository proveedorRepository, SqlOrdenCompraRepository ordenRepository)
            : base(proveedorRepository, ordenRepository)
        {
        }
    }
}
