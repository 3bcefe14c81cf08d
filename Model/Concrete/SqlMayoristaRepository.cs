/*
 * Reads and updates wholesaler rows in the ERP database. getBy fetches one row by id, and update
 * rewrites its name and its two price-file column settings, using the id as the key; update
 * reports success only when execute returns 1.
 */
using Model.Entities;
using Model.Shared;

namespace Model.Concrete
{
    /// <summary>
    /// The wholesalers and their price-file settings (table mayorista).
    /// </summary>
    public class SqlMayoristaRepository : SqlRepository
    {
        public SqlMayoristaRepository(ISqlConnectionDB connection) : base(connection, c => c.ERP) { }

        public Mayorista getBy(int id)
        {
            return first<Mayorista>("SELECT * FROM mayorista WHERE Id = @p0", id);
        }

        public bool update(Mayorista mayorista)
        {
            return execute("UPDATE mayorista SET Nombre = @p0, ColumnaClave = @p1, ColumnaPrecio = @p2 WHERE Id = @p3",
                           mayorista.Nombre, mayorista.ColumnaClave, mayorista.ColumnaPrecio, mayorista.Id) == 1;
        }
    }
}
