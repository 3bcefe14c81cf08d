using Model.Abstract;
using Model.Entities;
using System.Collections.Generic;

namespace Controller
{
    /// <summary>
    /// Catalogue controller for Esquema. It adds one read of every record through the repository
    /// that its base class keeps.
    /// </summary>
    public class EsquemaController : CatalogoController<Esquema>
    {
        public EsquemaController(IEsquemaRepository repository) : base(repository) { }

        public IEnumerable<Esquema> getEsquema()
        {
            return repository.getAll();
        }
    }
}
