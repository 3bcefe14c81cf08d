using Model.Concrete;
using Model.Entities;
using Npgsql;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Model.Shared
{
    /// <summary>
    /// Base of the Sql…Repository classes. Handed a shared connection, a repository runs its SQL there and never
    /// commits or closes it; handed null, it opens a connection of its own from the settings for each call.
    /// Values go to the SQL as parameters @p0, @p1...; rows come back as entities whose members carry the
    /// columns' names.
    /// </summary>
    public abstract class SqlRepository
    {
        protected readonly ISqlConnectionDB shared;
        private readonly Func<Configuracion, ConexionBD> seccion;

        protected SqlRepository(ISqlConnectionDB shared, Func<Configuracion, ConexionBD> seccion)
        {
            this.shared = shared;
            this.seccion = seccion;
        }

        protected T run<T>(string sql, object[] args, Func<NpgsqlCommand, T> work)
        {
            if (shared != null)
                return withCommand(shared.Connection, shared.Transaction, sql, args, work);
            using (var cn = new NpgsqlConnection(XmlDatabaseConfigRepository.connectionString(seccion)))
            {
                cn.Open();
                return withCommand(cn, null, sql, args, work);
            }
        }

        private static T withCommand<T>(NpgsqlConnection cn, NpgsqlTransaction tx, string sql, object[] args, Func<NpgsqlCommand, T> work)
        {
            using (var cmd = new NpgsqlCommand(sql, cn, tx))
            {
                for (int i = 0; i < args.Length; i++)
                    cmd.Parameters.AddWithValue("p" + i, args[i] ?? DBNull.Value);
                return work(cmd);
            }
        }

        protected List<T> query<T>(string sql, params object[] args) where T : new()
        {
            return run(sql, args, cmd =>
            {
                using (var reader = cmd.ExecuteReader())
                {
                    var rows = new List<T>();
                    while (reader.Read())
                        rows.Add(map<T>(reader));
                    return rows;
                }
            });
        }

        protected T first<T>(string sql, params object[] args) where T : new()
        {
            return query<T>(sql, args).FirstOrDefault();
        }

        protected int execute(string sql, params object[] args)
        {
            return run(sql, args, cmd => cmd.ExecuteNonQuery());
        }

        protected object scalar(string sql, params object[] args)
        {
            return run(sql, args, cmd =>
            {
                object value = cmd.ExecuteScalar();
                return value is DBNull ? null : value;
            });
        }

        /// <summary>Copies each column into the writable member of the same name, whatever its case.</summary>
        private static T map<T>(IDataRecord record) where T : new()
        {
            var item = new T();
            var properties = typeof(T).GetProperties().Where(p => p.CanWrite)
                                      .ToDictionary(p => p.Name, StringComparer.OrdinalIgnoreCase);
            for (int i = 0; i < record.FieldCount; i++)
            {
                if (record.IsDBNull(i) || !properties.TryGetValue(record.GetName(i), out var property))
                    continue;
                Type type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                object value = record.GetValue(i);
                property.SetValue(item, type.IsInstanceOfType(value) ? value : Convert.ChangeType(value, type));
            }
            return item;
        }
    }
}
