/*
 * Edits the additional data of a supplier object it receives, setting that object as DataContext
 * and writing each choice back into it. On Loaded it fills the credit checkbox, payment combo,
 * bank combo and text fields from the supplier. The checkbox, combo and dialog handlers then copy
 * every change into the same object, which the parent form later checks and saves. Choosing
 * "Transferencia" as payment method shows the bank fields and hides the description for other
 * methods; any other choice does the reverse.
 */
using Controller;
using Model.Entities;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Sylania.Catalogos
{
    /// <summary>
    /// Lógica de interacción para UCProveedorDatosAdicionales.xaml
    /// </summary>
    public partial class UCProveedorDatosAdicionales : UserControl
    {
        public UCProveedorDatosAdicionales(ProveedorErp proveedor)
        {
            InitializeComponent();
            this.Proveedor = proveedor;
            this.Loaded += UCProveedorDatosAdicionales_Loaded;
        }

        void UCProveedorDatosAdicionales_Loaded(object sender, RoutedEventArgs e)
        {
            this.DataContext = this.Proveedor;
            // Setting IsChecked to a value different from its current one raises Checked or
            // Unchecked, whose handlers enable or disable the credit fields and write the same
            // credit value back.
            if (this.Proveedor.credito_autorizado.Equals(ProveedorErp.CREDITO_SI))
            {
                cbManejoCredito.IsChecked = true;
            }
            else
            {
                cbManejoCredito.IsChecked = false;
            }
            // FORMA_PAGO is used directly as the combo index, so the item order fixes the stored
            // value; changing the selection raises SelectionChanged, which shows or hides the bank
            // fields.
            cbFormaPago.SelectedIndex = this.Proveedor.FORMA_PAGO;
            // "-1" means no bank; otherwise a linear search compares each item's Tag with BANCO,
            // the last match wins, and no match leaves the index at -1, which selects nothing.
            // Every item must be a ComboBoxItem with a Tag.
            if(this.Proveedor.BANCO != "-1")
            {
                ItemCollection items =  cbBanco.Items;
                int index = 0;
                int indexSelected = -1;
                foreach(Object item in items)
                {
                    ComboBoxItem cb = item as ComboBoxItem;
                    if(cb.Tag.ToString() == this.Proveedor.BANCO)
                    {
                        indexSelected = index;
                    }
                    ++index;
                }
                // A changed selection raises cbBanco_SelectionChanged, which writes the same key
                // back into BANCO.
                cbBanco.SelectedIndex = indexSelected;
            }
            txtCuentaContable.Text = this.Proveedor.CUENTA_CONTABLE;
            txtTipoActividadCliente.Text = this.Proveedor.tipo_actividad;
            txtTipoTercero.Text = this.Proveedor.TIP_TERCERO.ToString();
            txtOperacionTercero.Text = this.Proveedor.TIP_OPERA.ToString();
        }

        /// <summary>
        /// Only a confirmed dialog changes anything; on cancel both the text box and the supplier
        /// keep their old account.
        /// </summary>
        private void btnSeleccionarCuentaContable_Click(object sender, RoutedEventArgs e)
        {
            DialogCuentaCOI dialog = new DialogCuentaCOI();
            dialog.Owner = Window.GetWindow(this);
            bool? result = dialog.ShowDialog();
            if(result == true)
            {
                CuentaCOI cuenta = dialog.Cuenta;
                txtCuentaContable.Text = cuenta.Num_cta;
                this.Proveedor.CUENTA_CONTABLE = cuenta.Num_cta;
            }
        }

        private void btnSeleccionarTipoCliente_Click(object sender, RoutedEventArgs e)
        {
            DialogTipoCliente dialog = new DialogTipoCliente();
            dialog.Owner = Window.GetWindow(this);
            bool? result = dialog.ShowDialog();
            if(result == true)
            {
                TipoCliente tipo = dialog.TipoCliente;
                txtTipoActividadCliente.Text = tipo.Clasf;
                this.Proveedor.tipo_actividad = tipo.Clasf;
            }
        }

        /// <summary>
        /// Enables the credit days and limit; the parent's setDatos zeroes them again when credit
        /// is not authorized.
        /// </summary>
        private void cbManejoCredito_Checked(object sender, RoutedEventArgs e)
        {
            if(cbManejoCredito.IsChecked == true)
            {
                txtDiasCredito.IsEnabled = true;
                txtLimiteCredito.IsEnabled = true;
                this.Proveedor.credito_autorizado = ProveedorErp.CREDITO_SI;
            }
        }

        private void cbManejoCredito_Unchecked(object sender, RoutedEventArgs e)
        {
            if (cbManejoCredito.IsChecked == false) {
                this.Proveedor.credito_autorizado = ProveedorErp.CREDITO_NO;
                txtDiasCredito.IsEnabled = false;
                txtLimiteCredito.IsEnabled = false;
            }
        }

        private void cbFormaPago_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if(cbFormaPago.SelectedItem != null)
            {
                // The method is picked by the item's displayed text, so only an exact
                // "Transferencia" shows the bank fields.
                string description = ((sender as ComboBox).SelectedItem as ComboBoxItem).Content as string;
                if(description.Equals("Transferencia"))
                {
                    lbTitular.Visibility = Visibility.Visible;
                    lbBanco.Visibility = Visibility.Visible;
                    lbClabe.Visibility = Visibility.Visible;
                    lbCuenta.Visibility = Visibility.Visible;
                    lbSucursal.Visibility = Visibility.Visible;
                    txtTitular.Visibility = Visibility.Visible;
                    cbBanco.Visibility = Visibility.Visible;
                    txtClabe.Visibility = Visibility.Visible;
                    txtCuenta.Visibility = Visibility.Visible;
                    txtSucursal.Visibility = Visibility.Visible;
                    lbDescOtros.Visibility = Visibility.Collapsed;
                    txtDescOtros.Visibility = Visibility.Collapsed;
                } else
                {
                    lbTitular.Visibility = Visibility.Collapsed;
                    lbBanco.Visibility = Visibility.Collapsed;
                    lbClabe.Visibility = Visibility.Collapsed;
                    lbCuenta.Visibility = Visibility.Collapsed;
                    lbSucursal.Visibility = Visibility.Collapsed;
                    txtTitular.Visibility = Visibility.Collapsed;
                    cbBanco.Visibility = Visibility.Collapsed;
                    txtClabe.Visibility = Visibility.Collapsed;
                    txtCuenta.Visibility = Visibility.Collapsed;
                    txtSucursal.Visibility = Visibility.Collapsed;
                    lbDescOtros.Visibility = Visibility.Visible;
                    txtDescOtros.Visibility = Visibility.Visible;
                }

                // The index is stored rather than the text; the parent keeps the bank data only
                // when this index is 2.
                this.Proveedor.FORMA_PAGO = cbFormaPago.SelectedIndex;
            }
        }

        private void btnSelectedTipoTercero_Click(object sender, RoutedEventArgs e)
        {
            DialogTipoTercero dialog = new DialogTipoTercero();
            bool? result = dialog.ShowDialog();
            if (result == true){
                TIPO_TERCERO tipoTercero = dialog.TipoTercero;
                txtTipoTercero.Text = tipoTercero.TIPO.ToString();
                this.Proveedor.TIP_TERCERO = tipoTercero.TIPO;
            }
        }

        private void btnSelectedOperacionTercero_Click(object sender, RoutedEventArgs e)
        {
            // A TIP_TERCERO of 0 means no third-party type has been chosen; the operations dialog
            // needs the chosen type, so that one must be picked first.
            int tipo = this.Proveedor.TIP_TERCERO;
            if (tipo == 0)
            {
                MessageBox.Show("Seleccione el campo 'tipo tercero' para realizar esta acción", "Fenix", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            else
            {
                DialogOperacionesTercero dialog = new DialogOperacionesTercero(tipo);
                bool? result = dialog.ShowDialog();
                if (result == true)
                {
                    OPER_TERCERO oprTercero = dialog.operTercero;
                    txtOperacionTercero.Text = oprTercero.TIPO.ToString();
                    this.Proveedor.TIP_OPERA = oprTercero.TIPO;
                }
            }
        }

        private void cbBanco_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cbBanco.SelectedItem != null)
            {
                // The Tag of the item is the bank key, the same value the Loaded search compares
                // against BANCO.
                string clave = ((sender as ComboBox).SelectedItem as ComboBoxItem).Tag as string;
                this.Proveedor.BANCO = clave;
            }
        }

        public ProveedorErp Proveedor { get; set; }
    }
}
