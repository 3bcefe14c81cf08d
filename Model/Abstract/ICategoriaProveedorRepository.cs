/*
 * Supplier-category catalog contract, with no members beyond the generic catalog operations.
 */
using Model.Entities;

namespace Model.Abstract
{
    public interface ICategoriaProveedorRepository : ICatalogoRepository<CategoriaProveedor> { }
}
