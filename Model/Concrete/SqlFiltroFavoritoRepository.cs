/*
 * Stores the saved filters of the multi-warehouse report in the ERP database. Filters can be
 * listed by name, added, or deleted by id.
 */
using Model.Entities;
using Model.Shared;
using System.Collections.Generic;

namespace Model.Concrete
{
    /// <summary>The saved filters of the multi-warehouse report.</summary>
    public class SqlFiltroFavoritoRepository : SqlRepository
    {
        public SqlFiltroFavoritoRepository(ISqlConnectionDB connection = null) : base(connection, c => c.ERP) { }

        public IEnumerable<FiltroFavorito> getAll()
        {
            return query<FiltroFavorito>("SELECT * FROM filtrofavorito ORDER BY nombre");
        }

        public void save(FiltroFavorito f)
        {
            // The id generated by the INSERT is written back into f, so the same object can later
            // be passed to remove by its Id.
            f.Id = (int)scalar("INSERT INTO filtrofavorito (nombre, lineas, proveedores, categorias, lineasindex, proveedoresindex, categoriasindex) " +
                               "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6) RETURNING id",
                               f.Nombre, f.Lineas, f.Proveedores, f.Categorias, f.LineasIndex, f.ProveedoresIndex, f.CategoriasIndex);
        }

        public void remove(int id)
        {
            // An id with no matching row deletes nothing.
            execute("DELETE FROM filtrofavorito WHERE id = @p0", id);
        }
    }
}
