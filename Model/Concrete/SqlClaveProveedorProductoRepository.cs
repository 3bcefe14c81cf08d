/*
 * Keeps one row per product key in the ERP database, holding the product's Proveedor1 and
 * category. Saving overwrites any existing row, and reading returns both fields in a
 * PreciosYControl.
 */
using Model.Entities;
using Model.Shared;

namespace Model.Concrete
{
    /// <summary>The supplier (Proveedor1) and supplier category of each product.</summary>
    public class SqlClaveProveedorProductoRepository : SqlRepository
    {
        public SqlClaveProveedorProductoRepository(ISqlConnectionDB connection = null) : base(connection, c => c.ERP) { }

        public void guardar(string clave, string proveedor1, string categoria)
        {
            // This is an upsert: a new key is inserted, and an existing key has both fields
            // replaced, so the table never holds two rows for one product.
            execute("INSERT INTO claveproveedorproducto (clave, proveedor1, categoria) VALUES (@p0, @p1, @p2) " +
                    "ON CONFLICT (clave) DO UPDATE SET proveedor1 = EXCLUDED.proveedor1, categoria = EXCLUDED.categoria",
                    clave, proveedor1, categoria);
        }

        /// <summary>Proveedor1 and Categoria of a product, or null.</summary>
        public PreciosYControl getBy(string clave)
        {
            // Only Proveedor1 and Categoria are filled in the returned object.
            return first<PreciosYControl>("SELECT proveedor1, categoria FROM claveproveedorproducto WHERE clave = @p0", clave);
        }
    }
}
