/*
 * Hands out note folios from the counter table folioobservacion and stores notes under them. The
 * caller reads the counter with getFolio and passes it to save, which raises it, stamps the note
 * and writes both the note and the new counter. getBy reads a note back and gives an empty note
 * when none matches.
 */
using Model.Entities;
using Model.Shared;

namespace Model.Concrete
{
    public class SqlObservacionRepository : SqlRepository
    {
        public SqlObservacionRepository(ISqlConnectionDB connection) : base(connection, c => c.ERP) { }

        public FolioObservacion getFolio()
        {
            return first<FolioObservacion>("SELECT numerofolio FROM folioobservacion");
        }

        /// <summary>Gives the note the next folio and stores it.</summary>
        public void save(Observacion observacion, FolioObservacion folio)
        {
            // The counter is raised before the insert, so the note takes the folio after the last
            // one stored: a counter of 41 gives the note folio 42, and 42 is written back.
            folio.NumeroFolio++;
            observacion.Folio = folio.NumeroFolio;
            execute("INSERT INTO observacion (folio, content) VALUES (@p0, @p1)", observacion.Folio, observacion.Content);
            execute("UPDATE folioobservacion SET numerofolio = @p0", folio.NumeroFolio);
        }

        public Observacion getBy(int folio)
        {
            return first<Observacion>("SELECT folio, content FROM observacion WHERE folio = @p0", folio) ?? new Observacion();
        }
    }
}
