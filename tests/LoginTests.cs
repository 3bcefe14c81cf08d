/*
 * Tests sign-in through LoginController: Exist checks a name and password pair, and getId followed
 * by getById loads the session user.
 */
using Controller;
using Model.Concrete;
using Model.Entities;
using Xunit;

namespace Tests
{
    /// <summary>Sign in, through LoginController built as Login.xaml.cs builds it.</summary>
    public class LoginTests
    {
        /// <summary>
        /// A repository is built with a null argument, as the sign-in window does.
        /// </summary>
        private static LoginController controller() =>
            new LoginController(new SqlUsuarioRepository(null), new SqlEncryptMethod(), new SqlSessionRepository());

        [Fact]
        public void RightPasswordSignsInAndLoadsTheUser()
        {
            var login = controller();
            var usuario = new Usuario { Name = "sistemas", Password = "sistemas" };

            Assert.True(login.Exist(usuario));
            Usuario sesion = login.getById(login.getId(usuario.Name));
            Assert.Equal("sistemas", sesion.Name);
            Assert.Equal("Administrador", sesion.Puesto);
            // The loaded user comes back with an empty password.
            Assert.Empty(sesion.Password);
        }

        [Fact]
        public void WrongPasswordOrUnknownUserIsRefused()
        {
            var login = controller();
            Assert.False(login.Exist(new Usuario { Name = "sistemas", Password = "otra" }));
            Assert.False(login.Exist(new Usuario { Name = "nadie", Password = "sistemas" }));
            // An unknown name's id loads no user.
            Assert.Null(login.getById(login.getId("nadie")));
        }
    }
}
