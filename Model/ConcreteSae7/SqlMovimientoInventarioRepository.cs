using Model.Shared;
using System;

namespace Model.ConcreteSae7
{
    /// <summary>
    /// SAE stock movements: each one is written to the kardex (MINVE) and changes the product's stock in the
    /// warehouse (MULT) and in total (INVE).
    /// </summary>
    public class SqlMovimientoInventarioRepository : SqlRepository
    {
        public SqlMovimientoInventarioRepository(ISqlConnectionDB connection = null) : base(connection, c => c.SAE) { }

        public bool existClaveProducto(string clave)
        {
            return scalar("SELECT 1 FROM inve WHERE cve_art = @p0", clave) != null;
        }

        /// <summary>Moves the quantity in (signo 1) or out (signo -1) of the warehouse, under the concept and reference.</summary>
        public void mover(string cveArt, int almacen, int concepto, string refer, float cantidad, float costo, int signo)
        {
            if (execute("UPDATE inve SET exist = exist + @p0 WHERE cve_art = @p1", signo * cantidad, cveArt) == 0)
                throw new Exception("No existe el producto " + cveArt);
            object existencia = scalar("INSERT INTO mult (cve_art, cve_alm, exist) VALUES (@p0, @p1, @p2) " +
                                       "ON CONFLICT (cve_art, cve_alm) DO UPDATE SET exist = mult.exist + @p2 RETURNING exist",
                                       cveArt, almacen, signo * cantidad);
            execute("INSERT INTO minve (cve_art, almacen, cve_cpto, fecha_docu, refer, cant, costo, signo, existencia) " +
                    "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8)",
                    cveArt, almacen, concepto, DateTime.Now, refer, cantidad, costo, signo, existencia);
        }
    }
}
