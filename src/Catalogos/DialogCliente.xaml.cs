/*
 * Lets the user look up ERP customers by name or by key and pick one. Pressing Enter in either
 * search box fills the grid with the controller's results. A double-click on a row stores that row
 * in Cliente and closes the dialog with true, while Cancel closes with false and leaves Cliente
 * unset. The controller is created when the window loads, so searches can only run after that
 * point.
 */
using Controller;
using Model.Abstract;
using Model.Concrete;
using Model.Entities;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace Sylania.Catalogos
{
    /// <summary>
    /// Lógica de interacción para DialogCliente.xaml
    /// </summary>
    public partial class DialogCliente : Window
    {
        /// <summary>
        /// Holds the chosen customer; it is meaningful only after the dialog closes with true.
        /// </summary>
        public ClienteErp Cliente { get; set; }
        SeleccionClienteController controller;

        public DialogCliente()
        {
            InitializeComponent();
            this.Loaded += DialogCliente_Loaded;
        }

        private void DialogCliente_Loaded(object sender, RoutedEventArgs e)
        {
            if (controller == null)
            {
                controller = new SeleccionClienteController(new SqlClienteErpRepository(null));
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        private void datagridClientes_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (datagridClientes.SelectedItem != null)
            {
                Cliente = datagridClientes.SelectedItem as ClienteErp;
                DialogResult = true;
            }
        }

        /// <summary>
        /// Each search replaces the grid's rows outright, and the name box and the key box search
        /// independently of each other.
        /// </summary>
        private void txtSearchName_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                string query = txtSearchName.Text;
                // The controller's searchClientesNombre is handed the box's text as typed.
                List<ClienteErp> clientes = controller.searchClientesNombre(query);
                datagridClientes.ItemsSource = clientes;
            }
        }

        private void txtSearchNumber_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                string query = txtSearchNumber.Text;
                List<ClienteErp> clientes = controller.searchClientesClave(query);
                datagridClientes.ItemsSource = clientes;
            }
        }
    }
}
