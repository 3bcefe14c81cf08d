/*
 * Gives the next new-product folio, taken from the history-record base for type NUEVO_PRODUCTO and
 * wrapped in a FolioProducto.
 */
using Model.Entities;
using Model.Shared;

namespace Model.Concrete
{
    public class SqlFolioProductoRepository : SqlRegistroHistorialRepository
    {
        public SqlFolioProductoRepository(ISqlConnectionDB connection = null) : base(connection) { }

        public FolioProducto getNextFolio()
        {
            return new FolioProducto { Folio = getNextFolio(RegistroHistorialTipo.NUEVO_PRODUCTO) };
        }
    }
}
