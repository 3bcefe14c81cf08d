/*
 * Keeps each wholesaler's product prices in the ERP table mayoristaproducto. The rows are read in
 * two shapes, deleted per wholesaler, and inserted one at a time.
 */
using Model.Entities;
using Model.Shared;
using System.Collections.Generic;

namespace Model.Concrete
{
    /// <summary>
    /// The price lists (table mayoristaproducto): that of the general supplier list (wholesaler 1) and those of
    /// the wholesalers.
    /// </summary>
    public class SqlMayoristaProductoRepository : SqlRepository
    {
        public SqlMayoristaProductoRepository(ISqlConnectionDB connection) : base(connection, c => c.ERP) { }

        public List<MayoristaProducto> getBy(int mayoristaId)
        {
            return query<MayoristaProducto>("SELECT * FROM mayoristaproducto WHERE MayoristaId = @p0 ORDER BY CVE_ART", mayoristaId);
        }

        public List<MayoristaProveedorProducto> getProveedorBy(int mayoristaId)
        {
            // Reads the same rows as getBy, but only three columns, renamed to CveArt and Precio
            // for MayoristaProveedorProducto.
            return query<MayoristaProveedorProducto>("SELECT MayoristaId, CVE_ART AS CveArt, PRECIO AS Precio FROM mayoristaproducto " +
                                                     "WHERE MayoristaId = @p0 ORDER BY CVE_ART", mayoristaId);
        }

        public void delete(int mayoristaId)
        {
            // Removes every price row of that wholesaler, not just a single product.
            execute("DELETE FROM mayoristaproducto WHERE MayoristaId = @p0", mayoristaId);
        }

        public void insert(int mayoristaId, string clave, double precio)
        {
            // Adds a row without checking for an existing row for the same wholesaler and product.
            execute("INSERT INTO mayoristaproducto (MayoristaId, CVE_ART, PRECIO) VALUES (@p0, @p1, @p2)", mayoristaId, clave, precio);
        }
    }
}
