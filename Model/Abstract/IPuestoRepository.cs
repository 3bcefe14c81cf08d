/*
 * Lists all Puesto entries, with no filtering or lookup.
 */
using Model.Entities;
using System.Collections.Generic;

namespace Model.Abstract
{
    public interface IPuestoRepository
    {
        IEnumerable<Puesto> getAll();
    }
}
