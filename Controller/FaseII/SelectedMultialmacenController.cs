using Model.ConcreteSae7;
using Model.Entities;
using System.Collections.Generic;

namespace Controller.FaseII
{
    /// <summary>The warehouse picker.</summary>
    public class SelectedMultialmacenController
    {
        private readonly SqlALMACENESRepository repository;

        public SelectedMultialmacenController(SqlALMACENESRepository repository)
        {
            this.repository = repository;
        }

        public IEnumerable<ALMACENES> getAlmacenes() => repository.getAll();
    }
}
