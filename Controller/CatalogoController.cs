using Model.Abstract;
using System.Collections.Generic;

namespace Controller
{
    /// <summary>Base of the pickers' controllers: a catalogue listed whole or filtered by a text.</summary>
    public abstract class CatalogoController<T>
    {
        protected readonly ICatalogoRepository<T> repository;

        protected CatalogoController(ICatalogoRepository<T> repository)
        {
            this.repository = repository;
        }

        /// <summary>The rows whose key or description holds the text.</summary>
        public IEnumerable<T> filter(string texto)
        {
            return repository.filter(texto);
        }
    }
}
