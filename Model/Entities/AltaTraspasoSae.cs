using System;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Model.Entities
{
    /// <summary>
    /// An inventory transfer between warehouses: an outgoing one (SAE movement 58) or the incoming one that
    /// receives it at the destination (movement 7). The two share the UUID.
    /// </summary>
    public class AltaTraspasoSae : INotifyPropertyChanged
    {
        private int numeroAlmacenDestino;

        public int Id { get; set; }
        public string TipoDocumento { get; set; }
        public string Tipo { get; set; }
        public int Numero { get; set; }
        public string Descripcion { get; set; }
        public int NumeroAlmacen { get; set; }

        public int NumeroAlmacenDestino
        {
            get { return numeroAlmacenDestino; }
            set
            {
                numeroAlmacenDestino = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(NumeroAlmacenDestino)));
            }
        }

        public string FolioDocumento { get; set; }
        public string Sucursal { get; set; }
        public string Observaciones { get; set; }
        public DateTime Fecha { get; set; }
        public string Estatus { get; set; }
        public string UUID { get; set; }
        public ObservableCollection<AltaTraspasoSae_Partida> Partidas { get; set; } = new ObservableCollection<AltaTraspasoSae_Partida>();

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
