/*
 * Shows a billing document's subtotal by binding the window to the document that is passed in,
 * puts focus on the subtotal box once the window loads, and Accept closes the dialog with a true
 * result.
 */
using Controller.FaseII;
using Model.Entities;
using System.Windows;
using System.Windows.Controls;

namespace Sylania.CatalogoFacturacion
{
    /// <summary>
    /// Interaction logic for DialogPreviewSubtotal.xaml
    /// </summary>
    public partial class DialogPreviewSubtotal : Window
    {
        public DialogPreviewSubtotal(IDocumentoBaseFactura documento)
        {
            InitializeComponent();
            this.DataContext = documento;
            this.Loaded += DialogTotalCompra_Loaded;
        }
        void DialogTotalCompra_Loaded(object sender, RoutedEventArgs e)
        {
            this.txtSubtotal.Focus();
        }
        private void btnAceptar_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }
    }
}
