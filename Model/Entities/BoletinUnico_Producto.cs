/*
 * Holds one product of a price bulletin. Only CVE_ART and DESCR raise PropertyChanged, and they do
 * it inline in their setters. The dates, prices and per-branch flags are plain properties, and the
 * flags are filled in from the bulletin's branch list.
 */
using System;
using System.ComponentModel;

namespace Model.Entities
{
    /// <summary>A product of a bulletin: its normal and offer prices, dates and the branches it applies to.</summary>
    public class BoletinUnico_Producto : INotifyPropertyChanged
    {
        private string cveArt, descr;

        public string CVE_ART
        {
            get { return cveArt; }
            set { cveArt = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(CVE_ART))); }
        }

        public string DESCR
        {
            get { return descr; }
            set { descr = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(DESCR))); }
        }

        public DateTime FechaInicio { get; set; }
        public DateTime FechaFin { get; set; }
        public bool IsAssigned { get; set; }
        public float Preciaso { get; set; }
        public float PrecioNormal { get; set; }
        /// <summary>
        /// BoletinUnico.setNumeroDeSucursales sets each flag to true when its list contains "16",
        /// "23" or "26", and to false otherwise.
        /// </summary>
        public bool AplicaSucursal16 { get; set; }
        public bool AplicaSucursal23 { get; set; }
        public bool AplicaSucursal26 { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
