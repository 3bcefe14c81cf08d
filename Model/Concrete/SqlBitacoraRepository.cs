using Model.Entities;
using Model.Shared;
using System.Collections.Generic;

namespace Model.Concrete
{
    /// <summary>The log: what the history recorded (product registrations, price changes, purchase orders), newest first.</summary>
    public class SqlBitacoraRepository : SqlRepository
    {
        public SqlBitacoraRepository(ISqlConnectionDB connection = null) : base(connection, c => c.ERP) { }

        public IEnumerable<RegistroBitacora> getRegistros()
        {
            return query<RegistroBitacora>("SELECT clave AS claveprincipal, tipo AS descripcion, usuario, fecha FROM registrohistorial ORDER BY fecha DESC, id DESC");
        }
    }
}
