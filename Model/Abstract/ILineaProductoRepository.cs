/*
 * Product-line catalog contract that also lets a line be saved.
 */
using Model.Entities;

namespace Model.Abstract
{
    public interface ILineaProductoRepository : ICatalogoRepository<LineaProducto>
    {
        bool save(LineaProducto linea);
    }
}
