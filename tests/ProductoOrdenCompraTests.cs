/*
 * Tests the purchase order's product finder. Adding a supplier lists its products and categories,
 * unticking a line filters them, a product key can bring in its supplier, and removing or clearing
 * empties the list.
 */
using Controller;
using Model.Concrete;
using Model.Entities;
using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>The product finder of the purchase order, through ProductoOrdenCompraController as UCBuscadorProductoOrdenCompra builds it.</summary>
    public class ProductoOrdenCompraTests
    {
        /// <summary>
        /// Returns the keys in the order in which the filtered view shows them.
        /// </summary>
        private static string[] claves(ProductoOrdenCompraController c) => c.ProductosFiltrados.Cast<ProductoOrdenCompra>().Select(p => p.Clave).ToArray();

        [Fact]
        public void FilterBySupplierCategoryAndLine()
        {
            ComprasDb.proveedorConProductos("P31", "T31IVA", "T31B");
            ComprasDb.proveedorConProductos("P31X", "T31C");
            var controller = new ProductoOrdenCompraController(new SqlProductoOrdenCompraRepository(), new SqlProveedorRepository(), new SqlProveedorFamiliaRepository());

            controller.addProveedor(controller.getProveedor("P31"));
            Assert.Equal(new[] { "T31B", "T31IVA" }, claves(controller));
            // Both of P31's products share one category, so only CP31 is listed.
            Assert.Equal(new[] { "CP31" }, controller.Categorias.Cast<ProveedorFamilia>().Select(f => f.Clave));
            Assert.True(controller.exist(new Proveedor { Clave = "P31" }));
            Assert.True(controller.exist(new ProductoOrdenCompra { Clave = "T31B" }));

            // Unticking the line of T31B leaves T31IVA.
            controller.LineasProducto.Cast<ProveedorFamilia>().Single(f => f.Clave == "LB").Seleccionado = false;
            Assert.Equal(new[] { "T31IVA" }, claves(controller));

            // A product key brings in its supplier.
            ProductoOrdenCompra producto = controller.getProducto("T31C");
            Assert.Equal(16f, controller.getProducto("T31IVA").IVA);
            // The product key gives its supplier's key, and adding that supplier, P31X, brings in
            // T31C.
            controller.addProveedor(controller.getProveedor(controller.getClaveProveedorByClaveArt(producto.Clave)));
            Assert.Contains("T31C", claves(controller));

            controller.addProveedor(controller.getProveedor("NOEXISTE"));   // an unknown key adds nothing
            controller.removeProveedor(new Proveedor { Clave = "P31X" });
            // Removing P31X takes out T31C and leaves P31's two products.
            Assert.Equal(new[] { "T31B", "T31IVA" }, claves(controller));
            // limpiar removes everything, and an unknown key gives no product.
            controller.limpiar();
            Assert.Empty(claves(controller));
            Assert.Null(controller.getProducto("NOEXISTE"));
        }
    }
}
