/*
 * Lists every job position in the ERP table puesto, with id and name only, ordered by id.
 */
using Model.Abstract;
using Model.Entities;
using Model.Shared;
using System.Collections.Generic;

namespace Model.Concrete
{
    public class SqlPuestoRepository : SqlRepository, IPuestoRepository
    {
        public SqlPuestoRepository(ISqlConnectionDB connection = null) : base(connection, c => c.ERP) { }

        public IEnumerable<Puesto> getAll()
        {
            return query<Puesto>("SELECT id, nombre FROM puesto ORDER BY id");
        }
    }
}
