using Model.Entities;
using Model.Shared;
using System.Collections.Generic;

namespace Model.Concrete
{
    /// <summary>
    /// The clients of the ERP's own table (clienteerp).
    /// </summary>
    public class SqlClienteErpRepository : SqlRepository
    {
        public SqlClienteErpRepository(ISqlConnectionDB connection) : base(connection, c => c.ERP) { }

        public List<ClienteErp> getAll()
        {
            return query<ClienteErp>("SELECT CLAVE, NOMBRE, TIPO_CLIENTE FROM clienteerp ORDER BY CLAVE");
        }

        public List<ClienteErp> filter(string texto)
        {
            return query<ClienteErp>("SELECT CLAVE, NOMBRE, TIPO_CLIENTE FROM clienteerp WHERE CLAVE ILIKE @p0 OR NOMBRE ILIKE @p0 ORDER BY CLAVE", "%" + texto + "%");
        }

        /// <summary>The category (TipoCliente.Clasf) of the client whose SAE key is given; null if unknown.</summary>
        public string getTipoCliente(string claveClienteSae)
        {
            return (string)scalar("SELECT TIPO_CLIENTE FROM clienteerp WHERE CLAVE = @p0", claveClienteSae);
        }
    }
}
