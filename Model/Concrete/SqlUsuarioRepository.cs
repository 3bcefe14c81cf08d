using Model.Abstract;
using Model.Entities;
using Model.Shared;

namespace Model.Concrete
{
    public class SqlUsuarioRepository : SqlRepository, IUsuarioRepository
    {
        public SqlUsuarioRepository(ISqlConnectionDB connection) : base(connection, c => c.ERP) { }

        public string getPassword(string name)
        {
            return (string)scalar("SELECT password FROM usuario WHERE name = @p0 AND estatus = @p1", name, Usuario.ACTIVO);
        }

        public int getId(string name)
        {
            return (int?)scalar("SELECT id FROM usuario WHERE name = @p0", name) ?? 0;
        }

        public Usuario getById(int id)
        {
            return first<Usuario>("SELECT id, name, nombre, apellidopaterno, apellidomaterno, puesto, modulos, estatus FROM usuario WHERE id = @p0", id);
        }
    }
}
