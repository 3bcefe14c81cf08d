/*
 * Registers a product with a fresh key through Db, then reads the log back through
 * BitacoraController and expects the first entry to carry that key, the new-product kind and the
 * user "sistemas".
 */
using Controller;
using Model.Concrete;
using Model.Entities;
using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>The log shown by UCBitacora.</summary>
    public class BitacoraTests
    {
        [Fact]
        public void LogListsWhatARegistrationRecordedNewestFirst()
        {
            string clave = Db.clave("L");
            Db.registrar(Db.producto(clave));
            var registros = new BitacoraController(new SqlBitacoraRepository()).getRegistros().ToList();
            // First() is this product's entry only if the log comes back newest first.
            RegistroBitacora registro = registros.First();
            Assert.Equal((clave, RegistroHistorialTipo.NUEVO_PRODUCTO.ToString(), "sistemas"), (registro.ClavePrincipal, registro.Descripcion, registro.Usuario));
        }
    }
}
