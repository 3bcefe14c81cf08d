using Model.Abstract;
using Model.Concrete;
using Model.Entities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Controller
{
    /// <summary>
    /// Applies here the product changes queued by the Arsis point of sale: a new product is registered, a new price
    /// replaces the public price. Each change is applied once and then recorded as processed.
    /// </summary>
    public class ControllerHistorialArsisProdChanges
    {
        private readonly SqlTEMP_PROD_CHANGESRepository cambiosRepository;
        private readonly SqlRegistroReplicaArsisProdChangesRepository replicaRepository;
        private readonly IProductoCambioPrecioRepository productoRepository;

        public ControllerHistorialArsisProdChanges(SqlTEMP_PROD_CHANGESRepository cambiosRepository,
                                                   SqlRegistroReplicaArsisProdChangesRepository replicaRepository,
                                                   IProductoCambioPrecioRepository productoRepository)
        {
            this.cambiosRepository = cambiosRepository;
            this.replicaRepository = replicaRepository;
            this.productoRepository = productoRepository;
        }

        /// <summary>The changes queued from that day on.</summary>
        public IEnumerable<TEMP_PROD_CHANGES> getRegistrosDesdeArsis(DateTime desde)
        {
            return cambiosRepository.getDesde(desde);
        }

        /// <summary>The replication record of a change; one marked not processed when it has none.</summary>
        public RegistroReplicaArsisProdChanges getRegistroHistorial(TEMP_PROD_CHANGES cambio)
        {
            return replicaRepository.getBy(cambio.ID)
                   ?? new RegistroReplicaArsisProdChanges { IdTempProdChanges = cambio.ID, Procesado = RegistroReplicaArsisProdChanges.NO_PROCESADO };
        }

        public bool procesado(TEMP_PROD_CHANGES cambio)
        {
            return getRegistroHistorial(cambio).Procesado == RegistroReplicaArsisProdChanges.PROCESADO;
        }

        /// <summary>Applies one change and records it as processed; false when it could not be applied.</summary>
        public bool procesar(TEMP_PROD_CHANGES cambio)
        {
            try
            {
                if (cambio.TYPE == TEMP_PROD_CHANGES.ID_TYPE_ALTA_PRODUCTO)
                    productoRepository.altaProducto(cambio.CODE, cambio.DESCRIPTION, cambio.PRICE);
                else if (cambio.TYPE == TEMP_PROD_CHANGES.ID_TYPE_CAMBIO_PRECIO)
                    productoRepository.cambiarPrecio(cambio.CODE, cambio.PRICE);
                else
                    return false;
                replicaRepository.insert(new RegistroReplicaArsisProdChanges
                {
                    IdTempProdChanges = cambio.ID,
                    Procesado = RegistroReplicaArsisProdChanges.PROCESADO,
                    Fecha = DateTime.Now
                });
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>Applies the changes not yet processed, in order; returns how many were applied.</summary>
        public int procesar(List<TEMP_PROD_CHANGES> cambios)
        {
            return cambios.Where(c => !procesado(c)).Count(procesar);
        }
    }
}
