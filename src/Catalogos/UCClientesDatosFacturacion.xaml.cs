/*
 * A user control picks a separate billing customer and reports to its host through three
 * delegates. seleccionCliente runs after an accepted pick, updateUsarDatos receives the checkbox
 * state after each click, and getChecked supplies the initial state on Loaded. All three must be
 * assigned before the control loads or is used. RefClienteSeleccionado is the customer being
 * edited and is used to reject picking that same customer.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Model.Entities;

namespace Sylania.Catalogos
{
    /// <summary>
    /// Interaction logic for UCClientesDatosFacturacion.xaml
    /// </summary>
    public partial class UCClientesDatosFacturacion : UserControl
    {
        public Action seleccionCliente;
        public Action<bool> updateUsarDatos;
        public Func<bool> getChecked;
        public ClienteErp ClienteSeleccionado { get; set; }
        /// <summary>
        /// The comparison is by CLAVE; when this is null, any picked customer is accepted.
        /// </summary>
        public ClienteErp RefClienteSeleccionado { get; set; }
        
        public UCClientesDatosFacturacion()
        {
            InitializeComponent();
            ClienteSeleccionado = null;

            Loaded += UCClientesDatosFacturacion_Loaded;
        }

        private void UCClientesDatosFacturacion_Loaded(object sender, RoutedEventArgs e)
        {

            cbDatosFacturacion.IsChecked =  getChecked();
        }

        private void btnSearchCliente_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                DialogCliente dialog = new DialogCliente();
                dialog.Owner = Window.GetWindow(this);
                bool? result = dialog.ShowDialog();

                if ( result == true)
                {

                    // Example: with reference CLAVE "C01", picking "C01" shows the warning and
                    // keeps the previous selection, while picking "C02" replaces it and notifies
                    // the host.
                    if (RefClienteSeleccionado?.CLAVE.Equals(dialog.Cliente?.CLAVE) ?? false)
                    {

                        MessageBox.Show("No se puede utilizar un cliente repetido.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    
                    }
                    else
                    {
                        ClienteSeleccionado = dialog.Cliente;
                        seleccionCliente();
                    }
                }
                else
                {
                    // Cancelling the dialog clears the selection, so the checkbox is blocked until
                    // another customer is picked.
                    ClienteSeleccionado = null;
                }

                DataContext = ClienteSeleccionado;

                if ( ClienteSeleccionado != null)
                {
                    // Any TIPO_PERSONA other than FISICA is shown as a legal entity (moral).
                    if ( ClienteSeleccionado.TIPO_PERSONA == PersonaErp.FISICA)
                    {
                        rbPersonaFisica.IsChecked = true;
                        rbPersonaMoral.IsChecked = false;
                    }
                    else
                    {
                        rbPersonaFisica.IsChecked = false;
                        rbPersonaMoral.IsChecked = true;
                    }
                }

            }
            catch ( Exception ex)
            {
                MessageBox.Show("Error al buscar cliente: " + ex, "Fenix", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        private void cbDatosFacturacion_Checked(object sender, RoutedEventArgs e)
        {
            
        }

        //Impede habilitar los datos para retenciones si no hay un cliente.
        private void cbDatosFacturacion_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {


            // A null customer makes the comparison null > 0, which is false, so the click is
            // blocked; an empty CLAVE is blocked too.
            if ( !(ClienteSeleccionado?.CLAVE.Length > 0))
            {
                MessageBox.Show("Debe existir un cliente seleccionado para realizar esta acción.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                e.Handled = true;
            }
            else
            {
                
                // The box is toggled here and the event marked handled, so the CheckBox does not
                // toggle itself a second time; a null (indeterminate) state falls into the else
                // branch and becomes unchecked.
                if ( cbDatosFacturacion.IsChecked == false)
                {
                    cbDatosFacturacion.IsChecked = true;
                    e.Handled = true;
                }
                else
                {
                    cbDatosFacturacion.IsChecked = false;
                    e.Handled = true;
                }      
            }

            // Runs after every click, including a blocked one, so the host always receives the
            // current checked state.
            bool value = cbDatosFacturacion.IsChecked == true ? true : false;
            updateUsarDatos(value);

        }
    }
}
