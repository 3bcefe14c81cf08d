using Model.ConcreteSae7;
using Model.Entities;
using System.Collections.Generic;

namespace Controller.FaseII
{
    /// <summary>
    /// Picks a SAE seller: all, those matching a text, or one by key (null when there is none).
    /// </summary>
    public class SelectorVendorController
    {
        private readonly SqlVENDRepository repository;

        public SelectorVendorController(SqlVENDRepository repository)
        {
            this.repository = repository;
        }

        public IEnumerable<VEND> getVendedores()
        {
            return repository.getAll();
        }

        public IEnumerable<VEND> filter(string texto)
        {
            return repository.filter(texto);
        }

        public VEND getVendedor(string clave)
        {
            return repository.get(clave);
        }
    }
}
