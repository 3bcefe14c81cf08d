/*
 * Hands out the next price-change folio by asking the history-record base class for the next folio
 * of type CAMBIO_PRECIO.
 */
using Model.Abstract;
using Model.Entities;
using Model.Shared;

namespace Model.Concrete
{
    public class SqlFolioCambioPrecioRepository : SqlRegistroHistorialRepository, IFolioCambioPrecioRepository
    {
        public SqlFolioCambioPrecioRepository(ISqlConnectionDB connection = null) : base(connection) { }

        public int getNextFolio()
        {
            return getNextFolio(RegistroHistorialTipo.CAMBIO_PRECIO);
        }
    }
}
