using Model.Shared;
using System;

namespace Model.Concrete
{
    /// <summary>The stock of the SAE products: in total (INVE), by warehouse (MULT), and its movements (MINVE).</summary>
    public class SqlInventarioSaeRepository : SqlRepository
    {
        public SqlInventarioSaeRepository(ISqlConnectionDB connection = null) : base(connection, c => c.SAE) { }

        public bool existClave(string clave)
        {
            return scalar("SELECT 1 FROM INVE WHERE CVE_ART = @p0", clave) != null;
        }

        public bool existEnAlmacen(string clave, int almacen)
        {
            return scalar("SELECT 1 FROM MULT WHERE CVE_ART = @p0 AND CVE_ALM = @p1", clave, almacen) != null;
        }

        public float getExistencia(string clave, int almacen)
        {
            return Convert.ToSingle(scalar("SELECT EXIST FROM MULT WHERE CVE_ART = @p0 AND CVE_ALM = @p1", clave, almacen) ?? 0f);
        }

        /// <summary>The pieces that went out of a warehouse (SIGNO -1) in a period.</summary>
        public float getSalidas(string clave, int almacen, DateTime desde, DateTime hasta)
        {
            return Convert.ToSingle(scalar("SELECT COALESCE(SUM(CANT), 0) FROM MINVE WHERE CVE_ART = @p0 AND ALMACEN = @p1 AND SIGNO = -1 AND FECHA_DOCU BETWEEN @p2 AND @p3",
                clave, almacen, desde, hasta));
        }

        /// <summary>Moves stock of a product in a warehouse (signo 1 in, -1 out) and records the movement.</summary>
        public void mover(string clave, int almacen, float cantidad, int signo, float costo, int concepto, string referencia)
        {
            execute("UPDATE INVE SET EXIST = EXIST + @p0 WHERE CVE_ART = @p1", signo * cantidad, clave);
            execute("INSERT INTO MULT (CVE_ART, CVE_ALM, EXIST) VALUES (@p0, @p1, @p2) ON CONFLICT (CVE_ART, CVE_ALM) DO UPDATE SET EXIST = MULT.EXIST + @p2",
                clave, almacen, signo * cantidad);
            execute("INSERT INTO MINVE (CVE_ART, ALMACEN, CVE_CPTO, REFER, CANT, SIGNO, COSTO) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6)",
                clave, almacen, concepto, referencia, cantidad, signo, costo);
        }
    }
}
