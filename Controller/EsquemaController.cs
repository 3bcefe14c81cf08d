using Model.Abstract;
using Model.Entities;
using System.Collections.Generic;

namespace Controller
{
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
            return repository.filter(texto);
        }
    }
}
