using Model.Concrete;
using Model.Entities;
using System.Collections.Generic;

namespace Controller
{
    /// <summary>The supplier picker: all suppliers, or those whose key or name contains a text.</summary>
    public class ProveedorController
    {
        private readonly SqlProveedorRepository repository;

        public ProveedorController(SqlProveedorRepository repository)
        {
            this.repository = repository;
        }

        public IEnumerable<Proveedor> getProveedores()
        {
            return repository.getAll();
        }

        public IEnumerable<Proveedor> filter(string texto)
        {
            return repository.filter(texto);
        }
    }
}
