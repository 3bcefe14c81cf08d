/*
 * Searches the accounts of the COI system in its Firebird database. On each call it reads the COI
 * connection settings from XmlDatabaseConfigRepository and builds a connection string from them.
 * It then runs one parameterised query and returns the matching accounts ordered by account
 * number.
 */
using FirebirdSql.Data.FirebirdClient;
using Model.Entities;
using System.Collections.Generic;

namespace Model.Concrete
{
    /// <summary>
    /// The accounts of the COI accounting system, read from its Firebird database (settings section COI).
    /// </summary>
    public class FireBirdCuentaCOIRepository
    {
        /// <summary>The accounts whose number or name holds the text, ignoring case.</summary>
        public List<CuentaCOI> search(string texto)
        {
            ConexionBD db = new XmlDatabaseConfigRepository().get().COI;
            var builder = new FbConnectionStringBuilder
            {
                DataSource = db.Servidor,
                Port = db.Puerto,
                Database = db.BaseDeDatos,
                UserID = db.Usuario,
                Password = db.Password
            };
            var cuentas = new List<CuentaCOI>();
            using (var cn = new FbConnection(builder.ConnectionString))
            using (var cmd = new FbCommand("SELECT NUM_CTA, NOMBRE, TIPO FROM CUENTAS " +
                                           "WHERE NUM_CTA LIKE @p0 OR UPPER(NOMBRE) LIKE UPPER(@p0) ORDER BY NUM_CTA", cn))
            {
                // The text is wrapped in % so it matches anywhere in the value; empty text matches
                // every account. The single @p0 parameter serves both the number and the name
                // conditions.
                cmd.Parameters.AddWithValue("@p0", "%" + texto + "%");
                cn.Open();
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                        cuentas.Add(new CuentaCOI { Num_cta = reader.GetString(0), Nombre = reader.GetString(1), Tipo = reader.GetString(2) });
                }
            }
            // An empty list means no account matched.
            return cuentas;
        }
    }
}
