/*
 * Checks that the module ids carried by the dashboards' buttons match the modules a signed-in user
 * may open. The tags helper reads each dashboard's XAML from the source tree and pulls out the
 * numeric Tag of every Button, and abre applies the dashboard's permission rule to one tag. The
 * test first checks that every button tag is a module known to UsersController, then saves a user
 * holding modules 1 and 20, signs it in through LoginController and checks which tags it may open.
 */
using Controller;
using Controller.FaseII;
using Model.Concrete;
using Model.Entities;
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    /// <summary>Sign in as LoginValidation does, then the permission check of the dashboards' buttons.</summary>
    public class InicioTests
    {
        /// <summary>The module ids the dashboards' buttons carry in their Tag.</summary>
        private static string[] tags(string dashboard)
        {
            // Starts from the test binaries' folder and climbs one parent at a time until it
            // reaches the folder holding Sylania.slnx, so the XAML is read from the source tree.
            string dir = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "Sylania.slnx")))
                dir = Path.GetDirectoryName(dir);
            string xaml = File.ReadAllText(Path.Combine(dir, "src", "Dashboard", dashboard + ".xaml"));
            // [^>]* also matches line breaks, so attributes spread over several lines still match,
            // but the tag must start with "<Button" followed by a space and the Tag must be all
            // digits; for example, <Button Content="A" Tag="12"> gives "12".
            return Regex.Matches(xaml, "<Button [^>]*Tag=\"(\\d+)\"").Select(m => m.Groups[1].Value).ToArray();
        }

        /// <summary>HelperDashboard's rule: the Tag parsed to an int, checked against the session user.</summary>
        private static bool abre(Usuario usuario, string tag)
        {
            // When the tag is not a number, TryParse leaves permiso at 0, so the check is made for
            // module 0.
            int.TryParse(tag, out int permiso);
            // A missing session user opens nothing.
            return usuario?.HasPermission(permiso) ?? false;
        }

        [Fact]
        public void SignedInUserOpensOnlyTheDashboardModulesItHolds()
        {
            var login = new LoginController(new SqlUsuarioRepository(null), new SqlEncryptMethod(), new SqlSessionRepository());
            var users = UsersController.getInstance();
            // These are all the module Tags the three module lists know; every button tag must be
            // one of them.
            int[] modulos = users.getModulosCedis().Concat(users.getModulosSucursal()).Concat(users.getModulosConsolidado()).Select(m => m.Tag).ToArray();
            string[] cedis = tags("UCDashboardCedis");
            string[] botones = cedis.Concat(tags("UCDashboardSucursal")).Concat(tags("UCDashboardConsolidado")).Concat(tags("UCDashboardAdministrador")).ToArray();
            Assert.Equal(16, cedis.Length);
            Assert.All(botones, tag => Assert.Contains(int.Parse(tag), modulos));

            // The modules are stored as a comma list, so this user holds modules 1 and 20 only.
            users.save(new Usuario { Name = "cajero01", Password = "clave01", Modulos = "1,20", Estatus = Usuario.ACTIVO });
            var pantalla = new Usuario { Name = "cajero01", Password = "clave01" };
            Assert.True(login.Exist(pantalla));
            // As at sign-in, the session user is reloaded by its id rather than taken from the
            // typed values.
            Usuario sesion = login.getById(login.getId(pantalla.Name));

            Assert.True(abre(sesion, "1"));
            Assert.True(abre(sesion, "20"));
            Assert.False(abre(sesion, "2"));
            Assert.False(abre(null, "1"));
            Usuario sistemas = login.getById(login.getId("sistemas"));
            Assert.All(botones, tag => Assert.True(abre(sistemas, tag)));
        }
    }
}
