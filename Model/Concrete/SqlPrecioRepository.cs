/*
 * Writes and reads one product's price in SAE's price table, keyed by product and price number;
 * the constants name price numbers 1 and 3.
 */
using Model.Abstract;
using Model.Shared;
using System;

namespace Model.Concrete
{
    /// <summary>The prices of the products (SAE PRECIO_X_PROD); price 1 is the public price.</summary>
    public class SqlPrecioRepository : SqlRepository, IPrecioRepository
    {
        public const int PUBLICO = 1;
        public const int PRECIO3 = 3;

        public SqlPrecioRepository(ISqlConnectionDB connection = null) : base(connection, c => c.SAE) { }

        public void guardar(string clave, int cvePrecio, float precio)
        {
            // ON CONFLICT turns the insert into an upsert: a second call for the same product and
            // price number replaces the price instead of adding a row.
            execute("INSERT INTO PRECIO_X_PROD (CVE_ART, CVE_PRECIO, PRECIO) VALUES (@p0, @p1, @p2) " +
                    "ON CONFLICT (CVE_ART, CVE_PRECIO) DO UPDATE SET PRECIO = EXCLUDED.PRECIO", clave, cvePrecio, precio);
        }

        public float getPrecio(string clave, int cvePrecio)
        {
            // A null from scalar, as for a missing row, reads as a price of 0.
            return Convert.ToSingle(scalar("SELECT PRECIO FROM PRECIO_X_PROD WHERE CVE_ART = @p0 AND CVE_PRECIO = @p1", clave, cvePrecio) ?? 0f);
        }
    }
}
