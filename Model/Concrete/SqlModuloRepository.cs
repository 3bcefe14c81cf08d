/*
 * Lists the ERP modules that belong to one dashboard, matched by its exact name and ordered by id
 * so the list keeps a stable order.
 */
using Model.Abstract;
using Model.Entities;
using Model.Shared;
using System.Collections.Generic;

namespace Model.Concrete
{
    public class SqlModuloRepository : SqlRepository, IModuloRepository
    {
        public SqlModuloRepository(ISqlConnectionDB connection = null) : base(connection, c => c.ERP) { }

        public IEnumerable<Modulo> getByDashboard(string dashboard)
        {
            return query<Modulo>("SELECT id, nombre, dashboard FROM modulo WHERE dashboard = @p0 ORDER BY id", dashboard);
        }
    }
}
