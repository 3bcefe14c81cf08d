using Model.Entities;
using Model.Shared;

namespace Model.Concrete
{
    public class SqlConfiguracionRepository : SqlRepository
    {
        public SqlConfiguracionRepository(ISqlConnectionDB connection = null) : base(connection, c => c.ERP) { }

        public ConfiguracionMultialmacen getConfiguracionMultialmacen()
        {
            return first<ConfiguracionMultialmacen>("SELECT replicacionautomatica FROM configuracionmultialmacen")
                   ?? new ConfiguracionMultialmacen();
        }
    }
}
