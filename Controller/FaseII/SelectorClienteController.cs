/*
 * Reads the ERP's clients, all of them or those matching a text, through the repository passed in.
 * It also asks that repository for the client type the ERP assigns to a given SAE client key.
 */
using Model.Concrete;
using Model.Entities;
using System.Collections.Generic;

namespace Controller.FaseII
{
    /// <summary>
    /// The ERP's clients, and the category the ERP gives a SAE client.
    /// </summary>
    public class SelectorClienteController
    {
        private readonly SqlClienteErpRepository repository;

        public SelectorClienteController(SqlClienteErpRepository repository)
        {
            this.repository = repository;
        }

        public IEnumerable<ClienteErp> getClientes()
        {
            return repository.getAll();
        }

        public IEnumerable<ClienteErp> filter(string texto)
        {
            return repository.filter(texto);
        }

        public string getTipoCliente(string claveClienteSae)
        {
            return repository.getTipoCliente(claveClienteSae);
        }
    }
}
