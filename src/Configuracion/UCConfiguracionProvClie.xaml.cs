/*
 * Exposes three properties of configuracion.ConfiguracionProvClie as pass-through properties on
 * the control itself, then makes the control its own DataContext so the XAML binds to them. Each
 * setter writes straight into the shared configuration object. On load, the manual radio buttons
 * are checked when the corresponding automatic flag is false.
 */
using System.Windows;
using System.Windows.Controls;

namespace Sylania.Configuracion
{
    /// <summary>
    /// Interaction logic for UCConfiguracionProvClie.xaml
    /// </summary>
    public partial class UCConfiguracionProvClie : UserControl
    {
        private Model.Entities.Configuracion configuracion;

        public UCConfiguracionProvClie(Model.Entities.Configuracion configuracion)
        {
            InitializeComponent();

            this.configuracion = configuracion;
            this.Loaded += UCConfiguracionRvu_Loaded;
        }

        private void UCConfiguracionRvu_Loaded(object sender, RoutedEventArgs e)
        {
            // Binding to the control rather than to the configuration lets the XAML use these
            // wrapper properties instead of the nested object path.
            this.DataContext = this;

            // Only the manual choices are set here; when a flag is true, the code leaves the radio
            // buttons untouched.
            if (!configuracion.ConfiguracionProvClie.ProveedorAutomatico)
            {
                rbConfigProveedorManual.IsChecked = true;
            }

            if (!configuracion.ConfiguracionProvClie.ClienteAutomatico)
            {
                rbConfigClienteManual.IsChecked = true;
            }
        }

        /// <summary>
        /// Reads and writes the underlying flag directly, so there is no copy to sync and no
        /// separate save step.
        /// </summary>
        public bool ConfiguracionClienteAutomatica
        {
            get { return configuracion.ConfiguracionProvClie.ClienteAutomatico;  }
            set { configuracion.ConfiguracionProvClie.ClienteAutomatico = value; }
        }

        public bool ConfiguracionProveedorAutomatica
        {
            get { return configuracion.ConfiguracionProvClie.ProveedorAutomatico; }
            set { configuracion.ConfiguracionProvClie.ProveedorAutomatico = value;}
        }

        public string EmailAvisos
        {
            get { return configuracion.ConfiguracionProvClie.EmailAvisos; }
            set { configuracion.ConfiguracionProvClie.EmailAvisos = value; }
        }
    }
}
