using Model.Shared;

namespace Model.Concrete
{
    /// <summary>
    /// The folio of SAE remisiones (FOLIOSF, document type R).
    /// </summary>
    public class SqlFolioRemisionRepository : SqlRepository
    {
        public SqlFolioRemisionRepository(ISqlConnectionDB connection = null) : base(connection, c => c.SAE) { }

        /// <summary>Advances the folio and returns the key of the next remisión (series and number), or null when
        /// SAE has no folio for remisiones.</summary>
        public string next()
        {
            return (string)scalar("UPDATE FOLIOSF SET ULT_DOC = ULT_DOC + 1 WHERE TIP_DOC = @p0 RETURNING COALESCE(SERIE, '') || ULT_DOC", "R");
        }
    }
}
