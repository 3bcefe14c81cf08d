/*
 * Checks the customer and supplier catalogues through their controllers against the SAE and ERP
 * databases. It also covers the lists the screens pick from: DIOT types, customer types, the
 * postal-code cascade and COI accounts in Firebird. nuevoCliente builds a customer as the form
 * fills it, and saving writes it to both databases plus an XML file in ClienteSaeController's
 * folder. The sql helper writes SAE rows directly to cause key collisions, change balances and
 * seed the import. A clock-based suffix keeps RFCs and import keys apart between runs.
 */
using Controller;
using Model.Concrete;
using Model.Entities;
using Npgsql;
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>Customers, suppliers and their pickers, through the controllers the catalogue screens use.</summary>
    public class CatalogosTests
    {
        /// <summary>
        /// Ticks from the ninth digit on keep the fast-changing part of the clock, so each run gets
        /// its own suffix.
        /// </summary>
        private static readonly string sufijo = DateTime.Now.Ticks.ToString().Substring(8);

        private static void sql(string text, params object[] args)
        {
            // A new connection for each call, disposed together with the command.
            using (var cn = new NpgsqlConnection(XmlDatabaseConfigRepository.connectionString(c => c.SAE)))
            using (var cmd = new NpgsqlCommand(text, cn))
            {
                cn.Open();
                for (int i = 0; i < args.Length; i++)
                    cmd.Parameters.AddWithValue("p" + i, args[i]);
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>A new customer as UCFormClientes leaves it after Save's setDatos.</summary>
        private static ClienteErp nuevoCliente(ClienteSaeController controller)
        {
            var cliente = new ClienteErp { NOMBRE = "Ana", apellido_p = "Ruiz", apellido_m = "Gil", NOMBRESAE = "Ana Ruiz Gil",
                                           RFC = "RUGA800101AAA", CALLE = "Juarez", NUMEXT = "12", ESTADO = "Jalisco",
                                           MUNICIPIO = "Guadalajara", LOCALIDAD = "Guadalajara", COLONIA = "Centro", CODIGO = "44100",
                                           CLASIFIC = "1", telefono_cel = "331", telefono_casa = "332", CUENTA_CONTABLE = cuentaCoi("clientes"),
                                           tipo_actividad = "COMERCIAL", credito_autorizado = ClienteErp.CREDITO_SI, LIMCRED = 5000, DIASCRED = 30 };
            // getClave with true gives the new key; the key-collision test expects getClave with
            // false to give one less, e.g. 41 against 40.
            cliente.CLAVE = controller.getClave(cliente, true).ToString();
            // The customer is its own matrix, so getMatriz with its RFC returns its own key.
            cliente.MATRIZ = cliente.CLAVE;
            return cliente;
        }

        [Fact]
        public void SavedCustomerReadsBackFromErpAndSaeWithItsXml()
        {
            var controller = ClienteSaeController.getInstance();
            ClienteErp cliente = nuevoCliente(controller);
            // An RFC of its own, so getMatriz finds only this customer.
            cliente.RFC = "MAT" + sufijo;

            Assert.True(controller.saveAndUploadXml(cliente));

            ClienteErp erp = controller.getClientesErp().Single(c => c.CLAVE == cliente.CLAVE);
            // Substring(4) drops "Ana " from "Ana Ruiz Gil", so NOMBRESAE is compared exactly as
            // it was stored.
            Assert.Equal(("Ana", "Ruiz Gil", "Guadalajara", 5000.0), (erp.NOMBRE, erp.NOMBRESAE.Substring(4), erp.MUNICIPIO, erp.LIMCRED));
            ClienteSae sae = controller.getClientesSae().Single(c => c.CLAVE == cliente.CLAVE);
            Assert.Equal(("Ana Ruiz Gil", "S", "44100", ClienteErp.TIPO_MATRIZ), (sae.NOMBRE, sae.CON_CREDITO, sae.CODIGO, sae.TIPO_EMPRESA));
            // The XML file is looked for under CarpetaXml, with the name nombreXml gives this
            // customer.
            string xml = File.ReadAllText(Path.Combine(ClienteSaeController.CarpetaXml, ClienteSaeController.nombreXml(cliente)));
            Assert.Contains("<NOMBRESAE>Ana Ruiz Gil</NOMBRESAE>", xml);
            Assert.Equal(cliente.CLAVE, controller.getMatriz(cliente.RFC));
            // An RFC with no matrix gives the empty string, not null.
            Assert.Equal("", controller.getMatriz("XAXX010101000"));
        }

        [Fact]
        public void TakenKeyIsRefusedAndSavingItWritesNothing()
        {
            var controller = ClienteSaeController.getInstance();
            ClienteErp cliente = nuevoCliente(controller);
            // Before the collision is set up, the generated key counts as free.
            Assert.True(controller.isValidClaveManual(cliente.CLAVE));
            Assert.Equal(int.Parse(cliente.CLAVE), controller.getClave(cliente, false) + 1);

            // The key is taken in SAE only: the ERP row inserted first is rolled back with the failed SAE insert.
            sql("INSERT INTO CLIE (CLAVE, NOMBRE) VALUES (@p0, 'OTRO')", cliente.CLAVE);
            // Once the key is in CLIE, the manual key check refuses it.
            Assert.False(controller.isValidClaveManual(cliente.CLAVE));
            // The failure surfaces as a PostgresException rather than a false return.
            Assert.ThrowsAny<PostgresException>(() => controller.saveAndUploadXml(cliente));
            Assert.DoesNotContain(controller.getClientesErp(), c => c.CLAVE == cliente.CLAVE);
        }

        [Fact]
        public void UpdateRewritesTheRecordButKeepsSaeBalances()
        {
            var controller = ClienteSaeController.getInstance();
            ClienteErp cliente = nuevoCliente(controller);
            // Saved without the XML, then the SAE balances are changed directly.
            controller.save(cliente, true);
            sql("UPDATE CLIE SET SALDO = 750, VENTAS = 9000 WHERE CLAVE = @p0", cliente.CLAVE);

            // UCFormClientes's setDatos zeroes the balances and the credit before every save.
            cliente.CALLE = "Hidalgo";
            cliente.SALDO = 0;
            cliente.VENTAS = 0;
            Assert.True(controller.updateAndUploadXml(cliente));

            ClienteSae sae = controller.getClientesSae().Single(c => c.CLAVE == cliente.CLAVE);
            // The SAE balances of 750 and 9000 survive, although the customer was sent with both
            // at 0.
            Assert.Equal(("Hidalgo", 750.0, 9000.0), (sae.CALLE, sae.SALDO, sae.VENTAS));
            Assert.Equal("Hidalgo", controller.getClientesErp().Single(c => c.CLAVE == cliente.CLAVE).CALLE);
            // An empty second argument to buildXml throws an ArgumentException.
            Assert.ThrowsAny<ArgumentException>(() => controller.buildXml(cliente, ""));
        }

        [Fact]
        public void SavedSupplierReadsBackWithItsDiotTypes()
        {
            var controller = ProveedorSaeController.getInstance();
            var proveedor = new ProveedorErp { TIPO_PERSONA = ProveedorErp.MORAL, razon_social = "Telas SA", NOMBRESAE = "Telas SA",
                                               contacto = "Luis", RFC = "TEL010101AA" + sufijo.Substring(0, 1), FORMA_PAGO = 2,
                                               BANCO = "012", CLABE = "012180001234567891" };
            proveedor.CLAVE = controller.getClave(proveedor, true).ToString();
            // The third-party type is picked as 4, and the operation as the first one listed for
            // it; SAE is later expected to hold 4 and 3.
            proveedor.TIP_TERCERO = new TipoTerceroController(new SqlTIPO_TERCERORepository()).getTipos().First(t => t.TIPO == 4).TIPO;
            proveedor.TIP_OPERA = new OperacionesTerceroController(new SqlOPER_TERCERORepository()).getOperaciones(proveedor.TIP_TERCERO).First().TIPO;

            Assert.True(controller.saveAndUploadXml(proveedor));
            // The COI account is set only after the first save, so update must carry it into both
            // ERP and SAE, which both read back 2105-001-000.
            proveedor.CUENTA_CONTABLE = cuentaCoi("proveedores");
            Assert.True(controller.update(proveedor));

            ProveedorErp erp = controller.getProveedoresErp().Single(p => p.CLAVE == proveedor.CLAVE);
            Assert.Equal(("Telas SA", 2, "012180001234567891", "2105-001-000"), (erp.razon_social, erp.FORMA_PAGO, erp.CLABE, erp.CUENTA_CONTABLE));
            ProveedorSae sae = controller.getProveedoresSae().Single(p => p.CLAVE == proveedor.CLAVE);
            Assert.Equal(("Telas SA", 4, 3, "2105-001-000"), (sae.NOMBRE, sae.TIP_TERCERO, sae.TIP_OPERA, sae.CUENTA_CONTABLE));
            // The saved supplier's key is now taken.
            Assert.False(controller.isValidClaveManual(proveedor.CLAVE));
        }

        [Fact]
        public void DiotOperationsAndCustomerTypesArePickedFromTheirLists()
        {
            var operaciones = new OperacionesTerceroController(new SqlOPER_TERCERORepository());
            // Third-party type 15 allows operation 85 only, and type 0 allows none.
            Assert.Equal(new[] { 85 }, operaciones.getOperaciones(15).Select(o => o.TIPO));
            Assert.Empty(operaciones.getOperaciones(0));
            // Customer types here come from the mock repository, not from a database.
            Assert.Contains(new TipoClienteController(new Model.Mock.MockTipoClienteRepository()).getTipos(), t => t.Clasf == "PUB");
        }

        [Fact]
        public void PostalCodeCascadeNarrowsByState()
        {
            var sepomex = new SepomexController(new SqlSepomexRepository());
            Assert.Contains(sepomex.getEstados(), e => e.Estado == "Jalisco");
            // Municipalities come back in this order, and an unknown state gives an empty list.
            Assert.Equal(new[] { "Guadalajara", "Zapopan" }, sepomex.getMunicipios("Jalisco").Select(m => m.Municipio));
            Assert.Equal(new[] { "Zapopan" }, sepomex.getCiudades("Jalisco", "Zapopan").Select(c => c.Ciudad));
            Assert.Equal(new[] { "Centro", "García Ginerés" }, sepomex.getColonias("Yucatán", "Mérida", "Mérida").Select(c => c.Colonia));
            Assert.Equal(new[] { "97070" }, sepomex.getCodigosPostales("Yucatán", "Mérida", "García Ginerés").Select(c => c.CodigoPostal));
            Assert.Empty(sepomex.getMunicipios("Atlantida"));
        }

        /// <summary>DialogCuentaCOI: the accounts found for the typed text; only a "D" account can be picked.</summary>
        private static string cuentaCoi(string texto) =>
            new CuentaCOIController(new FireBirdCuentaCOIRepository()).getCuentas(texto).First(c => c.Tipo.Equals("D")).Num_cta;

        [Fact]
        public void CoiSearchFindsTheShippedAccountsInFirebird()
        {
            var controller = new CuentaCOIController(new FireBirdCuentaCOIRepository());
            // The search for "1105" finds one "A" account and two "D" accounts; only the D ones
            // can be picked by cuentaCoi.
            Assert.Equal(new[] { "A", "D", "D" }, controller.getCuentas("1105").Select(c => c.Tipo));
            Assert.Equal(new[] { "2105-000-000", "2105-001-000", "2105-002-000" }, controller.getCuentas("PROVEEDORES").Select(c => c.Num_cta));
            // The first D account found for "mayoristas" is 1105-002-000.
            Assert.Equal("1105-002-000", cuentaCoi("mayoristas"));
            Assert.Empty(controller.getCuentas("no existe"));
        }

        [Fact]
        public void ImportCopiesEverySaeCustomerAndSupplierOnce()
        {
            // A key built from the clock suffix, written as a raw SAE customer and supplier to be
            // imported.
            string clave = "I" + sufijo;
            sql("INSERT INTO CLIE (CLAVE, STATUS, NOMBRE, RFC, CON_CREDITO, LIMCRED, SALDO) VALUES (@p0, 'A', 'ABARROTES LUPITA', 'ALU010101AAA', 'S', 1000, 250)", clave);
            sql("INSERT INTO PROV (CLAVE, STATUS, NOMBRE, RFC, TIP_TERCERO) VALUES (@p0, 'A', 'HARINAS DEL NORTE', 'HNO010101AAA', 4)", clave);
            var clientes = ClienteSaeController.getInstance();
            var proveedores = ProveedorSaeController.getInstance();

            // As DialogProgressImportar* do: every SAE row, one at a time, twice.
            for (int vez = 0; vez < 2; vez++)
            {
                // ToList snapshots the SAE rows before each one is imported.
                clientes.getClientesSae().ToList().ForEach(c => clientes.importarCliente(c));
                proveedores.getProveedoresSae().ToList().ForEach(p => proveedores.importarProveedor(p));
            }

            // Single shows that the two passes left one ERP copy; SAE's credit "S" arrives as
            // CREDITO_SI, together with the limit and balance.
            ClienteErp cliente = clientes.getClientesErp().Single(c => c.CLAVE == clave);
            Assert.Equal(("ABARROTES LUPITA", ClienteErp.CREDITO_SI, 1000.0, 250.0), (cliente.NOMBRESAE, cliente.credito_autorizado, cliente.LIMCRED, cliente.SALDO));
            Assert.Equal(4, proveedores.getProveedoresErp().Single(p => p.CLAVE == clave).TIP_TERCERO);
            // Importing a customer that is already there returns false.
            Assert.False(clientes.importarCliente(clientes.getClientesSae().Single(c => c.CLAVE == clave)));
            Assert.False(clientes.isEmpty());
        }
    }
}
