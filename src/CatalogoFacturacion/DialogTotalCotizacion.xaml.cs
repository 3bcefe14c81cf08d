/*
 * Modal summary of an AltaCotizacionSae that the user confirms or cancels. The quote is the
 * DataContext, so the XAML bindings read from the passed object and any two-way binding edits it
 * directly.
 */
using Model.Entities;
using System.Windows;
using System.Windows.Controls;

namespace Sylania.CatalogoFacturacion
{
    /// <summary>
    /// Interaction logic for DialogTotalCotizacion.xaml
    /// </summary>
    public partial class DialogTotalCotizacion : Window
    {
        public DialogTotalCotizacion(AltaCotizacionSae cotizacion)
        {
            InitializeComponent(); 
            this.DataContext = cotizacion;

            this.Loaded += DialogTotalCotizacion_Loaded;
        }

        private void DialogTotalCotizacion_Loaded(object sender, RoutedEventArgs e)
        {
            // Focus is given in Loaded because the control cannot take keyboard focus before the
            // window is shown.
            txtSubtotal.Focus();
        }

        private void btnAceptar_Click(object sender, RoutedEventArgs e)
        {
            // Closes the dialog and makes ShowDialog return true.
            this.DialogResult = true;
        }

        private void btnCancelar_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }
    }
}
