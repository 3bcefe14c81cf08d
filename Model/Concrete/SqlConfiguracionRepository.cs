using Model.Shared;

namespace Model.Concrete
{
    public class SqlConfiguracionRepository : SqlRepository
    {
        public SqlConfiguracionRepository(ISqlConnectionDB connection = null) : base(connection, c => c.ERP) { }

        /// <summary>The warehouse of this installation.</summary>
        public int getAlmacenDefault()
        {
            return (int)scalar("SELECT almacendefault FROM configuracionmultialmacen");
        }
    }
}
