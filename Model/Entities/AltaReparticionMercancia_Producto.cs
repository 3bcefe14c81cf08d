/*
 * Holds one product row of a distribution for editing in a bound grid. The product, description
 * and per-branch quantities raise PropertyChanged, and each of these changes also raises it for
 * the derived CantidadTotal, so a displayed total follows the edits. getFrom builds an assigned
 * row from a pre-order row by copying its product data and its three quantities. The PXR
 * quantities and the other plain properties raise no notice, so changes made to them after binding
 * go unannounced.
 */
using System.ComponentModel;

namespace Model.Entities
{
    /// <summary>
    /// A line of a distribution: the product and the quantities for CM, CB and FM; the ...PXR quantities are the
    /// ones still to be sent by transfer.
    /// </summary>
    public class AltaReparticionMercancia_Producto : INotifyPropertyChanged
    {
        private string producto, descripcion;
        private float cantidadCM, cantidadCB, cantidadFM;

        public bool IsAssigned { get; set; }

        public string Producto
        {
            get { return producto; }
            set { producto = value; notify(nameof(Producto)); }
        }

        public string Descripcion
        {
            get { return descripcion; }
            set { descripcion = value; notify(nameof(Descripcion)); }
        }

        public float UltimoCostoPorUnidad { get; set; }
        public float UnidadEmpaque { get; set; }
        public string LineaProducto { get; set; }
        public string Proveedor1 { get; set; }
        public string Proveedor2 { get; set; }

        public float CantidadCM
        {
            get { return cantidadCM; }
            set { cantidadCM = value; notify(nameof(CantidadCM)); }
        }

        public float CantidadCB
        {
            get { return cantidadCB; }
            set { cantidadCB = value; notify(nameof(CantidadCB)); }
        }

        public float CantidadFM
        {
            get { return cantidadFM; }
            set { cantidadFM = value; notify(nameof(CantidadFM)); }
        }

        /// <summary>
        /// CantidadTotal has no setter or backing field and is recomputed on every read; for
        /// example, quantities 2, 0 and 3.5 give 5.5.
        /// </summary>
        public float CantidadTotal => CantidadCM + CantidadCB + CantidadFM;

        public float CantidadCMPXR { get; set; }
        public float CantidadCBPXR { get; set; }
        public float CantidadFMPXR { get; set; }

        /// <summary>The line for a pre-order row: its product (so assigned) and the quantities to buy for each branch.</summary>
        public static AltaReparticionMercancia_Producto getFrom(PreOrdenFenix preOrden)
        {
            // The PXR quantities are not copied and stay at 0.
            return new AltaReparticionMercancia_Producto
            {
                IsAssigned = true,
                Producto = preOrden.Producto,
                Descripcion = preOrden.Descripcion,
                LineaProducto = preOrden.LineaProducto,
                UltimoCostoPorUnidad = preOrden.UltimoCostoPorUnidad,
                UnidadEmpaque = preOrden.UnidadEmpaque,
                Proveedor1 = preOrden.Proveedor1,
                Proveedor2 = preOrden.Proveedor2,
                CantidadCM = preOrden.CantidadCM,
                CantidadCB = preOrden.CantidadCB,
                CantidadFM = preOrden.CantidadFM
            };
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void notify(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
            // CantidadTotal has no setter of its own to announce its changes, so this is raised
            // after every notifying setter, including Producto and Descripcion, which do not
            // affect it.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(CantidadTotal)));
        }
    }
}
