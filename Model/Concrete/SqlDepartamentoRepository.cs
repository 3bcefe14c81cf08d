using Model.Entities;
using Model.Shared;
using System.Collections.Generic;

namespace Model.Concrete
{
    /// <summary>
    /// The departments: the product lines of the SAE inventory.
    /// </summary>
    public class SqlDepartamentoRepository : SqlRepository
    {
        public SqlDepartamentoRepository(ISqlConnectionDB connection = null) : base(connection, c => c.SAE) { }

        public IEnumerable<Departamento> getDepartamentos()
        {
            return query<Departamento>("SELECT DISTINCT LIN_PROD AS NumeroDepartamento FROM INVE ORDER BY 1");
        }
    }
}
