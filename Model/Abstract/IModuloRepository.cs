/*
 * Lists the Modulo entries that belong to the dashboard with that name.
 */
using Model.Entities;
using System.Collections.Generic;

namespace Model.Abstract
{
    public interface IModuloRepository
    {
        IEnumerable<Modulo> getByDashboard(string dashboard);
    }
}
