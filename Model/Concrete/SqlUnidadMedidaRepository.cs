/*
 * A unit-of-measure catalogue on the ERP database, built entirely on the shared catalogue base.
 */
using Model.Abstract;
using Model.Entities;
using Model.Shared;

namespace Model.Concrete
{
    public class SqlUnidadMedidaRepository : SqlCatalogoRepository<UnidadMedida>, IUnidadMedidaRepository
    {
        /// <summary>
        /// Passes the catalogue query and the column names clave, descripcion and id to that base.
        /// </summary>
        public SqlUnidadMedidaRepository(ISqlConnectionDB connection = null)
            : base(connection, c => c.ERP, "SELECT clave, descripcion FROM unidadmedida", "clave", "descripcion", "id") { }
    }
}
