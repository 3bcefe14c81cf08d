/*
 * Writes one stock-movement row to the SAE table MINVE from a Kardex, including the NUM_MOV and
 * EXISTENCIA values set by the caller.
 */
using Model.Entities;
using Model.Shared;

namespace Model.Concrete
{
    /// <summary>
    /// The SAE stock movements (MINVE).
    /// </summary>
    public class SqlKardexRepository : SqlRepository
    {
        public SqlKardexRepository(ISqlConnectionDB connection = null) : base(connection, c => c.SAE) { }

        public void insert(Kardex movimiento)
        {
            // Only the movement is recorded here; unlike SqlInveRepository.movimiento, this method
            // does not touch the stock in INVE or MULT.
            execute("INSERT INTO MINVE (NUM_MOV, CVE_ART, ALMACEN, CVE_CPTO, FECHA_DOCU, TIPO_DOC, REFER, CLAVE_CLPV, CANT, COSTO, PRECIO, SIGNO, EXISTENCIA) " +
                    "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12)",
                    movimiento.NUM_MOV, movimiento.CVE_ART, movimiento.ALMACEN, movimiento.CVE_CPTO, movimiento.FECHA_DOCU, movimiento.TIPO_DOC,
                    movimiento.REFER, movimiento.CLAVE_CLPV, movimiento.CANT, movimiento.COSTO, movimiento.PRECIO, movimiento.SIGNO, movimiento.EXISTENCIA);
        }
    }
}
