/*
 * Lists the branch numbers, read on each call from the comma-separated Numeros value in the XML
 * configuration.
 */
using Model.Concrete;
using System.Collections.Generic;
using System.Linq;

namespace Controller.FaseII
{
    /// <summary>The branches named in the settings.</summary>
    public class SucursalController
    {
        private static SucursalController instance;

        public static SucursalController getInstance()
        {
            return instance ?? (instance = new SucursalController());
        }

        public IEnumerable<string> getSucursales()
        {
            string numeros = new XmlDatabaseConfigRepository().get().Sucursales.Numeros ?? "";
            // Entries are trimmed and blanks dropped, so " 1, 3,,5 " gives "1", "3", "5". A null
            // Numeros gives an empty list.
            return numeros.Split(',').Select(n => n.Trim()).Where(n => n != "").ToList();
        }
    }
}
