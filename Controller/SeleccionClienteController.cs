using Model.Concrete;
using Model.Entities;
using System.Collections.Generic;

namespace Controller
{
    /// <summary>
    /// Finds ERP customers by part of their name or key, to pick one.
    /// </summary>
    public class SeleccionClienteController
    {
        private readonly SqlClienteErpRepository repository;

        public SeleccionClienteController(SqlClienteErpRepository repository)
        {
            this.repository = repository;
        }

        public List<ClienteErp> searchClientesNombre(string nombre)
        {
            return repository.searchNombre(nombre);
        }

        public List<ClienteErp> searchClientesClave(string clave)
        {
            return repository.searchClave(clave);
        }
    }
}
