/*
 * Unit-of-measure catalog controller; getUnidades returns all units from the repository given to
 * the base.
 */
using Model.Abstract;
using Model.Entities;
using System.Collections.Generic;

namespace Controller
{
    public class UnidadMedidaController : CatalogoController<UnidadMedida>
    {
        public UnidadMedidaController(IUnidadMedidaRepository repository) : base(repository) { }

        public IEnumerable<UnidadMedida> getUnidades()
        {
            return repository.getAll();
        }
    }
}
