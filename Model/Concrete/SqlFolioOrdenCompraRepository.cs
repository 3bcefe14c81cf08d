/*
 * Reads and overwrites the purchase-order folio number kept in the ERP table folioordencompra.
 */
using Model.Entities;
using Model.Shared;

namespace Model.Concrete
{
    public class SqlFolioOrdenCompraRepository : SqlRepository
    {
        public SqlFolioOrdenCompraRepository(ISqlConnectionDB connection) : base(connection, c => c.ERP) { }

        public FolioOrdenCompra get()
        {
            return first<FolioOrdenCompra>("SELECT numerofolio FROM folioordencompra");
        }

        public void update(FolioOrdenCompra folio)
        {
            // There is no WHERE clause, so every row of the table takes this number.
            execute("UPDATE folioordencompra SET numerofolio = @p0", folio.NumeroFolio);
        }
    }
}
