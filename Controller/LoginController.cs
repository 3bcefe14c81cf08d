/*
 * Signs users in. The typed password is checked against the one stored for that name through the
 * injected matcher, and only on a match is a session started under the id stored for that name.
 * The other methods read users by name or by id.
 */
using Model.Abstract;
using Model.Entities;

namespace Controller
{
    /// <summary>
    /// Signs a user in: checks the name and password against the stored users and records the session.
    /// </summary>
    public class LoginController
    {
        private readonly IUsuarioRepository usuarioRepository;
        private readonly IEncryptMethod encryptMethod;
        private readonly ISessionRepository sessionRepository;

        public LoginController(IUsuarioRepository usuarioRepository, IEncryptMethod encryptMethod, ISessionRepository sessionRepository)
        {
            this.usuarioRepository = usuarioRepository;
            this.encryptMethod = encryptMethod;
            this.sessionRepository = sessionRepository;
        }

        public bool Exist(Usuario usuario)
        {
            // A wrong password returns false before any session call, so a failed sign-in starts
            // no session.
            if (!encryptMethod.matches(usuario.Password, usuarioRepository.getPassword(usuario.Name)))
                return false;
            sessionRepository.start(usuarioRepository.getId(usuario.Name));
            return true;
        }

        public int getId(string name)
        {
            return usuarioRepository.getId(name);
        }

        public Usuario getById(int id)
        {
            return usuarioRepository.getById(id);
        }
    }
}
