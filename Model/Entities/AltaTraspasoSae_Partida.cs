/*
 * Holds one line of a transfer for a bound grid. Cantidad, Producto, Descripcion, UnidadMedida and
 * CostoPorUnidad raise PropertyChanged through notify. The remaining properties, such as the
 * warehouse numbers, stock and price, are plain auto-properties that are set without notice.
 */
using System.ComponentModel;

namespace Model.Entities
{
    /// <summary>A line of a transfer: the product, the quantity moved and the product's data when it was picked.</summary>
    public class AltaTraspasoSae_Partida : INotifyPropertyChanged
    {
        private string producto, descripcion, unidadMedida;
        private float cantidad, costoPorUnidad;

        public float Cantidad
        {
            get { return cantidad; }
            set { cantidad = value; notify(nameof(Cantidad)); }
        }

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

        public string UnidadMedida
        {
            get { return unidadMedida; }
            set { unidadMedida = value; notify(nameof(UnidadMedida)); }
        }

        public float CostoPorUnidad
        {
            get { return costoPorUnidad; }
            set { costoPorUnidad = value; notify(nameof(CostoPorUnidad)); }
        }

        /// <summary>
        /// The properties from here on raise no change notification, so any change made to them
        /// after binding goes unannounced.
        /// </summary>
        public bool IsAssigned { get; set; }
        public int NumeroAlmacen { get; set; }
        public int NumeroAlmacenApuntado { get; set; }
        public float Existencia { get; set; }
        public string TipoProducto { get; set; }
        public float UnidadEmpaque { get; set; }
        public string Departamento { get; set; }
        public float Precio { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        private void notify(string name)
        {
            // The null-conditional call lets the setters run, for example inside an object
            // initializer, before any listener has subscribed.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
