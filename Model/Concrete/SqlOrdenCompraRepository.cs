using Model.Entities;
using Model.Shared;

namespace Model.Concrete
{
    public class SqlOrdenCompraRepository : SqlRepository
    {
        public SqlOrdenCompraRepository(ISqlConnectionDB connection = null) : base(connection, c => c.ERP) { }

        public void save(OrdenCompra orden, string usuario)
        {
            execute("INSERT INTO ordencompra (folio, claveproveedor, numeroalmacen, descuento, folioobservacion, usuario) VALUES (@p0, @p1, @p2, @p3, @p4, @p5)",
                orden.Folio, orden.ClaveProveedor, orden.NumeroAlmacen, orden.Descuento, orden.Observacion.Folio, usuario);
        }

        /// <summary>The header of a saved order with its free fields and note (no products), or null.</summary>
        public OrdenCompra getBy(int folio)
        {
            OrdenCompra orden = first<OrdenCompra>(
                "SELECT o.folio, o.claveproveedor, o.numeroalmacen, o.descuento, c.refproveedor, c.entrega FROM ordencompra o LEFT JOIN campolibre c ON c.folio = o.folio WHERE o.folio = @p0", folio);
            if (orden != null)
                orden.Observacion = first<Observacion>("SELECT b.folio, b.content FROM ordencompra o JOIN observacion b ON b.folio = o.folioobservacion WHERE o.folio = @p0", folio) ?? new Observacion();
            return orden;
        }
    }
}
