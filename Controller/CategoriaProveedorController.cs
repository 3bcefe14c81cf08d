/*
 * Supplier categories for the pickers: the whole list from getCategorias, and the text filter
 * inherited from the base.
 */
using Model.Abstract;
using Model.Entities;
using System.Collections.Generic;

namespace Controller
{
    public class CategoriaProveedorController : CatalogoController<CategoriaProveedor>
    {
        public CategoriaProveedorController(ICategoriaProveedorRepository repository) : base(repository) { }

        public IEnumerable<CategoriaProveedor> getCategorias()
        {
            return repository.getAll();
        }
    }
}
