using Model.Entities;
using Model.Shared;

namespace Model.Concrete
{
    /// <summary>The free fields of a phase I purchase order: the supplier's reference and who receives it.</summary>
    public class SqlCampoLibreRepository : SqlRepository
    {
        public SqlCampoLibreRepository(ISqlConnectionDB connection) : base(connection, c => c.ERP) { }

        public void save(OrdenCompra orden)
        {
            execute("INSERT INTO campolibre (folio, refproveedor, entrega) VALUES (@p0, @p1, @p2)", orden.Folio, orden.RefProveedor, orden.Entrega);
        }
    }
}
