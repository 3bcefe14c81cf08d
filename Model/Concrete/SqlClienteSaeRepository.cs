/*
 * Reads SAE customers from CLIE through one shared column list, and adjusts a customer's balance.
 * Listing and filtering return rows ordered by key; get returns the single row for an exact key.
 */
using Model.Entities;
using Model.Shared;
using System.Collections.Generic;

namespace Model.Concrete
{
    /// <summary>
    /// The clients of SAE (CLIE).
    /// </summary>
    public class SqlClienteSaeRepository : SqlRepository
    {
        /// <summary>
        /// The trailing space lets WHERE and ORDER BY clauses be appended directly.
        /// </summary>
        private const string CLIENTE = "SELECT CLAVE, STATUS, NOMBRE, RFC, LIMCRED, CON_CREDITO, SALDO FROM CLIE ";

        public SqlClienteSaeRepository(ISqlConnectionDB connection = null) : base(connection, c => c.SAE) { }

        public List<ClienteSae> getAll()
        {
            return query<ClienteSae>(CLIENTE + "ORDER BY CLAVE");
        }

        /// <summary>Clients whose key or name holds the text.</summary>
        public List<ClienteSae> filter(string texto)
        {
            return query<ClienteSae>(CLIENTE + "WHERE CLAVE ILIKE @p0 OR NOMBRE ILIKE @p0 ORDER BY CLAVE", "%" + texto + "%");
        }

        public ClienteSae get(string clave)
        {
            return first<ClienteSae>(CLIENTE + "WHERE CLAVE = @p0", clave);
        }

        public void actualizarSaldo(string clave, double importe)
        {
            // Adds importe to the stored balance in the database. A negative importe lowers it,
            // and a key that matches no row changes nothing.
            execute("UPDATE CLIE SET SALDO = SALDO + @p1 WHERE CLAVE = @p0", clave, importe);
        }
    }
}
