/*
 * Contract exposing a read-only DocumentoSae typed as IDocumentoBaseFactura.
 */
using Model.Entities;

namespace Sylania.ViewModel
{
    public interface IVMBaseDocumentoFacturaSae
    {
        IDocumentoBaseFactura DocumentoSae { get; }
    }
}
