/*
 * A picker over ERP clients that lists every client on load and, when Enter is pressed in the
 * filter box, replaces the list with the controller's filter results for the typed text. Accept
 * stores the highlighted row in ItemSeleccionado and returns true; an empty selection shows a
 * message instead. The controller is created on the first load, and each handler shows any
 * exception in a message box instead of letting it escape.
 */
using Controller.FaseII;
using Model.Abstract;
using Model.Concrete;
using Model.Entities;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Sylania.CatalogoFacturacion
{
    /// <summary>
    /// Interaction logic for DialogSelectorClientes.xaml
    /// </summary>
    public partial class DialogSelectorClientes : Window
    {
        SelectorClienteController controller;
        public DialogSelectorClientes()
        {
            InitializeComponent();
            this.Loaded += DialogLinea_Loaded;
        }
        void DialogLinea_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (controller == null)
                {
                    // Created only once, before the first query.
                    controller = new SelectorClienteController(new SqlClienteErpRepository(null));
                }
                IEnumerable<ClienteErp> items = controller.getClientes();
                refrehsDataGrid(items);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Ex: " + ex, "Sylania", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                TextBox tbox = sender as TextBox;
                string filter = tbox.Text;
                // Only Enter runs the filter; other keys leave the grid as it is.
                if (e.Key == Key.Return)
                {
                    IEnumerable<ClienteErp> items = controller.filter(filter);
                    refrehsDataGrid(items);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Ex: " + ex, "Sylania", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        private void refrehsDataGrid(IEnumerable<ClienteErp> clientes)
        {
            // Clearing the source first makes the grid rebind even if the same collection instance
            // is assigned again.
            this.datagridClientes.ItemsSource = null;
            this.datagridClientes.ItemsSource = clientes;
        }

        #region Boton_Click

        private void btnAceptar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.datagridClientes.SelectedItem == null)
                {
                    MessageBox.Show("Seleccione un elemento para realizar esta acción.", "SYLANIA",
                        MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                // The as cast yields null when the row is not a ClienteErp.
                ItemSeleccionado = this.datagridClientes.SelectedItem as ClienteErp;
                this.DialogResult = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Ex: " + ex, "Sylania", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        private void btnCancelar_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }
        #endregion
        /// <summary>
        /// Holds the accepted client after a true DialogResult.
        /// </summary>
        public ClienteErp ItemSeleccionado
        {
            get;
            set;
        }
    }
}
