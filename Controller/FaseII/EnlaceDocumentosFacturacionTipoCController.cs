using Model.Concrete;
using Model.Entities;

namespace Controller.FaseII
{
    /// <summary>
    /// The quotes of a client that an invoice can take lines from.
    /// </summary>
    public class EnlaceDocumentosFacturacionTipoCController : EnlaceDocumentosController<AltaCotizacionSae, FACTC, PAR_FACTC>
    {
        public EnlaceDocumentosFacturacionTipoCController(SqlClienteSaeRepository clientes, SqlAltaCotizacionSaeRepository documentos) : base(clientes, documentos) { }
    }
}
