/*
 * Records which Arsis product changes have been applied, one row per change id: getBy looks a
 * change id up, and insert adds its record with the processed flag and date.
 */
using Model.Entities;
using Model.Shared;

namespace Model.Concrete
{
    public class SqlRegistroReplicaArsisProdChangesRepository : SqlRepository
    {
        public SqlRegistroReplicaArsisProdChangesRepository(ISqlConnectionDB connection = null) : base(connection, c => c.ERP) { }

        /// <summary>The record of an Arsis change, or null when it has never been applied.</summary>
        public RegistroReplicaArsisProdChanges getBy(int idTempProdChanges)
        {
            return first<RegistroReplicaArsisProdChanges>("SELECT idtempprodchanges, procesado, fecha FROM registroreplicaarsisprodchanges " +
                                                          "WHERE idtempprodchanges = @p0", idTempProdChanges);
        }

        public void insert(RegistroReplicaArsisProdChanges registro)
        {
            // The id is not looked up first, so callers that must avoid a second record for a
            // change have to call getBy before this.
            execute("INSERT INTO registroreplicaarsisprodchanges (idtempprodchanges, procesado, fecha) VALUES (@p0, @p1, @p2)",
                    registro.IdTempProdChanges, registro.Procesado, registro.Fecha);
        }
    }
}
