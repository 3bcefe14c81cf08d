/*
 * Tests the product-line catalogue and the pickers of the product and supplier screens: units,
 * product and service codes, suppliers, supplier categories, and the finder that filters a
 * supplier's products by ticked category and line. Suppliers and categories are inserted directly
 * through Db.scalar with a @p0 parameter.
 */
using Controller;
using Model.Concrete;
using Model.Entities;
using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>Product lines (CrudLineaProducto, DialogLinea) and the pickers, built as their dialogs build them.</summary>
    public class PickersTests
    {
        [Fact]
        public void NewLineReadsBackAndIsFound()
        {
            var controller = new LineaProductoController(new SqlLineaProductoRepository());
            // The key is five characters; the filter below searches for its middle three in lower
            // case, so it must match a substring whatever the case.
            string linea = "V" + Db.clave("").Substring(0, 3) + "C";
            Assert.True(controller.save(new LineaProducto { Linea = linea }));
            Assert.Contains(controller.getLineas(), l => l.Linea == linea);
            // Single is given a predicate, so other lines that also match do not fail the check.
            Assert.Equal(linea, controller.filter(linea.Substring(1, 3).ToLower()).Single(l => l.Linea == linea).Linea);
            // A line already there is refused by the database; the screen reports the error.
            Assert.ThrowsAny<System.Exception>(() => controller.save(new LineaProducto { Linea = linea }));
        }

        [Fact]
        public void PickersListAndFilterTheirCatalogues()
        {
            var unidades = new UnidadMedidaController(new SqlUnidadMedidaRepository()).getUnidades().ToList();
            // The product form takes the ninth unit as the default and the eighth for services.
            Assert.Equal("pz", unidades[8].Clave);
            Assert.Equal("serv", unidades[7].Clave);
            // The filter finds units by a word of their description; "kilo" must match only kg.
            Assert.Equal("kg", new UnidadMedidaController(new SqlUnidadMedidaRepository()).filter("kilo").Single().Clave);

            var codigos = new CodigoProdServController(new SqlCodigoProdServRepository());
            Assert.Contains(codigos.getCodigos(), c => c.Codigo == "01010101");
            Assert.Equal("43211500", codigos.filter("computa").Single().Codigo);

            string prov = Db.clave("V"), cat = Db.clave("K");
            // The name is built in SQL as 'Distribuidora ' followed by the key, so the filter
            // below can search for the full name in lower case.
            Db.scalar("INSERT INTO PROV (CLAVE, NOMBRE) VALUES (@p0, 'Distribuidora ' || @p0)", prov);
            Db.scalar("INSERT INTO categoriaproveedor (clave, descripcion) VALUES (@p0, 'Abarrotes')", cat);
            Assert.Equal(prov, new ProveedorController(new SqlProveedorRepository()).filter("distribuidora " + prov.ToLower()).Single().Clave);
            Assert.Contains(new CategoriaProveedorController(new SqlCategoriaProveedorRepository()).getCategorias(), c => c.Clave == cat);

            // UCPreciosYControl checks a typed supplier whatever its case and blanks, and keeps the stored key.
            var proveedores = new SqlProveedorRepository();
            // A leading blank and lower case still find the supplier, and getBy returns the key in
            // the case in which it is stored.
            Assert.True(proveedores.exist(" " + prov.ToLower()));
            Assert.Equal(prov, proveedores.getBy(prov.ToLower()).Clave);
            Assert.False(proveedores.exist("NO-EXISTE"));
        }

        [Fact]
        public void ProductFinderFiltersTheSuppliersProductsByTickedCategoryAndLine()
        {
            string prov = Db.clave("F"), a = Db.clave("F"), b = Db.clave("F");
            Db.scalar("INSERT INTO PROV (CLAVE, NOMBRE) VALUES (@p0, 'Finder')", prov);
            Db.registrar(Db.producto(a, prov));
            // The second product is moved to CAT2; the first keeps the category Db.producto gives,
            // which the next check expects to be CAT1.
            Producto otro = Db.producto(b, prov);
            otro.PreciosYControl.Categoria = "CAT2";
            Db.registrar(otro);

            var finder = new ProductoOrdenCompraController(new SqlProductoOrdenCompraRepository(), new SqlProveedorRepository(), new SqlProveedorFamiliaRepository());
            finder.addProveedor(finder.getProveedor(prov));
            Assert.Equal(new[] { "CAT1", "CAT2" }, finder.Categorias.Cast<ProveedorFamilia>().Select(c => c.Clave));
            Assert.Equal(2, finder.ProductosFiltrados.Cast<ProductoOrdenCompra>().Count());
            // Unticking a category is enough; the next read of ProductosFiltrados already leaves
            // that category's products out.
            finder.Categorias.Cast<ProveedorFamilia>().Single(c => c.Clave == "CAT2").Seleccionado = false;
            Assert.Equal(a, finder.ProductosFiltrados.Cast<ProductoOrdenCompra>().Single().Clave);
            Assert.True(finder.exist(new Proveedor { Clave = prov }));
            // The supplier is removed through a new instance with the same key, and all of its
            // products leave the list.
            finder.removeProveedor(new Proveedor { Clave = prov });
            Assert.Empty(finder.ProductosFiltrados.Cast<ProductoOrdenCompra>());
        }
    }
}
