/*
 * Runs SQL on the SAE connection, both to reset one key's catalogue rows and to read stock and
 * balance back as doubles.
 */
namespace Tests
{
    /// <summary>Puts the SAE rows a test needs (each test with its own keys) and reads values back.</summary>
    internal static class SaeDatos
    {
        internal static object scalar(string sql, params object[] valores) => Db.Scalar(c => c.SAE, sql, valores);

        /// <summary>Drops the client's documents and puts afresh a client, a seller and a product with stock 10 in warehouse 1, public price 100, cost 60, IVA 16%.</summary>
        internal static void catalogos(string clave, float limiteCredito = 0)
        {
            // In each of the four document tables the lines are deleted before their headers,
            // because the subquery finds the lines through the header's client.
            foreach (string t in new[] { "F", "R", "D", "C" })
                scalar($"DELETE FROM PAR_FACT{t} WHERE CVE_DOC IN (SELECT CVE_DOC FROM FACT{t} WHERE CVE_CLPV = @p0); DELETE FROM FACT{t} WHERE CVE_CLPV = @p0", clave);
            // The same key is used for the client, the seller and the product. The tax scheme
            // insert is skipped when that row already exists, so the row is shared across tests.
            scalar("DELETE FROM CLIE WHERE CLAVE = @p0; DELETE FROM VEND WHERE CVE_VEND = @p0; DELETE FROM INVE WHERE CVE_ART = @p0; " +
                   "DELETE FROM MULT WHERE CVE_ART = @p0; DELETE FROM PRECIO_X_PROD WHERE CVE_ART = @p0; " +
                   "INSERT INTO CLIE (CLAVE, STATUS, NOMBRE, RFC, LIMCRED, CON_CREDITO, SALDO) VALUES (@p0, 'A', 'Cliente ' || @p0, 'XAXX010101000', @p1, 'S', 0); " +
                   "INSERT INTO VEND (CVE_VEND, NOMBRE) VALUES (@p0, 'Vendedor ' || @p0); " +
                   "INSERT INTO IMPU (CVE_ESQIMPU, IMPUESTO1, IMPUESTO4) VALUES (16, 0, 16) ON CONFLICT DO NOTHING; " +
                   "INSERT INTO INVE (CVE_ART, DESCR, EXIST, COSTO_PROM, UNI_MED, TIPO_ELE, LIN_PROD, CVE_ESQIMPU) VALUES (@p0, 'Producto ' || @p0, 10, 60, 'PZA', 'P', 'L1', 16); " +
                   "INSERT INTO MULT (CVE_ART, CVE_ALM, EXIST) VALUES (@p0, 1, 10); " +
                   "INSERT INTO PRECIO_X_PROD (CVE_ART, CVE_PRECIO, PRECIO) VALUES (@p0, 1, 100);", clave, limiteCredito);
        }

        /// <summary>
        /// The direct cast needs the query to return a boxed double; any other numeric type throws
        /// InvalidCastException, and a missing row throws as well.
        /// </summary>
        internal static double existencia(string clave)
        {
            return (double)scalar("SELECT EXIST FROM INVE WHERE CVE_ART = @p0", clave);
        }

        internal static double existenciaAlmacen(string clave)
        {
            // Reads warehouse 1 only, which is the warehouse that catalogos stocks.
            return (double)scalar("SELECT EXIST FROM MULT WHERE CVE_ART = @p0 AND CVE_ALM = 1", clave);
        }

        internal static double saldo(string clave)
        {
            return (double)scalar("SELECT SALDO FROM CLIE WHERE CLAVE = @p0", clave);
        }
    }
}
