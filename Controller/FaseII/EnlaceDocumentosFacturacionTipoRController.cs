using Model.Concrete;
using Model.Entities;

namespace Controller.FaseII
{
    /// <summary>
    /// The delivery notes of a client that an invoice can take lines from.
    /// </summary>
    public class EnlaceDocumentosFacturacionTipoRController : EnlaceDocumentosController<AltaFacturaRemisionSae, FACTR, PAR_FACTR>
    {
        public EnlaceDocumentosFacturacionTipoRController(SqlClienteSaeRepository clientes, SqlAltaFacturaRemisionSaeRepository documentos) : base(clientes, documentos) { }
    }
}
