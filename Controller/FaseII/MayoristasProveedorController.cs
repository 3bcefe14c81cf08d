using Model.Concrete;
using Model.Entities;
using System.Collections.Generic;

namespace Controller.FaseII
{
    /// <summary>
    /// The general supplier price list (wholesaler 1), imported from the supplier's file.
    /// </summary>
    public class MayoristasProveedorController
    {
        private static readonly MayoristasProveedorController instance = new MayoristasProveedorController();

        public static MayoristasProveedorController getInstance()
        {
            return instance;
        }

        public IEnumerable<MayoristaProveedorProducto> getProductosBy(int mayoristaId)
        {
            return new SqlMayoristaProductoRepository(null).getProveedorBy(mayoristaId);
        }

        /// <summary>Replaces the list with that of the supplier's file, read with wholesaler 1's settings.</summary>
        public bool importar(int mayoristaId, string pathFile)
        {
            return MayoristasController.getInstance().importar(mayoristaId, pathFile);
        }
    }
}
