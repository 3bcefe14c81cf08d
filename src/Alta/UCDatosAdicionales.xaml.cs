/*
 * Shows the additional-data section for one product, which becomes the binding source once the
 * control has loaded.
 */
using System.Windows;
using System.Windows.Controls;
using Model.Entities;

namespace Sylania.Alta
{
    /// <summary>
    /// Interaction logic for UCDatosAdicionales.xaml
    /// </summary> 
    public partial class UCDatosAdicionales : UserControl
    {
        private Producto producto;

        public UCDatosAdicionales(Producto producto)
        {
            this.producto = producto;   
            // Hooked before InitializeComponent. DataContext is assigned only when Loaded fires.
            Loaded += UCDatosAdicionales_Loaded;   
            InitializeComponent();
        }

        private void UCDatosAdicionales_Loaded(object sender, RoutedEventArgs e)
        {
            DataContext = producto;
        }
    }
}
