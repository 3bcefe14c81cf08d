/*
 * Product and service codes for the pickers: getCodigos lists them all, and the inherited filter
 * narrows them by text.
 */
using Model.Abstract;
using Model.Entities;
using System.Collections.Generic;

namespace Controller
{
    public class CodigoProdServController : CatalogoController<CodigoProdServ>
    {
        public CodigoProdServController(ICodigoProdServRepository repository) : base(repository) { }

        public IEnumerable<CodigoProdServ> getCodigos()
        {
            return repository.getAll();
        }
    }
}
