/*
 * Appends one row per SAE stock movement to the ERP's log, with the movement number, product,
 * quantity, reference, user and date as given; nothing is read back or checked.
 */
using Model.Entities;
using Model.Shared;

namespace Model.Concrete
{
    /// <summary>
    /// The ERP's record of the SAE stock movements the program wrote.
    /// </summary>
    public class SqlRegistroHistorialMinveRepository : SqlRepository
    {
        public SqlRegistroHistorialMinveRepository(ISqlConnectionDB connection = null) : base(connection, c => c.ERP) { }

        public void insert(RegistroHistorialMinve registro)
        {
            execute("INSERT INTO registrohistorialminve (NUM_MOV, CVE_ART, CANT, Referencia, Usuario, Fecha) VALUES (@p0, @p1, @p2, @p3, @p4, @p5)",
                    registro.NUM_MOV, registro.CVE_ART, registro.CANT, registro.Referencia, registro.Usuario, registro.Fecha);
        }
    }
}
