using Model.Entities;
using Model.Shared;
using System.Collections.Generic;

namespace Model.Concrete
{
    public class SqlBitacoraRepository : SqlRepository
    {
        public SqlBitacoraRepository(ISqlConnectionDB connection = null) : base(connection, c => c.ERP) { }

        public IEnumerable<RegistroBitacora> getRegistros()
        {
            return query<RegistroBitacora>("SELECT claveprincipal, descripcion, usuario, fecha FROM bitacora ORDER BY fecha DESC");
        }
    }
}
