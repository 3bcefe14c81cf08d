/*
 * A lazily created single instance that reads the first transfer-settings record and saves changes
 * to it. Save failures go to the inherited log.
 */
using Model.Concrete;
using Model.Entities;

namespace Controller.FaseII
{
    /// <summary>Reads and saves the transfers' folio counters.</summary>
    public class ConfiguracionModuloTraspasosController : ControllerBase
    {
        private static ConfiguracionModuloTraspasosController instance;
        private readonly SqlConfiguracionModuloTraspasosRepository repository = new SqlConfiguracionModuloTraspasosRepository();

        public static ConfiguracionModuloTraspasosController getInstance()
        {
            return instance ?? (instance = new ConfiguracionModuloTraspasosController());
        }

        public ConfiguracionModuloTraspasos getFirst()
        {
            // Not wrapped in intentar, so a read error reaches the caller directly.
            return repository.getFirst();
        }

        public bool saveOrUpdate(ConfiguracionModuloTraspasos configuracion)
        {
            // When saveOrUpdate throws, intentar returns false and keeps the message for getLog.
            return intentar(() => repository.saveOrUpdate(configuracion));
        }
    }
}
