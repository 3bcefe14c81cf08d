/*
 * Shows the RegistroYAcumulados data of a caller's Producto by binding the whole product as
 * DataContext, and offers a test button that only shows a warning.
 */
using Model.Concrete;
using Model.Entities;
using System.Windows;
using System.Windows.Controls;

namespace Sylania.Alta
{
    /// <summary>
    /// Lógica de interacción para UCRegistroYAcumulado.xaml
    /// </summary>
    public partial class UCRegistroYAcumulado : UserControl
    {
        private Producto producto;

        public UCRegistroYAcumulado(Producto producto)
        {
            InitializeComponent();
            this.producto = producto;
            this.Loaded += UCRegistroYAcumulado_Loaded;
            
        }

        private void UCRegistroYAcumulado_Loaded(object sender, RoutedEventArgs e) {
            // Assigned on every Loaded, unlike the other Alta controls, which bind only once.
            this.DataContext = producto;
        }

        private void btnTest_Click(object sender, RoutedEventArgs e)
        {
            RegistroYAcumulados registro = producto.RegistroYAcumulados;
            MessageBox.Show("Quitar en produccion", "Fenix", MessageBoxButton.OK, MessageBoxImage.Warning);
        }
    }
}
