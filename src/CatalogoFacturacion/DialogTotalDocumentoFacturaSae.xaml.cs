/*
 * Modal summary of any IDocumentoBaseFactura, so one window serves every document type
 * implementing that interface. The document is bound as DataContext, so the XAML bindings display
 * it and any two-way binding edits that object directly.
 */
using Model.Entities;
using System.Windows;
using System.Windows.Controls;

namespace Sylania.CatalogoFacturacion
{
    /// <summary>
    /// Interaction logic for DialogTotalDocumentoFacturaSae.xaml
    /// </summary>
    public partial class DialogTotalDocumentoFacturaSae : Window
    {
        public DialogTotalDocumentoFacturaSae(IDocumentoBaseFactura documento)
        {
            InitializeComponent(); 
            this.DataContext = documento;

            this.Loaded += DialogTotalDocumentoFacturaSae_Loaded;
        }

        private void DialogTotalDocumentoFacturaSae_Loaded(object sender, RoutedEventArgs e)
        {
            // Focus is set after Loaded, once the window is shown and the subtotal box can accept
            // keyboard input.
            txtSubtotal.Focus();
        }

        private void btnAceptar_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

        private void btnCancelar_Click(object sender, RoutedEventArgs e)
        {
            // Closes the dialog and makes ShowDialog return false.
            this.DialogResult = false;
        }
    }
}
