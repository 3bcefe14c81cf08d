using Controller;
using Model.Concrete;
using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>J21: the log shown by UCBitacora.</summary>
    public class BitacoraTests
    {
        [Fact]
        public void LogListsItsEntriesNewestFirst()
        {
            string clave = Db.clave("L");
            Db.scalar("INSERT INTO bitacora (claveprincipal, descripcion, usuario, fecha) VALUES (@p0, 'Alta', 'sistemas', now() - interval '1 day')", clave);
            Db.scalar("INSERT INTO bitacora (claveprincipal, descripcion, usuario, fecha) VALUES (@p0, 'Cambio', 'sistemas', now())", clave);
            var registros = new BitacoraController(new SqlBitacoraRepository()).getRegistros().Where(r => r.ClavePrincipal == clave).ToList();
            Assert.Equal(new[] { "Cambio", "Alta" }, registros.Select(r => r.Descripcion));
        }
    }
}
