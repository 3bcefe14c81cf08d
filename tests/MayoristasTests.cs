/*
 * Tests the import of wholesalers' price files: a delimited text file replaces a wholesaler's
 * product list, the stored column settings choose the key and price fields, and the supplier
 * controller fills a general list the same way.
 */
using Controller.FaseII;
using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>Wholesalers' price files, imported as Mayoristas/DashBoard does.</summary>
    public class MayoristasTests
    {
        /// <summary>
        /// Writes the given lines to a new temp file and returns its path.
        /// </summary>
        private static string archivo(params string[] lineas)
        {
            string path = Path.GetTempFileName();
            File.WriteAllLines(path, lineas);
            return path;
        }

        [Fact]
        public void PriceFileReplacesTheWholesalersList()
        {
            var controller = MayoristasController.getInstance();
            // This file is comma-separated with a header, and the quoted price "31" is accepted.
            Assert.True(controller.importar(2, archivo("CLAVE,PRECIO", "ARR-01,25.50", "FRI-02,\"31\"")));
            // A second import with semicolons replaces the list: FRI-02 disappears and ARR-01
            // takes the new price.
            Assert.True(controller.importar(2, archivo("CLAVE;PRECIO", "ARR-01;26", "AZU-03;18.25")));

            Assert.Equal(new[] { ("ARR-01", 26f), ("AZU-03", 18.25f) }, controller.getProductosBy(2).Select(p => (p.CVE_ART, p.PRECIO)));
        }

        [Fact]
        public void SettingsNameTheColumnsAndAFileWithoutPricesKeepsTheList()
        {
            var controller = MayoristasController.getInstance();
            var mayorista = controller.getMayoristaBy(3);
            // The columns are counted from 1; in the tab-separated line below, the key is the
            // second field and the price the third.
            mayorista.ColumnaClave = 2;
            mayorista.ColumnaPrecio = 3;
            Assert.True(controller.update(mayorista));

            Assert.True(controller.importar(3, archivo("Aceite 1L\tACE-01\t42.9")));
            // A file with no readable price returns false and leaves the earlier list untouched.
            Assert.False(controller.importar(3, archivo("sin precios", "ACE-01\tN/A")));
            Assert.Equal(new[] { ("ACE-01", 42.9f) }, controller.getProductosBy(3).Select(p => (p.CVE_ART, p.PRECIO)));
        }

        [Fact]
        public void SupplierPriceFileFillsTheGeneralList()
        {
            var controller = MayoristasProveedorController.getInstance();
            // This file has no header row, and both lines are imported.
            Assert.True(controller.importar(1, archivo("HAR-10,120", "SAL-11,9.5")));
            Assert.Equal(new[] { ("HAR-10", 120.0), ("SAL-11", 9.5) }, controller.getProductosBy(1).Select(p => (p.CveArt, p.Precio)));
        }
    }
}
