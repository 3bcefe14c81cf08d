using Model.Entities;
using Model.Mock;
using System.Collections.Generic;
using System.Linq;

namespace Controller.FaseII
{
    /// <summary>
    /// The sale types, and the one a customer category sells by (null for none).
    /// </summary>
    public class TipoVentaController
    {
        private readonly MockTipoVentaRepository repository;

        public TipoVentaController(MockTipoVentaRepository repository)
        {
            this.repository = repository;
        }

        public IEnumerable<TipoVenta> getTipos()
        {
            return repository.getAll();
        }

        public TipoVenta getTipoVenta(int claveTipoCliente)
        {
            return repository.getAll().FirstOrDefault(t => t.Clave == claveTipoCliente);
        }
    }
}
