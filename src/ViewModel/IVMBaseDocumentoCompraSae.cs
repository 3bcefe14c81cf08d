/*
 * Contract exposing a read-only DocumentoSae typed as IDocumentoBaseCompra.
 */
using Model.Entities;

namespace Sylania.ViewModel
{
    public interface IVMBaseDocumentoCompraSae
    {
        IDocumentoBaseCompra DocumentoSae { get; }
    }
}
