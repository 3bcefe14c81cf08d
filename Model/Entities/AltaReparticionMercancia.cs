using System;
using System.Collections.ObjectModel;

namespace Model.Entities
{
    /// <summary>A distribution of goods: how much of each product goes to the branches CM, CB and FM.</summary>
    public class AltaReparticionMercancia
    {
        public int Id { get; set; }
        public string Folio { get; set; }
        public string Estatus { get; set; }
        public DateTime FechaElaboracion { get; set; }
        public DateTime? FechaCancelacion { get; set; }
        public string Observaciones { get; set; }
        public string Proveedor { get; set; }
        public ObservableCollection<AltaReparticionMercancia_Producto> Partidas { get; set; } = new ObservableCollection<AltaReparticionMercancia_Producto>();
    }
}
