using Controller;
using Controller.FaseII;
using Model.Concrete;
using Model.Entities;
using Model.Shared;
using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>J03-J08: users, profile, configuration, tax schemes, branches and the linked server.</summary>
    public class AdministracionTests
    {
        private static LoginController login() =>
            new LoginController(new SqlUsuarioRepository(null), new SqlEncryptMethod(), new SqlSessionRepository());

        [Fact]
        public void SavedUserReadsBackWithPositionModulesAndPermissions()
        {
            UsersController controller = UsersController.getInstance();
            var cedis = controller.getModulosCedis();
            Assert.Contains(cedis, m => m.Description == "Alta de productos" && m.Tag == 1);
            var usuario = new Usuario { Name = "gerente01", Password = "clave01", Nombre = "Ana", ApellidoPaterno = "Ruiz",
                                        Puesto = controller.getPuestos().First(p => p.Nombre.Contains("Cedis")).Nombre,
                                        Modulos = string.Join(",", cedis.Take(2).Select(m => m.Tag)), Estatus = Usuario.ACTIVO };

            Assert.True(controller.save(usuario));
            Usuario leido = controller.getAll().Single(u => u.Name == "gerente01");
            Assert.Equal(("Ana", "Gerente Cedis", "1,2"), (leido.Nombre, leido.Puesto, leido.Modulos));
            Assert.True(leido.HasPermission(2));
            Assert.False(leido.HasPermission(3));
            Assert.False(leido.HasPermission(-1));
            Assert.True(login().Exist(new Usuario { Name = "gerente01", Password = "clave01" }));

            leido.Password = "clave02";
            leido.Modulos = "3";
            Assert.True(controller.save(leido));
            Assert.Equal("3", controller.getUser(leido.Id).Modulos);
            Assert.True(login().Exist(new Usuario { Name = "gerente01", Password = "clave02" }));

            Assert.False(controller.save(new Usuario { Name = "gerente01", Password = "otra1", Estatus = Usuario.ACTIVO }));
            Assert.Contains("usuario", controller.getLogErrores());
        }

        [Fact]
        public void SuspendedUserCannotSignIn()
        {
            var controller = UsersController.getInstance();
            var usuario = new Usuario { Name = "suspendido", Password = "clave01", Estatus = Usuario.SUSPENDIDO };
            Assert.True(controller.save(usuario));
            Assert.False(login().Exist(new Usuario { Name = "suspendido", Password = "clave01" }));
        }

        [Fact]
        public void ProfileAndPasswordUpdateAsDialogPerfilSavesThem()
        {
            var controller = UsersController.getInstance();
            var nuevo = new Usuario { Name = "perfil01", Password = "clave01", Estatus = Usuario.ACTIVO };
            controller.save(nuevo);
            Usuario usuario = controller.getUser(nuevo.Id);

            usuario.Nombre = "Luis";
            Assert.True(controller.update(usuario));
            usuario.Password = "nueva01";
            Assert.True(controller.updatePassword(usuario));

            Assert.Equal("Luis", controller.getUser(usuario.Id).Nombre);
            Assert.False(login().Exist(new Usuario { Name = "perfil01", Password = "clave01" }));
            Assert.True(login().Exist(new Usuario { Name = "perfil01", Password = "nueva01" }));
            Assert.False(controller.update(new Usuario { Id = -5, Name = "nadie" }));
        }

        [Fact]
        public void SavedConfigurationReadsBackFromDatabaseAndXml()
        {
            var controller = new ConfiguracionController(new SqlConfiguracionRepository(), new XmlDatabaseConfigRepository());
            Configuracion original = controller.getDatosEmpresa();
            try
            {
                Configuracion configuracion = controller.getDatosEmpresa();
                Assert.Equal("sylania", configuracion.ERP.BaseDeDatos);
                configuracion.DatosEmpresa.Nombre = "Comercial Norte";
                configuracion.ConfiguracionMultialmacen.AlmacenDefault = 3;
                configuracion.ConfiguracionProvClie.ClienteAutomatico = false;
                configuracion.COI.Servidor = "127.0.0.1";

                Assert.True(controller.update(configuracion));

                Configuracion leida = new ConfiguracionController(new SqlConfiguracionRepository(), new XmlDatabaseConfigRepository()).getDatosEmpresa();
                Assert.Equal(("Comercial Norte", 3, false, "127.0.0.1"), (leida.DatosEmpresa.Nombre, leida.ConfiguracionMultialmacen.AlmacenDefault,
                                                                       leida.ConfiguracionProvClie.ClienteAutomatico, leida.COI.Servidor));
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
            Esquema ieps = Assert.Single(controller.filter("ieps"));
            Assert.Equal(("3", 16f, 8f), (ieps.Clave, ieps.Iva, ieps.Ieps));
            Assert.Empty(controller.filter("no existe"));
            Assert.True(new SqlEsquemaRepository().exist("1"));
            Assert.False(new SqlEsquemaRepository().exist("99"));
        }

        [Fact]
        public void BranchesComeFromTheSettings()
        {
            Assert.Equal(new[] { "1", "2" }, SucursalController.getInstance().getSucursales());
        }

        [Fact]
        public void CounterRunsOnTheLinkedDatabase()
        {
            var linked = new SqlRemoteUpdaterExistenciasInventario(null);
            int antes = linked.counter().Value;
            Db.Scalar(c => c.LINKED_ERP, "INSERT INTO inve (cve_art, exist) VALUES (@p0, 5)", "LINK-" + antes);
            Assert.Equal(antes + 1, linked.counter());
        }

        [Fact]
        public void SharedTransactionKeepsOnlyWhatIsCommitted()
        {
            var conexion = new TransactionSqlConnectionDB();
            var repositorio = new SqlUsuarioRepository(conexion);
            repositorio.save(new Usuario { Name = "descartado", Password = "x", Estatus = Usuario.ACTIVO });
            conexion.rollback();
            conexion.close();
            conexion.open();
            repositorio.save(new Usuario { Name = "confirmado", Password = "x", Estatus = Usuario.ACTIVO });
            Assert.Equal(0L, Db.scalar("SELECT count(*) FROM usuario WHERE name = 'confirmado'"));
            conexion.commit();
            conexion.close();

            Assert.Equal(0L, Db.scalar("SELECT count(*) FROM usuario WHERE name = 'descartado'"));
            Assert.Equal(1L, Db.scalar("SELECT count(*) FROM usuario WHERE name = 'confirmado'"));
        }
    }
}
