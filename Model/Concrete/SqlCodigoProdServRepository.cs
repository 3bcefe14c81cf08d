/*
 * Product/service code catalog over the ERP table codigoprodserv. Its select and the columns
 * codigo and descripcion are passed to SqlCatalogoRepository.
 */
using Model.Abstract;
using Model.Entities;
using Model.Shared;

namespace Model.Concrete
{
    public class SqlCodigoProdServRepository : SqlCatalogoRepository<CodigoProdServ>, ICodigoProdServRepository
    {
        public SqlCodigoProdServRepository(ISqlConnectionDB connection = null)
            : base(connection, c => c.ERP, "SELECT codigo, descripcion FROM codigoprodserv", "codigo", "descripcion") { }
    }
}
