/*
 * Reads and writes ERP users: stored passwords of active users, id lookups, listings and saves.
 * save chooses insert or update by whether the user already has an id.
 */
using Model.Abstract;
using Model.Entities;
using Model.Shared;
using System.Collections.Generic;

namespace Model.Concrete
{
    public class SqlUsuarioRepository : SqlRepository, IUsuarioRepository
    {
        /// <summary>
        /// Shared column list; the password column is left out, so loaded users do not carry it.
        /// </summary>
        private const string SELECT = "SELECT id, name, nombre, apellidopaterno, apellidomaterno, puesto, modulos, estatus FROM usuario ";

        public SqlUsuarioRepository(ISqlConnectionDB connection) : base(connection, c => c.ERP) { }

        public string getPassword(string name)
        {
            // Matches only users whose status equals Usuario.ACTIVO; no match gives null.
            return (string)scalar("SELECT password FROM usuario WHERE name = @p0 AND estatus = @p1", name, Usuario.ACTIVO);
        }

        public int getId(string name)
        {
            // A missing name makes scalar null, the int? cast stays null and the method returns 0.
            return (int?)scalar("SELECT id FROM usuario WHERE name = @p0", name) ?? 0;
        }

        public Usuario getById(int id)
        {
            return first<Usuario>(SELECT + "WHERE id = @p0", id);
        }

        public IEnumerable<Usuario> getAll()
        {
            return query<Usuario>(SELECT + "ORDER BY name");
        }

        public void save(Usuario u)
        {
            // Nine values in one array: the insert uses @p0 to @p7, and only the update uses u.Id
            // as @p8.
            object[] values = { u.Name, u.Password, u.Nombre, u.ApellidoPaterno, u.ApellidoMaterno, u.Puesto, u.Modulos, u.Estatus, u.Id };
            // Id 0 marks a new user; the insert's RETURNING id is stored back into u.Id.
            if (u.Id == 0)
                u.Id = (int)scalar("INSERT INTO usuario (name, password, nombre, apellidopaterno, apellidomaterno, puesto, modulos, estatus) " +
                                   "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7) RETURNING id", values);
            else
                execute("UPDATE usuario SET name = @p0, password = @p1, nombre = @p2, apellidopaterno = @p3, apellidomaterno = @p4, " +
                        "puesto = @p5, modulos = @p6, estatus = @p7 WHERE id = @p8", values);
        }

        public bool update(Usuario u)
        {
            // Changes only the name fields, leaving password, position, modules and status as they
            // are; true when a row changed.
            return execute("UPDATE usuario SET name = @p0, nombre = @p1, apellidopaterno = @p2, apellidomaterno = @p3 WHERE id = @p4",
                           u.Name, u.Nombre, u.ApellidoPaterno, u.ApellidoMaterno, u.Id) > 0;
        }

        public bool updatePassword(int id, string encrypted)
        {
            // Stores the value exactly as passed; true when the id matched a row.
            return execute("UPDATE usuario SET password = @p0 WHERE id = @p1", encrypted, id) > 0;
        }
    }
}
