using Model.Shared;

namespace Model.Concrete
{
    /// <summary>
    /// The delivery notes (FACTR) of SAE.
    /// </summary>
    public class SqlAltaFacturaRemisionSaeRepository : SqlDocumentoFacturaSaeRepository
    {
        public SqlAltaFacturaRemisionSaeRepository(ISqlConnectionDB connection = null) : base(connection, "R") { }
    }
}
