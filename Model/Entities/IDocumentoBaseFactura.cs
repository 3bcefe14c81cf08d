using System.Collections.ObjectModel;

namespace Model.Entities
{
    /// <summary>
    /// A sales document (invoice, delivery note, return or quote) as the shared line grid sees it.
    /// </summary>
    public interface IDocumentoBaseFactura
    {
        ObservableCollection<IDocumentoBaseFactura_Partida> Partidas { get; }
        double Comision { get; }
        double Descuento { get; }
    }
}
