/*
 * Searches and reads the ERP table clienteerp. The name, key and combined filters all match
 * case-insensitively with ILIKE against %text%. The other two lookups fetch a single value with
 * scalar: a head office's key by RFC, and a customer's type by key.
 */
using Model.Entities;
using Model.Shared;
using System.Collections.Generic;

namespace Model.Concrete
{
    /// <summary>
    /// The ERP's customers (table clienteerp).
    /// </summary>
    public class SqlClienteErpRepository : SqlPersonaRepository<ClienteErp>
    {
        public SqlClienteErpRepository(ISqlConnectionDB connection) : base(connection, c => c.ERP, "clienteerp") { }

        public List<ClienteErp> searchNombre(string nombre)
        {
            // The text is wrapped in %, so an empty name matches every customer.
            return query<ClienteErp>("SELECT * FROM clienteerp WHERE NOMBRESAE ILIKE @p0 ORDER BY NOMBRESAE", "%" + nombre + "%");
        }

        public List<ClienteErp> searchClave(string clave)
        {
            return query<ClienteErp>("SELECT * FROM clienteerp WHERE CLAVE ILIKE @p0 ORDER BY CLAVE", "%" + clave + "%");
        }

        /// <summary>The key of the head office (matriz) with this RFC, "" when there is none.</summary>
        public string getMatriz(string rfc)
        {
            // Both sides are trimmed, so RFCs padded with spaces still match. When several head
            // offices share one RFC, the lowest key wins; when there is none, the result is "".
            return (string)scalar("SELECT CLAVE FROM clienteerp WHERE TRIM(RFC) = TRIM(@p0) AND TIPO_EMPRESA = @p1 ORDER BY CLAVE LIMIT 1",
                                  rfc, ClienteErp.TIPO_MATRIZ) ?? "";
        }

        public List<ClienteErp> filter(string texto)
        {
            // The one parameter is tested against both the key and the name.
            return query<ClienteErp>("SELECT * FROM clienteerp WHERE CLAVE ILIKE @p0 OR NOMBRE ILIKE @p0 ORDER BY CLAVE", "%" + texto + "%");
        }

        public string getTipoCliente(string claveClienteSae)
        {
            return (string)scalar("SELECT TIPO_CLIENTE FROM clienteerp WHERE CLAVE = @p0", claveClienteSae);
        }
    }
}
