using Model.Abstract;
using Model.Entities;
using System.Collections.Generic;
using System.Linq;

namespace Controller
{
    /// <summary>The tax scheme picker: all schemes, or those whose key or description contains a text.</summary>
    public class EsquemaController
    {
        private readonly IEsquemaRepository repository;

        public EsquemaController(IEsquemaRepository repository)
        {
            this.repository = repository;
        }

        public IEnumerable<Esquema> getEsquema()
        {
            return repository.getAll();
        }

        public IEnumerable<Esquema> filter(string texto)
        {
            return repository.getAll().Where(e => (e.Clave + " " + e.Descripcion).IndexOf(texto ?? "", System.StringComparison.OrdinalIgnoreCase) >= 0);
        }
    }
}
