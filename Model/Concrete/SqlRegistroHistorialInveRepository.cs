/*
 * Appends one row per SAE stock change to the ERP's log. It keeps the product, the stock before
 * and after, a reference, the user and the date exactly as the caller sets them; nothing is read
 * back.
 */
using Model.Entities;
using Model.Shared;

namespace Model.Concrete
{
    /// <summary>
    /// The ERP's record of the SAE stock changes the program made.
    /// </summary>
    public class SqlRegistroHistorialInveRepository : SqlRepository
    {
        public SqlRegistroHistorialInveRepository(ISqlConnectionDB connection = null) : base(connection, c => c.ERP) { }

        public void insert(RegistroHistorialInve registro)
        {
            execute("INSERT INTO registrohistorialinve (CVE_ART, ExistenciaAnterior, ExistenciaNueva, Referencia, Usuario, Fecha) " +
                    "VALUES (@p0, @p1, @p2, @p3, @p4, @p5)",
                    registro.CVE_ART, registro.ExistenciaAnterior, registro.ExistenciaNueva, registro.Referencia, registro.Usuario, registro.Fecha);
        }
    }
}
