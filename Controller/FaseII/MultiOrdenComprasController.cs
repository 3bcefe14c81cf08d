using Model.Entities;
using System.Collections.Generic;
using System.Linq;

namespace Controller.FaseII
{
    /// <summary>The orders of the pre-order wizard, one per supplier: saving them all and writing their PDFs.</summary>
    public class MultiOrdenComprasController
    {
        private static readonly MultiOrdenComprasController instance = new MultiOrdenComprasController();

        public static MultiOrdenComprasController getInstance() => instance;

        /// <summary>Saves each order as the order form does, split into with and without IVA.</summary>
        public List<ResultSaveOrdenCompra> saveAll(List<AltaOrdenCompraSae> ordenes, Usuario usuario)
        {
            return ordenes.Select(o => OrdenComprasController.getInstance().splitAndSave(o, usuario)).ToList();
        }

        public bool print(AltaOrdenCompraSae orden, string path) => OrdenComprasController.getInstance().printPdf(orden, path, true);
    }
}
