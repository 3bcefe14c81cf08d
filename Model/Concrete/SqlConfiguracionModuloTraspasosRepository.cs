/*
 * Reads and writes the transfer folio counters in the ERP database. getFirst loads the lowest-id
 * row, or a fresh object when there is none, and saveOrUpdate inserts or updates depending on the
 * object's Id.
 */
using Model.Entities;
using Model.Shared;

namespace Model.Concrete
{
    /// <summary>The transfers' folio counters.</summary>
    public class SqlConfiguracionModuloTraspasosRepository : SqlRepository
    {
        public SqlConfiguracionModuloTraspasosRepository(ISqlConnectionDB connection = null) : base(connection, c => c.ERP) { }

        /// <summary>The saved counters, or counters at 0 with Id 0 when none are saved yet.</summary>
        public ConfiguracionModuloTraspasos getFirst()
        {
            return first<ConfiguracionModuloTraspasos>("SELECT * FROM configuracionmodulotraspasos ORDER BY id LIMIT 1") ?? new ConfiguracionModuloTraspasos();
        }

        public void saveOrUpdate(ConfiguracionModuloTraspasos c)
        {
            // An Id below 1, as on getFirst's fresh object, means no row exists yet. The code
            // inserts and takes the new id from RETURNING, so a second save of the same object
            // updates instead of inserting again.
            if (c.Id < 1)
                c.Id = (int)scalar("INSERT INTO configuracionmodulotraspasos (consecutivofolio, consecutivofoliocancelacion) VALUES (@p0, @p1) RETURNING id",
                                   c.ConsecutivoFolio, c.ConsecutivoFolioCancelacion);
            else
                execute("UPDATE configuracionmodulotraspasos SET consecutivofolio = @p0, consecutivofoliocancelacion = @p1 WHERE id = @p2",
                        c.ConsecutivoFolio, c.ConsecutivoFolioCancelacion, c.Id);
        }
    }
}
