/*
 * Checks the multi-warehouse stock report against the ERP tables. Rows read by getAll are narrowed
 * by the selectable filter tree and written to a worksheet. The file also covers the per-column
 * filters of FilterSymbolController, and favourite filters that are saved from the tree and then
 * removed. The helpers seed inve and mult and build a tree root whose items all start selected.
 */
using ClosedXML.Excel;
using Controller.FaseII;
using Model.Entities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>The multi-warehouse report, its filter tree, column filters, favourites and worksheet.</summary>
    public class ReporteMultialmacenTests
    {
        /// <summary>
        /// Every product gets tax scheme 3, plus a second stock figure in warehouse 2 that the
        /// report shows as EXIST02.
        /// </summary>
        private static void producto(string clave, string linea, string proveedor, string categoria, double exist, double exist02)
        {
            Db.Erp("INSERT INTO inve (cve_art, descr, lin_prod, cve_prov, cve_provcat, exist, cve_esqimpu) VALUES (@p0, @p0, @p1, @p2, @p3, @p4, 3)",
                   clave, linea, proveedor, categoria, exist);
            Db.Erp("INSERT INTO mult VALUES (@p0, 2, @p1)", clave, exist02);
        }

        private static RootItemSelectable raiz(string nombre, params string[] valores) =>
            new RootItemSelectable(true, nombre) { Items = new ObservableCollection<ItemSelectable>(valores.Select(v => new ItemSelectable(v, true))) };

        [Fact]
        public void FilterNarrowsTheRowsAndTheWorksheetHoldsThem()
        {
            producto("RM-A1", "LIN1", "PRV1", "CAT1", 10, 4);
            producto("RM-A2", "LIN1", "PRV2", "CAT1", 5, 0);
            producto("RM-A3", "LIN2", "PRV1", "CAT2", 1, 1);
            var controller = ReporteMultialmacenController.getInstance();
            List<RegistroReporteMultialmacen> cache = controller.getAll().Where(r => r.CVE_ART.StartsWith("RM-A")).ToList();
            // The first cached row is expected to be RM-A1, with 4 units in warehouse 2 and the
            // taxes that scheme 3 gives.
            Assert.Equal((4f, 16f, 8f), (cache[0].EXIST02, cache[0].IVA, cache[0].IEPS));

            // The null root is skipped. Proveedores PRV1 and Lineas LIN1 together leave only
            // RM-A1, since RM-A3 is on LIN2 and RM-A2 comes from PRV2.
            var root = new List<RootItemSelectable> { raiz("Proveedores", "PRV1"), null, raiz("Lineas", "LIN1", "") };
            var filtrados = controller.applyFilters(cache, null, root);
            Assert.Equal(new[] { "RM-A1" }, filtrados.Select(r => r.CVE_ART));
            // A category list holding only a blank value narrows nothing, so all three rows stay.
            Assert.Equal(3, controller.applyFilters(cache, new FiltroInve(), new List<RootItemSelectable> { raiz("Categorias", " ") }).Count);

            string path = Path.Combine(Path.GetTempPath(), "multialmacen.xlsx");
            Assert.True(controller.buildXls(filtrados, DateTime.Now, path));
            using (var libro = new XLWorkbook(path))
            {
                var hoja = libro.Worksheet(1);
                // Row 2 holds the column headers and the data starts at row 3, so the single
                // filtered row leaves row 4 empty.
                Assert.Equal("CVE_ART", hoja.Cell(2, 1).GetString());
                Assert.Equal("RM-A1", hoja.Cell(3, 1).GetString());
                Assert.True(hoja.Cell(4, 1).IsEmpty());
            }
            // Passing a folder instead of a file path makes the export fail and return false.
            Assert.False(controller.buildXls(filtrados, DateTime.Now, Path.GetTempPath()));
        }

        [Fact]
        public void ColumnFiltersCompareNumbersAsNumbersAndTextWithoutCase()
        {
            var filas = new List<RegistroReporteMultialmacen>
            {
                new RegistroReporteMultialmacen { CVE_ART = "A", DESCR = "Clavo fino", EXIST = 9 },
                new RegistroReporteMultialmacen { CVE_ART = "B", DESCR = "Tornillo", EXIST = 10 }
            };
            var controller = FilterSymbolController<RegistroReporteMultialmacen>.getInstance();
            Symbol simbolo(string s) => controller.getSymbols().Single(x => x.ToString() == s);

            // 9.5 is parsed as a number, so only 10 passes '>'; the 'contiene' and '<>' text
            // matches ignore case.
            Assert.Equal("B", controller.applyFilter(filas, simbolo(">"), "EXIST", "9.5").Single().CVE_ART);
            Assert.Equal("A", controller.applyFilter(filas, simbolo("contiene"), "DESCR", "CLAVO").Single().CVE_ART);
            Assert.Equal("B", controller.applyFilter(filas, simbolo("<>"), "CVE_ART", "a").Single().CVE_ART);
            // Unique values come back as strings, with "10" before "9".
            Assert.Equal(new[] { "10", "9" }, controller.getUniqueValues(filas, "EXIST"));
        }

        [Fact]
        public void SavedFavouriteKeepsTheTreeOrderAndValues()
        {
            var controller = FiltroFavoritoController.getInstance();
            var tree = new List<RootItemSelectable> { raiz("Categorias", "CAT9"), raiz("Proveedores", "P1", "P2"), raiz("Lineas") };
            Assert.True(controller.save(tree, "fav-inventario"));
            FiltroFavorito favorito = controller.getAll().Single(f => f.Nombre == "fav-inventario");
            // Each category stores its position in the tree as its index and its values joined by
            // commas; a root with no items saves an empty string.
            Assert.Equal(("CAT9", "P1,P2", "", 0, 1, 2), (favorito.Categorias, favorito.Proveedores, favorito.Lineas,
                         favorito.CategoriasIndex, favorito.ProveedoresIndex, favorito.LineasIndex));
            // A tree that lacks the other categories cannot be saved.
            Assert.False(controller.save(new List<RootItemSelectable> { raiz("Lineas") }, "incompleto"));

            controller.remove(favorito);
            Assert.DoesNotContain(controller.getAll(), f => f.Nombre == "fav-inventario");
        }
    }
}
