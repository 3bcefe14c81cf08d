using Model.Entities;
using Model.Mock;
using System.Collections.Generic;
using System.Linq;

namespace Controller
{
    /// <summary>
    /// The customer categories, and one by its short key (Clasf; null for none).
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

        public TipoCliente getTipoCliente(string clasf)
        {
            return repository.getAll().FirstOrDefault(t => t.Clasf == clasf);
        }
    }
}
