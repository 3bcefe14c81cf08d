using Model.Shared;

namespace Model.Concrete
{
    /// <summary>
    /// The invoices (FACTF) of SAE.
    /// </summary>
    public class SqlAltaFacturaSaeRepository : SqlDocumentoFacturaSaeRepository
    {
        public SqlAltaFacturaSaeRepository(ISqlConnectionDB connection = null) : base(connection, "F") { }
    }
}
