using Model.Entities;
using Model.Mock;
using System.Collections.Generic;

namespace Controller
{
    /// <summary>
    /// The customer types to pick from.
    /// </summary>
    public class TipoClienteController
    {
        private readonly MockTipoClienteRepository repository;

        public TipoClienteController(MockTipoClienteRepository repository)
        {
            this.repository = repository;
        }

        public IEnumerable<TipoCliente> getTipos()
        {
            return repository.getAll();
        }
    }
}
