/*
 * Supplier catalogue on the generic catalogue controller; getProveedores returns everything the
 * base's repository holds.
 */
using Model.Abstract;
using Model.Entities;
using System.Collections.Generic;

namespace Controller
{
    public class ProveedorController : CatalogoController<Proveedor>
    {
        public ProveedorController(IProveedorRepository repository) : base(repository) { }

        public IEnumerable<Proveedor> getProveedores()
        {
            return repository.getAll();
        }
    }
}
