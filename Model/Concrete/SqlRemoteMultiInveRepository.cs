using Model.Entities;
using Model.Shared;

namespace Model.Concrete
{
    /// <summary>The new products to be replicated to the inventory of other warehouses.</summary>
    public class SqlRemoteMultiInveRepository : SqlRepository
    {
        public SqlRemoteMultiInveRepository(ISqlConnectionDB connection = null) : base(connection, c => c.ERP) { }

        public void insert(Producto producto, int almacen)
        {
            execute("INSERT INTO multiinve (cve_art, cve_alm, descr) VALUES (@p0, @p1, @p2)",
                    producto.DatosGenerales.Clave, almacen, producto.DatosGenerales.Descripcion);
        }
    }
}
