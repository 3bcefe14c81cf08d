/*
 * Records in the ERP database that a user has begun a session.
 */
using Model.Abstract;
using Model.Shared;

namespace Model.Concrete
{
    public class SqlSessionRepository : SqlRepository, ISessionRepository
    {
        public SqlSessionRepository() : base(null, c => c.ERP) { }

        public void start(int idUsuario)
        {
            // The start time comes from the database server's now(), not the client clock.
            execute("INSERT INTO sesion (idusuario, inicio) VALUES (@p0, now())", idUsuario);
        }
    }
}
