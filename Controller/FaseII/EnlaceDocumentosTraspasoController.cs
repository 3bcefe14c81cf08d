/*
 * One shared instance, built on the first call to getInstance, holds a single distribution
 * repository. It forwards both lookups to that repository by folio: the current distributions for
 * the folio, and the lines of one as an observable collection for binding.
 */
using Model.Concrete;
using Model.Entities;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Controller.FaseII
{
    /// <summary>Finds the issued distributions from which transfers are made, and their lines.</summary>
    public class EnlaceDocumentosTraspasoController
    {
        private static EnlaceDocumentosTraspasoController instance;
        /// <summary>
        /// Created with the instance and reused by every call, since the instance is never
        /// replaced.
        /// </summary>
        private readonly SqlReparticionMercanciaRepository repository = new SqlReparticionMercanciaRepository();

        public static EnlaceDocumentosTraspasoController getInstance()
        {
            return instance ?? (instance = new EnlaceDocumentosTraspasoController());
        }

        public List<AltaReparticionMercancia> getDocumentosBy(string folio)
        {
            return repository.getVigentesBy(folio);
        }

        public ObservableCollection<AltaReparticionMercancia_Producto> getProductosBy(string folio)
        {
            return repository.getPartidasBy(folio);
        }
    }
}
