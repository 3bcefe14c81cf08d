using System.Collections.ObjectModel;

namespace Model.Entities
{
    /// <summary>A SAE purchase document being captured: a purchase, a purchase order or a purchase return.</summary>
    public interface IDocumentoBaseCompra
    {
        ObservableCollection<IDocumentoBaseCompra_Partida> Partidas { get; }
        float DescuentoSugerido { get; }
    }
}
