using Model.Concrete;
using Model.Entities;

namespace Controller.FaseII
{
    /// <summary>
    /// The invoices of a client that a sales return can take lines from.
    /// </summary>
    public class EnlaceDocumentosDevolucionFacturacionController : EnlaceDocumentosController<AltaFacturaSae, FACTF, PAR_FACTF>
    {
        public EnlaceDocumentosDevolucionFacturacionController(SqlClienteSaeRepository clientes, SqlAltaFacturaSaeRepository documentos) : base(clientes, documentos) { }
    }
}
