/*
 * Shows the customer types returned by a controller over MockTipoClienteRepository and lets the
 * user pick one. The grid is filled when the window loads. A double-click stores the row in
 * TipoCliente and closes with true, and Cancel closes with false.
 */
using Controller;
using Model.Entities;
using Model.Mock;
using System.Windows;
using System.Windows.Input;

namespace Sylania.Catalogos
{
    /// <summary>
    /// Lógica de interacción para DialogTipoCliente.xaml
    /// </summary>
    public partial class DialogTipoCliente : Window
    {
        public TipoCliente TipoCliente { get; set; }
        TipoClienteController controller;
        public DialogTipoCliente()
        {
            InitializeComponent();
            this.Loaded += DialogTipoCliente_Loaded;
        }

        private void DialogTipoCliente_Loaded(object sender, RoutedEventArgs e)
        {
            if (controller == null)
            {
                controller = new TipoClienteController(new MockTipoClienteRepository());
            }
            dgTiposCliente.ItemsSource = controller.getTipos();
        }

        private void dgTiposCliente_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (dgTiposCliente.SelectedItem != null)
            {
                // If the selected row is not a TipoCliente, the property gets null, yet the dialog
                // still closes with true.
                TipoCliente = dgTiposCliente.SelectedItem as TipoCliente;
                DialogResult = true;
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }


}
