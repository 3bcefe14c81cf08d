using Model.Concrete;
using Model.Entities;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Controller.FaseII
{
    /// <summary>
    /// The outgoing transfers that the other branches addressed to this warehouse and that have not been received
    /// here yet, read from the branches' database.
    /// </summary>
    public class TraspasoNotificacionesController
    {
        private static TraspasoNotificacionesController instance;

        public static TraspasoNotificacionesController getInstance()
        {
            return instance ?? (instance = new TraspasoNotificacionesController());
        }

        public IEnumerable<AltaTraspasoSae> getAll()
        {
            var locales = new SqlTraspasoRepository();
            return SqlTraspasoRepository.remoto().getSalidasHacia(ConfiguracionLocal.numeroAlmacen()).Where(t => !locales.existEntrada(t.UUID)).ToList();
        }

        public ObservableCollection<AltaTraspasoSae_Partida> getPartidasRemotas(int id)
        {
            return SqlTraspasoRepository.remoto().getPartidas(id);
        }

        public bool existenNotificaciones()
        {
            return getAll().Any();
        }
    }
}
