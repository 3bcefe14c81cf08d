/*
 * A user control edits the extra fields of the ClienteErp passed to its constructor and writes
 * every change straight into that same object. On Loaded it binds the customer as DataContext and
 * copies its values into the combo boxes and text boxes. The combo handlers and the account and
 * client-type dialogs then write the user's choices back. The credit combo stores CREDITO_SI or
 * CREDITO_NO and enables or disables the credit panels to match.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Model.Entities;
namespace Sylania.Catalogos
{
    /// <summary>
    /// Interaction logic for UCClientesDatosAdicionales.xaml
    /// </summary>
    public partial class UCClientesDatosAdicionales : UserControl
    {
        /// <summary>
        /// Combo-box indexes: item 0 means credit is authorised and item 1 means it is not.
        /// </summary>
        public static int CREDITO_AUTORIZADO_SI = 0;
        public static int CREDITO_AUTORIZADO_NO = 1;
        private ClienteErp cliente;
        public UCClientesDatosAdicionales(ClienteErp cliente)
        {
            InitializeComponent();
            this.cliente = cliente;

            Loaded += UCClientesDatosAdicionales_Loaded;

        }

        private void UCClientesDatosAdicionales_Loaded(object sender, RoutedEventArgs e)
        {
            DataContext = cliente;
            cbOrigen.Text = cliente.origen_fuente;
            cbSexo.Text = cliente.sexo;
            cbTipoActividad.Text = cliente.tipo_actividad;
            txtTipoCliente.Text = cliente.TIPO_CLIENTE;
            txtCuentaContable.Text = cliente.CUENTA_CONTABLE;
            // Credit shows what the customer has; "NO" also disables the credit fields through the handler.
            cbCreditoAutorizado.SelectedIndex = cliente.credito_autorizado == ClienteErp.CREDITO_SI ? CREDITO_AUTORIZADO_SI : CREDITO_AUTORIZADO_NO;
        }

        /// <summary>
        /// Writes the account only when the dialog returns true. The text box and the customer are
        /// updated together so they stay in step, and any exception is shown with its full text
        /// rather than thrown.
        /// </summary>
        private void btnSearchCuentaContable_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                DialogCuentaCOI dialog = new DialogCuentaCOI();
                dialog.Owner = Window.GetWindow(this);
                bool? result = dialog.ShowDialog();

                if ( result == true)
                {
                    CuentaCOI selectedCuenta = dialog.Cuenta;
                    txtCuentaContable.Text = selectedCuenta.Num_cta;
                    cliente.CUENTA_CONTABLE = selectedCuenta.Num_cta;
                }

            }catch ( Exception ex)
            {
                MessageBox.Show(string.Format("Error: {0}", ex), "Fenix", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Takes the selected ComboBoxItem's Content as a string; if that Content is not a string,
        /// the `as` cast stores null in the customer field.
        /// </summary>
        private void cbOrigen_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string origen = ((sender as ComboBox).SelectedItem as ComboBoxItem).Content as string;
            cliente.origen_fuente = origen;
        }

        private void cbSexo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string sexo = ((sender as ComboBox).SelectedItem as ComboBoxItem).Content as string;
            cliente.sexo = sexo;
        }

        private void cbTipoActividad_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string tipo = ((sender as ComboBox).SelectedItem as ComboBoxItem).Content as string;
            cliente.tipo_actividad = tipo;
        }

        /// <summary>
        /// A cancelled dialog leaves both the customer's TIPO_CLIENTE and the text box unchanged.
        /// </summary>
        private void btnSeleccionCliente_Click(object sender, RoutedEventArgs e)
        {
            DialogTipoCliente dialog = new DialogTipoCliente();
            dialog.Owner = Window.GetWindow(this);
            bool? result = dialog.ShowDialog();

            if ( result == true)
            {
                TipoCliente pickedTipo = dialog.TipoCliente;
                cliente.TIPO_CLIENTE = pickedTipo.Clasf;
                txtTipoCliente.Text = pickedTipo.Clasf;
            }
        }

        private void cbCreditoAutorizado_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            
            // Only index 1 counts as no credit; index 0 or -1 (no selection) sets CREDITO_SI and
            // enables the three credit panels.
            if (cbCreditoAutorizado.SelectedIndex == CREDITO_AUTORIZADO_NO)
            {
                cliente.credito_autorizado = ClienteErp.CREDITO_NO;
                spDiasCredito.IsEnabled = false;
                spLimiteCredito.IsEnabled = false;
                spSaldo.IsEnabled = false;
            }
            else
            {
                cliente.credito_autorizado = ClienteErp.CREDITO_SI;
                spDiasCredito.IsEnabled = true;
                spLimiteCredito.IsEnabled = true;
                spSaldo.IsEnabled = true;
            }
        }
    }
}
