/*
 * Searches COI accounts by text and lets the user pick one with a double-click, but the dialog
 * closes with true only when the account's Tipo is "D". The controller is built when the window
 * loads, over a Firebird repository. Pressing Enter in the search box replaces the grid's rows
 * with the controller's results.
 */
using Controller;
using Model.Concrete;
using Model.Entities;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace Sylania.Catalogos
{
    /// <summary>
    /// Lógica de interacción para DialogCuentaCOI.xaml
    /// </summary>
    public partial class DialogCuentaCOI : Window
    {
        public CuentaCOI Cuenta { get; set; }
        CuentaCOIController controller;

        public DialogCuentaCOI()
        {
            InitializeComponent();
            this.Loaded += DialogCuentaCOI_Loaded;
        }
        private void DialogCuentaCOI_Loaded(object sender, RoutedEventArgs e)
        {
            if (controller == null)
            {
                controller = new CuentaCOIController(new FireBirdCuentaCOIRepository());
            }
        }

        private void datagridClientes_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (datagridClientes.SelectedItem != null)
            {
                Cuenta = datagridClientes.SelectedItem as CuentaCOI;
                // Cuenta is assigned before this check, so after a rejected pick it still holds
                // that account while the dialog stays open for another choice.
                if (Cuenta.Tipo.Equals("D"))
                {
                    DialogResult = true;
                }
                else {
                    MessageBox.Show("Solo se puden elegir cuentas tipo 'D'","Sylania",MessageBoxButton.OK,MessageBoxImage.Warning);
                }
            }
        }

        private void txtSearchName_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                string query = txtSearchName.Text;
                IEnumerable<CuentaCOI> cuentas = controller.getCuentas(query);
                datagridClientes.ItemsSource = cuentas;
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Cancel returns false, and Cuenta may still hold an account that was rejected
            // earlier.
            DialogResult = false;
        }
    }
}
