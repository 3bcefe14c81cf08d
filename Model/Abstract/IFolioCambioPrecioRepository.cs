/*
 * Gives the next folio number as an int, for numbering documents.
 */
namespace Model.Abstract
{
    public interface IFolioCambioPrecioRepository
    {
        int getNextFolio();
    }
}
