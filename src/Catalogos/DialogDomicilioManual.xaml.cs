/*
 * Binds the window to either a customer or a supplier by making the passed object its DataContext,
 * so the XAML bindings work on that object itself. The success button closes the dialog with true,
 * and the only way to close with a result is that button.
 */
using Model.Entities;
using System.Windows;

namespace Sylania.Catalogos
{
    /// <summary>
    /// Lógica de interacción para DialogDomicilioManual.xaml
    /// </summary>
    public partial class DialogDomicilioManual : Window
    {
        public DialogDomicilioManual(ClienteErp cliente)
        {
            InitializeComponent();
            this.DataContext = cliente;
        }
        public DialogDomicilioManual(ProveedorErp proveedor)
        {
            InitializeComponent();
            this.DataContext = proveedor;
        }

        private void btnSuccess_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }


    }
}
