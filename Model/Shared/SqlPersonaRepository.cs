using Model.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Model.Shared
{
    /// <summary>
    /// A catalogue table keyed by CLAVE (customers, suppliers, in the ERP or in SAE) whose columns are the
    /// members of T: it lists, finds, inserts and updates whole rows.
    /// </summary>
    public abstract class SqlPersonaRepository<T> : SqlRepository where T : new()
    {
        private static readonly PropertyInfo[] columnas = typeof(T).GetProperties().Where(p => p.CanWrite).ToArray();
        protected readonly string tabla;

        protected SqlPersonaRepository(ISqlConnectionDB connection, Func<Configuracion, ConexionBD> seccion, string tabla) : base(connection, seccion)
        {
            this.tabla = tabla;
        }

        public List<T> getAll()
        {
            return query<T>($"SELECT * FROM {tabla} ORDER BY CLAVE");
        }

        public bool existe(string clave)
        {
            return scalar($"SELECT 1 FROM {tabla} WHERE TRIM(CLAVE) = TRIM(@p0)", clave) != null;
        }

        public bool isEmpty()
        {
            return scalar($"SELECT 1 FROM {tabla} LIMIT 1") == null;
        }

        /// <summary>The greatest numeric key, 0 when there is none.</summary>
        public int maxClave()
        {
            return Convert.ToInt32(scalar($"SELECT COALESCE(MAX(CAST(TRIM(CLAVE) AS integer)), 0) FROM {tabla} WHERE TRIM(CLAVE) ~ '^[0-9]{{1,9}}$'"));
        }

        public bool insert(T registro)
        {
            string sql = $"INSERT INTO {tabla} ({string.Join(", ", columnas.Select(c => c.Name))}) " +
                         $"VALUES ({string.Join(", ", columnas.Select((c, i) => "@p" + i))})";
            return execute(sql, columnas.Select(c => c.GetValue(registro)).ToArray()) == 1;
        }

        /// <summary>Writes every column but those named in omitir into the row of the record's CLAVE.</summary>
        public bool update(T registro, params string[] omitir)
        {
            var cambios = columnas.Where(c => !omitir.Contains(c.Name)).ToList();
            string sql = $"UPDATE {tabla} SET {string.Join(", ", cambios.Select((c, i) => c.Name + " = @p" + i))} " +
                         $"WHERE TRIM(CLAVE) = TRIM(@p{cambios.Count})";
            var valores = cambios.Select(c => c.GetValue(registro)).Concat(new[] { typeof(T).GetProperty("CLAVE").GetValue(registro) });
            return execute(sql, valores.ToArray()) == 1;
        }
    }
}
