/*
 * Checks how ControllerHistorialArsisProdChanges applies product changes queued in
 * TEMP_PROD_CHANGES, keeping a history record that tells whether each change was processed.
 * Changes are read by date, applied with procesar and then checked with procesado. A change
 * processed twice must not be applied again, and a change that cannot be applied stays unmarked.
 */
using Controller;
using Model.Concrete;
using Model.Entities;
using Model.Shared;
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>Applying the Arsis point of sale's product changes (ReplicaCambioPrecio).</summary>
    public class ReplicaTests
    {
        private static ControllerHistorialArsisProdChanges controller() =>
            new ControllerHistorialArsisProdChanges(new SqlTEMP_PROD_CHANGESRepository(), new SqlRegistroReplicaArsisProdChangesRepository(),
                                                    new SqlProductoCambioPrecioRepository(null));

        /// <summary>
        /// Queues one change dated now() with the fixed description 'Desde Arsis', so a read
        /// starting from DateTime.Today finds it.
        /// </summary>
        private static void encolar(string code, int type, float price) =>
            Db.scalar("INSERT INTO TEMP_PROD_CHANGES (CODE, TYPE, DESCRIPTION, PRICE, CREATEDATE) VALUES (@p0, @p1, 'Desde Arsis', @p2, now())", code, type, price);

        [Fact]
        public void QueuedChangesAreAppliedOnceAndMarkedProcessed()
        {
            string code = Db.clave("P");
            encolar(code, TEMP_PROD_CHANGES.ID_TYPE_ALTA_PRODUCTO, 10f);
            encolar(code, TEMP_PROD_CHANGES.ID_TYPE_CAMBIO_PRECIO, 12f);
            var replica = controller();
            List<TEMP_PROD_CHANGES> cambios = replica.getRegistrosDesdeArsis(DateTime.Today).Where(c => c.CODE == code).ToList();
            Assert.Equal(2, cambios.Count);
            Assert.All(cambios, c => Assert.Equal(RegistroReplicaArsisProdChanges.NO_PROCESADO, replica.getRegistroHistorial(c).Procesado));

            // The product is created with price 10 and then the price change sets 12, so both
            // count as applied and the later price is the one kept.
            Assert.Equal(2, replica.procesar(cambios));
            Assert.Equal("Desde Arsis", new SqlProductoRepository().getBy(code).DatosGenerales.Descripcion);
            Assert.Equal(12f, new SqlPrecioRepository().getPrecio(code, SqlPrecioRepository.PUBLICO));
            Assert.All(cambios, c => Assert.True(replica.procesado(c)));
            // A purchase order takes the new product with the IVA of its tax scheme.
            var tx = new TransactionSqlConnectionDB();
            var orden = new OrdenCompra();
            // addProduct runs inside an open transaction, which is closed before the product's tax
            // key and IVA are checked.
            OrdenCompraTests.addProduct(OrdenCompraTests.controller(tx), orden, code);
            tx.close();
            Assert.Equal(("1", 16f), (orden.Productos.Single().ClaveEsquema, orden.Productos.Single().IVA));

            // Processing again applies nothing: the price set afterwards here stays.
            new SqlPrecioRepository().guardar(code, SqlPrecioRepository.PUBLICO, 15f);
            // Changes that are already processed return 0 applied, which is why the price set to
            // 15 in between is kept.
            Assert.Equal(0, replica.procesar(cambios));
            Assert.Equal(15f, new SqlPrecioRepository().getPrecio(code, SqlPrecioRepository.PUBLICO));
        }

        [Fact]
        public void PriceOfAnUnknownProductIsNotAppliedNorMarked()
        {
            string code = Db.clave("P");
            encolar(code, TEMP_PROD_CHANGES.ID_TYPE_CAMBIO_PRECIO, 9f);
            var replica = controller();
            TEMP_PROD_CHANGES cambio = replica.getRegistrosDesdeArsis(DateTime.Today).Single(c => c.CODE == code);
            // No product exists under this code, so the price change fails, stays unmarked and
            // writes no price row.
            Assert.False(replica.procesar(cambio));
            Assert.False(replica.procesado(cambio));
            Assert.Equal(0, Db.count("PRECIO_X_PROD WHERE CVE_ART = @p0", code));
            // A read starting from tomorrow no longer lists a change queued today.
            Assert.DoesNotContain(replica.getRegistrosDesdeArsis(DateTime.Today.AddDays(1)), c => c.CODE == code);
        }
    }
}
