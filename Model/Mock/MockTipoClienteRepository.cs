using Model.Entities;
using System.Collections.Generic;

namespace Model.Mock
{
    /// <summary>
    /// The customer categories, fixed in code.
    /// </summary>
    public class MockTipoClienteRepository
    {
        private static readonly List<TipoCliente> tipos = new List<TipoCliente>
        {
            new TipoCliente { Clave = 1, Clasf = "PUB", Descripcion = "PUBLICO" },
            new TipoCliente { Clave = 2, Clasf = "MAY", Descripcion = "MAYOREO" },
            new TipoCliente { Clave = 3, Clasf = "MED", Descripcion = "MEDIO MAYOREO" },
            new TipoCliente { Clave = 4, Clasf = "PLA", Descripcion = "PLANTA" }
        };

        public List<TipoCliente> getAll()
        {
            return tipos;
        }
    }
}
