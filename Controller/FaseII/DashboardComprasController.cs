using Model.Concrete;
using Model.Entities;

namespace Controller.FaseII
{
    /// <summary>The purchases workspace: the supplier of the document the user opens.</summary>
    public class DashboardComprasController
    {
        private static readonly DashboardComprasController instance = new DashboardComprasController();

        public static DashboardComprasController getInstance() => instance;

        public Proveedor getProveedor(string clave) => new SqlProveedorRepository().getBy(clave);
    }
}
