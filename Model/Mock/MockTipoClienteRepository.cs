using Model.Entities;
using System.Collections.Generic;

namespace Model.Mock
{
    /// <summary>
    /// The customer types, held in memory (the program keeps no table of them).
    /// </summary>
    public class MockTipoClienteRepository
    {
        private static readonly List<TipoCliente> tipos = new List<TipoCliente>
        {
            new TipoCliente { Clave = 1, Clasf = "PUB", Descripcion = "PUBLICO EN GENERAL" },
            new TipoCliente { Clave = 2, Clasf = "MAY", Descripcion = "MAYORISTA" },
            new TipoCliente { Clave = 3, Clasf = "DIS", Descripcion = "DISTRIBUIDOR" }
        };

        public List<TipoCliente> getAll()
        {
            return tipos;
        }
    }
}
