/*
 * Passes a third-party type number to the repository and returns the operation rows that it gives
 * for that type.
 */
using Model.Concrete;
using Model.Entities;
using System.Collections.Generic;

namespace Controller
{
    /// <summary>
    /// The DIOT operation types allowed for a third-party type.
    /// </summary>
    public class OperacionesTerceroController
    {
        private readonly SqlOPER_TERCERORepository repository;

        public OperacionesTerceroController(SqlOPER_TERCERORepository repository)
        {
            this.repository = repository;
        }

        public IEnumerable<OPER_TERCERO> getOperaciones(int tipoTercero)
        {
            return repository.getBy(tipoTercero);
        }
    }
}
