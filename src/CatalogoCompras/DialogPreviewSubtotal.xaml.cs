/*
 * Shows a purchase document's figures by binding any IDocumentoBaseCompra as DataContext. It
 * focuses the subtotal box on load and closes with true on Accept; it has no cancel handler of its
 * own.
 */
using System.Windows;

namespace Sylania.CatalogoCompras
{
    /// <summary>
    /// Interaction logic for DialogPreviewSubtotal.xaml
    /// </summary>
    public partial class DialogPreviewSubtotal : Window
    {
        public DialogPreviewSubtotal(Model.Entities.IDocumentoBaseCompra documento)
        {
            InitializeComponent();
            this.DataContext = documento;
            this.Loaded += DialogTotalCompra_Loaded;
        }

        private void DialogTotalCompra_Loaded(object sender, RoutedEventArgs e)
        {
            txtSubtotal.Focus();
        }

        private void btnAceptar_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

    }
}
