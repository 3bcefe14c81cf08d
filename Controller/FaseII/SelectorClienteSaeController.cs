using Model.Concrete;
using Model.Entities;
using System.Collections.Generic;

namespace Controller.FaseII
{
    /// <summary>
    /// Picks a SAE client: all, those matching a text, or one by key (null when there is none).
    /// </summary>
    public class SelectorClienteSaeController
    {
        private readonly SqlClienteSaeRepository repository;

        public SelectorClienteSaeController(SqlClienteSaeRepository repository)
        {
            this.repository = repository;
        }

        public IEnumerable<ClienteSae> getClientes()
        {
            return repository.getAll();
        }

        public IEnumerable<ClienteSae> filter(string texto)
        {
            return repository.filter(texto);
        }

        public ClienteSae getCliente(string clave)
        {
            return repository.get(clave);
        }
    }
}
