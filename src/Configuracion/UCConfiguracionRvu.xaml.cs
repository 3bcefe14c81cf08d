/*
 * Makes the shared Configuracion the DataContext once the control loads, so the XAML bindings read
 * and write that same instance.
 */
using System.Windows;
using System.Windows.Controls;

namespace Sylania.Configuracion
{
    /// <summary>
    /// Interaction logic for UCConfiguracionRvu.xaml
    /// </summary>
    public partial class UCConfiguracionRvu : UserControl
    {
        private Model.Entities.Configuracion configuracion;

        public UCConfiguracionRvu(Model.Entities.Configuracion configuracion)
        {
            InitializeComponent();

            this.configuracion = configuracion;
            this.Loaded += UCConfiguracionRvu_Loaded; 
        }

        private void UCConfiguracionRvu_Loaded(object sender, RoutedEventArgs e)
        {
            this.DataContext = configuracion;
        }
    }
}
