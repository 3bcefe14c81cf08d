/*
 * Reads a single SAE customer from CLIE by its exact key, filling only CLAVE, NOMBRE and RFC.
 */
using Model.Entities;
using Model.Shared;

namespace Model.Concrete
{
    /// <summary>
    /// The SAE customers (CLIE).
    /// </summary>
    public class SqlClienteRepository : SqlRepository
    {
        public SqlClienteRepository(ISqlConnectionDB connection = null) : base(connection, c => c.SAE) { }

        public ClienteSae getBy(string clave)
        {
            return first<ClienteSae>("SELECT CLAVE, NOMBRE, RFC FROM CLIE WHERE CLAVE = @p0", clave);
        }
    }
}
