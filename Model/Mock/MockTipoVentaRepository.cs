using Model.Entities;
using System.Collections.Generic;

namespace Model.Mock
{
    /// <summary>
    /// The sale types, fixed in code; each customer category (TipoCliente.Clave) sells by the sale type of the same
    /// key.
    /// </summary>
    public class MockTipoVentaRepository
    {
        private static readonly List<TipoVenta> tipos = new List<TipoVenta>
        {
            new TipoVenta { Clave = 1, Descripcion = "PUBLICO" },
            new TipoVenta { Clave = 2, Descripcion = "MAYOREO" },
            new TipoVenta { Clave = 3, Descripcion = "MEDIO MAYOREO" },
            new TipoVenta { Clave = 4, Descripcion = "PLANTA" }
        };

        public List<TipoVenta> getAll()
        {
            return tipos;
        }
    }
}
