using System.ComponentModel;

namespace Model.Entities
{
    /// <summary>
    /// A product of a rotating physical count: its stock in the system (EXIST), the counted stock (FISICO) and the
    /// difference in pieces and in cost; AJUSTAR marks it for adjustment. The grid shows the members in this order.
    /// </summary>
    public class InventarioRotativo : INotifyPropertyChanged
    {
        private float? fisico;

        public string CVE_ART { get; set; }
        public string DESCR { get; set; }
        public float UNI_EMP { get; set; }
        public string LIN_PROD { get; set; }
        public string DD { get; set; }
        public string PROV1 { get; set; }
        public string PROV2 { get; set; }
        public float ULT_COSTO { get; set; }
        public float EXIST { get; set; }

        public float? FISICO
        {
            get { return fisico; }
            set
            {
                fisico = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(FISICO)));
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(DIF_PIEZAS)));
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(DIF_COSTO)));
            }
        }

        /// <summary>Counted minus system stock: below zero pieces are missing, above zero there are more.</summary>
        public float DIF_PIEZAS => (FISICO ?? EXIST) - EXIST;

        public float DIF_COSTO => DIF_PIEZAS * ULT_COSTO;

        public bool AJUSTAR { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
