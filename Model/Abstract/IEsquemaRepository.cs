using Model.Entities;

namespace Model.Abstract
{
    /// <summary>
    /// Schema catalog contract, with no members beyond the generic catalog operations.
    /// </summary>
    public interface IEsquemaRepository : ICatalogoRepository<Esquema> { }
}
