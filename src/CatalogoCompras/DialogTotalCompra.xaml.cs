/*
 * Binds an AltaCompraSae invoice as DataContext so its totals can be shown, and focuses the
 * subtotal box once loaded. It closes with true on Accept or false on Cancel, so the caller can
 * tell which button ended it.
 */
using System.Windows;

namespace Sylania.CatalogoCompras
{
    /// <summary>
    /// Interaction logic for DialogTotalCompra.xaml
    /// </summary>
    public partial class DialogTotalCompra : Window
    {
        public DialogTotalCompra(Model.Entities.AltaCompraSae factura)
        {
            InitializeComponent();
            this.DataContext = factura;
            this.Loaded += DialogTotalCompra_Loaded;
        }

        private void DialogTotalCompra_Loaded(object sender, RoutedEventArgs e)
        {
            // Focus is set in Loaded because the text box cannot take focus before the window is
            // shown.
            txtSubtotal.Focus();
        }

        private void btnAceptar_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void btnCancelar_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
