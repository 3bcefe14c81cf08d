using Model.Concrete;
using Model.Entities;
using Npgsql;
using System;

namespace Tests
{
    /// <summary>Runs SQL straight on a database of the settings, to put in or read back the rows a test needs.</summary>
    public static class Db
    {
        public static object Scalar(Func<Configuracion, ConexionBD> seccion, string sql, params object[] args)
        {
            using (var cn = new NpgsqlConnection(XmlDatabaseConfigRepository.connectionString(seccion)))
            {
                cn.Open();
                using (var cmd = new NpgsqlCommand(sql, cn))
                {
                    for (int i = 0; i < args.Length; i++)
                        cmd.Parameters.AddWithValue("p" + i, args[i] ?? DBNull.Value);
                    return cmd.ExecuteScalar();
                }
            }
        }

        public static object Erp(string sql, params object[] args) => Scalar(c => c.ERP, sql, args);
    }
}
