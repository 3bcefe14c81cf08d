using Model.Concrete;
using Model.Entities;
using Npgsql;
using System;

namespace Tests
{
    /// <summary>Runs SQL on the test databases: the ERP one (which holds the SAE and Arsis stand-ins) and the branches'.</summary>
    public static class Db
    {
        public static void exec(string sql, params object[] args) => Scalar(c => c.ERP, sql, args);

        public static void execRemoto(string sql, params object[] args) => Scalar(c => c.Sucursales, sql, args);

        public static object scalar(string sql, params object[] args) => Scalar(c => c.ERP, sql, args);

        public static object Scalar(Func<Configuracion, ConexionBD> seccion, string sql, params object[] args)
        {
            using (var cn = new NpgsqlConnection(XmlDatabaseConfigRepository.connectionString(seccion)))
            using (var cmd = new NpgsqlCommand(sql, cn))
            {
                cn.Open();
                for (int i = 0; i < args.Length; i++)
                    cmd.Parameters.AddWithValue("p" + i, args[i] ?? DBNull.Value);
                return cmd.ExecuteScalar();
            }
        }
    }
}
