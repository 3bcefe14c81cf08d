/*
 * Builds one Configuracion by taking the object from the database-config repository and overlaying
 * three sections read through the other repository. Saving hands the same object to both
 * repositories.
 */
using Model.Abstract;
using Model.Entities;

namespace Controller
{
    /// <summary>
    /// The whole configuration: the connections from the XML settings file and the rest from the ERP database.
    /// </summary>
    public class ConfiguracionController
    {
        private readonly IConfiguracionRepository configuracionRepository;
        private readonly IDatabaseConfigRepository databaseConfigRepository;

        public ConfiguracionController(IConfiguracionRepository configuracionRepository, IDatabaseConfigRepository databaseConfigRepository)
        {
            this.configuracionRepository = configuracionRepository;
            this.databaseConfigRepository = databaseConfigRepository;
        }

        public Configuracion getDatosEmpresa()
        {
            // The object returned is this one. Only the three sections below are copied from the
            // other read, so any other value in that object is dropped. A null from either get
            // throws NullReferenceException here.
            Configuracion configuracion = databaseConfigRepository.get();
            Configuracion guardada = configuracionRepository.get();
            configuracion.DatosEmpresa = guardada.DatosEmpresa;
            configuracion.ConfiguracionMultialmacen = guardada.ConfiguracionMultialmacen;
            configuracion.ConfiguracionProvClie = guardada.ConfiguracionProvClie;
            return configuracion;
        }

        public bool update(Configuracion configuracion)
        {
            // The && short-circuits, so the database repository is written only when the first
            // update returns true. Nothing here undoes the first write if the second one fails.
            return configuracionRepository.update(configuracion) && databaseConfigRepository.update(configuracion);
        }
    }
}
