/*
 * Supplier catalogue shared by every caller. The base receives factories that build the ERP and
 * SAE repositories from a connection, and this class only renames the base's read and import
 * methods. IsAutomatico reads the ProveedorAutomatico setting anew on every read.
 */
using Model.Concrete;
using Model.ConcreteSae7;
using Model.Entities;
using System.Collections.Generic;

namespace Controller
{
    /// <summary>
    /// The supplier catalogue: the ERP's suppliers (proveedorerp) and SAE's (PROV). One instance serves every screen.
    /// </summary>
    public class ProveedorSaeController : CatalogoSaeController<ProveedorErp, ProveedorSae>
    {
        /// <summary>
        /// Created by the static initializer; the private constructor leaves getInstance as the
        /// only way to obtain it.
        /// </summary>
        private static readonly ProveedorSaeController instance = new ProveedorSaeController();

        private ProveedorSaeController() : base(cn => new SqlProveedorErpRepository(cn), cn => new SqlPROVRepository(cn)) { }

        public static ProveedorSaeController getInstance()
        {
            return instance;
        }

        public override bool IsAutomatico
        {
            get { return new SqlConfiguracionRepository().get().ConfiguracionProvClie.ProveedorAutomatico; }
        }

        public IEnumerable<ProveedorErp> getProveedoresErp()
        {
            return getErp();
        }

        public IEnumerable<ProveedorSae> getProveedoresSae()
        {
            return getSae();
        }

        public bool importarProveedor(ProveedorSae proveedor)
        {
            return importar(proveedor);
        }
    }
}
