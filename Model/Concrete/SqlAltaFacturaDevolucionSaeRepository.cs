using Model.Shared;

namespace Model.Concrete
{
    /// <summary>
    /// The sales returns (FACTD) of SAE.
    /// </summary>
    public class SqlAltaFacturaDevolucionSaeRepository : SqlDocumentoFacturaSaeRepository
    {
        public SqlAltaFacturaDevolucionSaeRepository(ISqlConnectionDB connection = null) : base(connection, "D") { }
    }
}
