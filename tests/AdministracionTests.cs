/*
 * Runs user administration, the profile dialog, company settings, tax schemes, branches, the
 * linked-database counter and a shared transaction against a live database, through the same
 * controllers and repositories the windows use. login, formulario and buscar rebuild what the
 * sign-in, user-form and user-list windows do, so each test drives that same path. Rows written
 * here stay in the database, and the checks read them back through new controllers or straight
 * through Db.
 */
using Controller;
using Controller.FaseII;
using Model.Concrete;
using Model.Entities;
using Model.Shared;
using Sylania.ViewModel;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>Users, profile, configuration, tax schemes, branches and the linked server.</summary>
    public class AdministracionTests
    {
        /// <summary>
        /// Built anew for each sign-in check and given no shared connection, so it sees only what
        /// the controller's saves have already committed.
        /// </summary>
        private static LoginController login() =>
            new LoginController(new SqlUsuarioRepository(null), new SqlEncryptMethod(), new SqlSessionRepository());

        /// <summary>UCFormUser as Nuevo and Guardar drive it: the module tree, the first position, the boxes.</summary>
        private static VMUser formulario(UsersController controller, string puesto)
        {
            VMUser vm = VMUser.create();
            // Each root holds the modules of one dashboard, so ModulosSeleccionados later reflects
            // what is checked under these three roots.
            vm.RootList = new List<RootItemSelectable>
            {
                new RootItemSelectable(true, Sylania.Users.Dashboard.DASHBOARD_CEDIS) { Items = controller.getModulosCedis() },
                new RootItemSelectable(true, Sylania.Users.Dashboard.DASHBOARD_SUCURSAL) { Items = controller.getModulosSucursal() },
                new RootItemSelectable(true, Sylania.Users.Dashboard.DASHBOARD_CONSOLIDADO) { Items = controller.getModulosConsolidado() },
            };
            // First throws when no position has that name, so a catalogue without it fails here
            // and not with a half-built form.
            vm.changePuesto(controller.getPuestos().First(p => p.Nombre == puesto));
            // The user's Puesto is a plain string set by hand; the read-back assert compares this
            // text.
            vm.User.Puesto = puesto;
            return vm;
        }

        /// <summary>UCListUsers.search over the list the controller gives.</summary>
        private static List<Usuario> buscar(UsersController controller, string texto) =>
            controller.getAll().Where(c => c.Name.Contains(texto) || c.Nombre.Contains(texto) ||
                                           c.ApellidoPaterno.Contains(texto) || c.ApellidoMaterno.Contains(texto)).ToList();

        [Fact]
        public void UserSavedThroughTheFormIsFoundAndPermitted()
        {
            UsersController controller = UsersController.getInstance();
            // A fresh form with an empty argument must fail, so the later true result comes from
            // the filled fields.
            Assert.False(VMUser.create().isValid(""));

            VMUser vm = formulario(controller, "Gerente Cedis");
            (vm.User.Name, vm.User.Nombre, vm.User.Password) = ("gerente01", "Ana", "clave01");
            Assert.True(vm.isValid("clave01"));
            // Modulos is saved as one comma-joined string of the selection; HasPermission reads it
            // back.
            vm.User.Modulos = string.Join(",", vm.ModulosSeleccionados);
            Assert.True(controller.save(vm.User));

            // buscar calls Contains on every name field, so it relies on them reading back as
            // non-null; the next assert shows the unset ApellidoPaterno comes back as an empty
            // string.
            Usuario leido = Assert.Single(buscar(controller, "Ana"));
            Assert.Empty(buscar(controller, "nadie así"));
            Assert.Equal(("gerente01", "Gerente Cedis", ""), (leido.Name, leido.Puesto, leido.ApellidoPaterno));
            // Module 1 comes from the selection for this position; 20 and a negative number are
            // both refused.
            Assert.True(leido.HasPermission(1));
            Assert.False(leido.HasPermission(20));
            Assert.False(leido.HasPermission(-1));
            Assert.True(login().Exist(new Usuario { Name = "gerente01", Password = "clave01" }));

            // leido carries the Id read from the database, so this save updates that row rather
            // than adding one, changing password and modules at once.
            leido.Password = "clave02";
            leido.Modulos = "3";
            Assert.True(controller.save(leido));
            // getUser re-reads by Id, showing "3" replaced the whole earlier list.
            Assert.Equal("3", controller.getUser(leido.Id).Modulos);
            Assert.True(login().Exist(new Usuario { Name = "gerente01", Password = "clave02" }));

            // A new user with a name already taken is refused, and the reason goes to the error
            // log.
            Assert.False(controller.save(new Usuario { Name = "gerente01", Password = "otra1", Estatus = Usuario.ACTIVO }));
            Assert.Contains("usuario", controller.getLogErrores());
        }

        [Fact]
        public void SuspendedUserCannotSignIn()
        {
            var controller = UsersController.getInstance();
            VMUser vm = formulario(controller, "Gerente Sucursal");
            (vm.User.Name, vm.User.Password) = ("suspendido", "clave01");
            // The first save inserts; the second save on the same vm.User updates that row, which
            // needs save to have written the new Id back into it.
            Assert.True(controller.save(vm.User));
            Assert.True(login().Exist(new Usuario { Name = "suspendido", Password = "clave01" }));

            vm.User.Estatus = Usuario.SUSPENDIDO;
            Assert.True(controller.save(vm.User));
            // The right password no longer signs in once the status is suspended, though getAll
            // still lists the user.
            Assert.False(login().Exist(new Usuario { Name = "suspendido", Password = "clave01" }));
            Assert.Equal(Usuario.SUSPENDIDO, controller.getAll().Single(u => u.Name == "suspendido").Estatus);
        }

        [Fact]
        public void ProfileAndPasswordUpdateAsDialogPerfilSavesThem()
        {
            var controller = UsersController.getInstance();
            var nuevo = new Usuario { Name = "perfil01", Password = "clave01", Estatus = Usuario.ACTIVO };
            // save fills nuevo.Id, which getUser then uses; its return value is not checked here.
            controller.save(nuevo);
            Usuario usuario = controller.getUser(nuevo.Id);

            usuario.Nombre = "Luis";
            Assert.True(controller.update(usuario));
            usuario.Password = "nueva01";
            // Profile fields and password are saved by separate calls; the old password must stop
            // working.
            Assert.True(controller.updatePassword(usuario));

            Assert.Equal("Luis", controller.getUser(usuario.Id).Nombre);
            Assert.False(login().Exist(new Usuario { Name = "perfil01", Password = "clave01" }));
            Assert.True(login().Exist(new Usuario { Name = "perfil01", Password = "nueva01" }));
            // An Id that matches no row makes update return false rather than throw.
            Assert.False(controller.update(new Usuario { Id = -5, Name = "nadie" }));
        }

        [Fact]
        public void SavedConfigurationReadsBackFromDatabaseAndXml()
        {
            var controller = new ConfiguracionController(new SqlConfiguracionRepository(), new XmlDatabaseConfigRepository());
            // Read before any change and written back in finally, so the settings are restored
            // even when an assert fails.
            Configuracion original = controller.getDatosEmpresa();
            try
            {
                Configuracion configuracion = controller.getDatosEmpresa();
                Assert.Equal("sylania", configuracion.ERP.BaseDeDatos);
                // One value changes in each section: company data, multi-warehouse, supplier and
                // customer, and the COI connection.
                configuracion.DatosEmpresa.Nombre = "Comercial Norte";
                configuracion.ConfiguracionMultialmacen.AlmacenDefault = 3;
                configuracion.ConfiguracionProvClie.ClienteAutomatico = false;
                configuracion.COI.Servidor = "127.0.0.1";

                Assert.True(controller.update(configuracion));

                // New controller and repositories, so the values come from storage and not from
                // the first controller's objects.
                Configuracion leida = new ConfiguracionController(new SqlConfiguracionRepository(), new XmlDatabaseConfigRepository()).getDatosEmpresa();
                Assert.Equal(("Comercial Norte", 3, false, "127.0.0.1"), (leida.DatosEmpresa.Nombre, leida.ConfiguracionMultialmacen.AlmacenDefault,
                                                                       leida.ConfiguracionProvClie.ClienteAutomatico, leida.COI.Servidor));
                // The ERP password, which the test did not change, must survive the update.
                Assert.Equal("sylania", leida.ERP.Password);
            }
            finally
            {
                controller.update(original);
            }
        }

        [Fact]
        public void FilterNarrowsTheTaxSchemes()
        {
            var controller = new EsquemaController(new SqlEsquemaRepository());
            Assert.True(controller.getEsquema().Count() >= 3);
            // Assert.Single fails unless the text "ieps" matches exactly one scheme.
            Esquema ieps = Assert.Single(controller.filter("ieps"));
            // Comparing floats for equality is exact here because 16 and 8 are exact in binary.
            Assert.Equal(("3", 16f, 8f), (ieps.Clave, ieps.Iva, ieps.Ieps));
            Assert.Empty(controller.filter("no existe"));
            Assert.True(new SqlEsquemaRepository().exist("1"));
            Assert.False(new SqlEsquemaRepository().exist("99"));
        }

        [Fact]
        public void BranchesComeFromTheSettings()
        {
            // Assert.Equal compares element by element, so the branches must come in this order.
            Assert.Equal(new[] { "16", "23", "26" }, SucursalController.getInstance().getSucursales());
        }

        [Fact]
        public void CounterRunsOnTheLinkedDatabase()
        {
            // Given null, it has no shared transaction; counter returns a nullable count of rows
            // on the linked database.
            var linked = new SqlRemoteUpdaterExistenciasInventario(null);
            int antes = linked.counter().Value;
            // The new key holds the old count, so each run inserts a different key into inve.
            Db.Scalar(c => c.LINKED_ERP, "INSERT INTO inve (cve_art, exist) VALUES (@p0, 5)", "LINK-" + antes);
            Assert.Equal(antes + 1, linked.counter());
        }

        [Fact]
        public void SharedTransactionKeepsOnlyWhatIsCommitted()
        {
            // The constructor opens the connection and begins a transaction at once.
            var conexion = new TransactionSqlConnectionDB();
            var repositorio = new SqlUsuarioRepository(conexion);
            repositorio.save(new Usuario { Name = "descartado", Password = "x", Estatus = Usuario.ACTIVO });
            conexion.rollback();
            // close disposes the transaction and closes the connection; open then starts a new
            // pair on the same object, and repositorio keeps working because SqlRepository.run
            // reads Connection and Transaction from it on each call.
            conexion.close();
            conexion.open();
            repositorio.save(new Usuario { Name = "confirmado", Password = "x", Estatus = Usuario.ACTIVO });
            // Db.scalar uses another connection, which cannot see the uncommitted row; count(*) is
            // bigint, hence 0L.
            Assert.Equal(0L, Db.scalar("SELECT count(*) FROM usuario WHERE name = 'confirmado'"));
            conexion.commit();
            conexion.close();

            // After the rollback and the commit, only the second user remains.
            Assert.Equal(0L, Db.scalar("SELECT count(*) FROM usuario WHERE name = 'descartado'"));
            Assert.Equal(1L, Db.scalar("SELECT count(*) FROM usuario WHERE name = 'confirmado'"));
        }
    }
}

namespace Sylania.Users
{
    /// <summary>The dashboard names that VMUser reads from the users' window, which is WPF and not linked here.</summary>
    public static class Dashboard
    {
        /// <summary>
        /// These are the names of the three roots that formulario builds for the module tree.
        /// </summary>
        public const string DASHBOARD_CEDIS = "Cedis";
        public const string DASHBOARD_SUCURSAL = "Sucursal";
        public const string DASHBOARD_CONSOLIDADO = "Consolidado";
    }
}
