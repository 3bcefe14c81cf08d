using Model.Shared;

namespace Model.Concrete
{
    /// <summary>
    /// The ERP's configuration (written here only as far as invoicing reads it: the default warehouse).
    /// </summary>
    public class SqlConfiguracionRepository : SqlRepository
    {
        public SqlConfiguracionRepository(ISqlConnectionDB connection = null) : base(connection, c => c.ERP) { }

        public int getAlmacenDefault()
        {
            return (int)scalar("SELECT AlmacenDefault FROM configuracionmultialmacen");
        }
    }
}
