/*
 * Product/service code catalog contract, with no members beyond the generic catalog operations.
 */
using Model.Entities;

namespace Model.Abstract
{
    public interface ICodigoProdServRepository : ICatalogoRepository<CodigoProdServ> { }
}
