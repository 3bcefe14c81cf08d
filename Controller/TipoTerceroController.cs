/*
 * Lists every TIPO_TERCERO row from the repository, unchanged, for a selection list.
 */
using Model.Concrete;
using Model.Entities;
using System.Collections.Generic;

namespace Controller
{
    /// <summary>
    /// The DIOT third-party types to pick from.
    /// </summary>
    public class TipoTerceroController
    {
        private readonly SqlTIPO_TERCERORepository repository;

        public TipoTerceroController(SqlTIPO_TERCERORepository repository)
        {
            this.repository = repository;
        }

        public IEnumerable<TIPO_TERCERO> getTipos()
        {
            return repository.getAll();
        }
    }
}
