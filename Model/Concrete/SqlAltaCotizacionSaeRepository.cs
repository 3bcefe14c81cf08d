using Model.Shared;

namespace Model.Concrete
{
    /// <summary>
    /// The quotes (FACTC) of SAE.
    /// </summary>
    public class SqlAltaCotizacionSaeRepository : SqlDocumentoFacturaSaeRepository
    {
        public SqlAltaCotizacionSaeRepository(ISqlConnectionDB connection = null) : base(connection, "C") { }
    }
}
