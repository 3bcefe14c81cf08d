using Model.Shared;

namespace Model.Concrete
{
    /// <summary>
    /// Reaches the stock kept on the linked server (the LINKED_ERP database).
    /// </summary>
    public class SqlRemoteUpdaterExistenciasInventario : SqlRepository
    {
        public SqlRemoteUpdaterExistenciasInventario(ISqlConnectionDB connection = null) : base(connection, c => c.LINKED_ERP) { }

        /// <summary>The number of products on the linked server, or null when the query gives no value.</summary>
        public int? counter()
        {
            return (int?)scalar("SELECT count(*)::int FROM inve");
        }
    }
}
