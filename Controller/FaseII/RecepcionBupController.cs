using Model.Concrete;
using Model.Entities;
using System.Collections.Generic;

namespace Controller.FaseII
{
    /// <summary>Downloads the central server's bulletins and stores each one here once, under its own folio.</summary>
    public class RecepcionBupController : ControllerBase
    {
        private static RecepcionBupController instance;

        public static RecepcionBupController getInstance()
        {
            return instance ?? (instance = new RecepcionBupController());
        }

        public IEnumerable<BoletinUnico> getFromRemote()
        {
            return SqlBoletinUnicoRepository.remoto().getAll();
        }

        /// <summary>Stores the bulletin; on failure appends the reason to errors.</summary>
        public bool save(BoletinUnico boletin, ref string errors)
        {
            bool ok;
            if (new SqlBoletinUnicoRepository().existFolio(boletin.Folio))
            {
                fallar("El boletín " + boletin.Folio + " ya fue recibido.");
                ok = false;
            }
            else
                ok = enTransaccion(c => new SqlBoletinUnicoRepository(c).save(boletin));
            if (!ok)
                errors += getLog() + "\n";
            return ok;
        }
    }
}
