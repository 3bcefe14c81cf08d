/*
 * Bindable holder for three folder paths and three file names, one pair each for purchases, orders
 * and returns. Each setter stores the new value and raises PropertyChanged through notify only
 * when the value actually differs, so WPF bindings refresh without redundant events. The
 * constructor gives default file names, while the paths start as null. The six properties share
 * names with the user-scoped settings in the Settings class.
 */
using System.ComponentModel;

namespace Sylania.ViewModel
{
    public class ConfigModuloCompras : INotifyPropertyChanged
    {
        #region Miembros

        /// <summary>
        /// None of the three path fields is set by the constructor, so they stay null until
        /// assigned.
        /// </summary>
        private string pathCompras;

        private string pathOrdenes;

        private string pathDevoluciones;

        private string nombreArchivoCompras;

        private string nombreArchivoOrdenes;

        private string nombreArchivoDevoluciones;

        #endregion

        #region Notificador

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Constructores

        /// <summary>
        /// Only the file names get defaults here; a bound view shows empty paths until the caller
        /// fills them.
        /// </summary>
        public ConfigModuloCompras()
        {
            this.nombreArchivoCompras = "Compra";
            this.nombreArchivoOrdenes = "Orden";
            this.nombreArchivoDevoluciones = "Devolucion";
        }

        #endregion

        #region Propiedas

        public string PathCompras
        {
            get { return this.pathCompras; }
            set
            {
                // The string != operator compares text by value, so assigning the same text raises
                // nothing, while changing null to an empty string counts as a change and notifies.
                if (value != this.pathCompras)
                {
                    this.pathCompras = value;
                    notify("PathCompras");
                }
            }
        }

        public string PathOrdenes
        {
            get { return this.pathOrdenes; }
            set
            {
                if (value != this.pathOrdenes)
                {
                    this.pathOrdenes = value;
                    notify("PathOrdenes");
                }
            }
        }

        public string PathDevoluciones
        {
            get { return this.pathDevoluciones; }
            set
            {
                if (value != this.pathDevoluciones)
                {
                    this.pathDevoluciones = value;
                    notify("PathDevoluciones");
                }
            }
        }

        public string NombreArchivoCompras
        {
            get { return this.nombreArchivoCompras; }
            set
            {
                if (value != this.nombreArchivoCompras)
                {
                    this.nombreArchivoCompras = value;
                    notify("NombreArchivoCompras");
                }
            }
        }

        public string NombreArchivoOrdenes
        {
            get { return this.nombreArchivoOrdenes; }
            set
            {
                if (value != this.nombreArchivoOrdenes)
                {
                    this.nombreArchivoOrdenes = value;
                    notify("NombreArchivoOrdenes");
                }
            }
        }

        public string NombreArchivoDevoluciones
        {
            get { return this.nombreArchivoDevoluciones; }
            set
            {
                if (value != this.nombreArchivoDevoluciones)
                {
                    this.nombreArchivoDevoluciones = value;
                    notify("NombreArchivoDevoluciones");
                }
            }
        }

        #endregion

        #region Metodos

        /// <summary>
        /// The null check skips raising the event when no one has subscribed; propName must match
        /// the property name exactly, or bindings on that property will not refresh.
        /// </summary>
        public void notify(string propName)
        {
            if(this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }

        #endregion
    }
}
