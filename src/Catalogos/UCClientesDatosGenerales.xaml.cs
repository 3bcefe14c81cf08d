/*
 * A WPF control for editing the general data of one ClienteErp in place, with the customer as
 * DataContext. On Loaded it fills the state list from the Sepomex controller, sets the radio
 * buttons from the customer, and puts the stored address into the five combo boxes. After that,
 * each address pick reloads the next combo's list and writes one address field back to Cliente.
 * The radio buttons set the company and person type, the matriz button looks up a head office by
 * RFC, and the key box is checked on Return or Tab and again on losing focus.
 */
using VBMap;
using Controller;
using Model.Entities;
using System;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Model.Concrete;

namespace Sylania.Catalogos
{
    public partial class UCClientesDatosGenerales : UserControl
    {
        /// <summary>
        /// Can be set before the control loads; if it is still null, Loaded creates one over the
        /// SQL repository.
        /// </summary>
        public SepomexController sepomexController;
        public ClienteSaeController clienteController;
        /// <summary>
        /// Called with the new state of the billing-data checkbox whenever that box is checked.
        /// </summary>
        public Action<bool> updateUsarDatos;
        /// <summary>
        /// Supplies the billing-data checkbox's starting state on load.
        /// </summary>
        public Func<Boolean> getChecked;
        
        /// <summary>
        /// Only stores its arguments; all setup waits for Loaded, when the named child controls
        /// exist and the Sepomex controller may have been set.
        /// </summary>
        public UCClientesDatosGenerales(ClienteSaeController clienteController, ClienteErp cliente, bool isSave)
        {
            InitializeComponent();
            Cliente = cliente;
            this.clienteController = clienteController;
            this.Loaded += UCClientesDatosGenerales_Loaded;
            this.IsSave = isSave;
        }

        private void UCClientesDatosGenerales_Loaded(object sender, RoutedEventArgs e)
        {
            if (sepomexController == null)
            { this.sepomexController = new SepomexController(new SqlSepomexRepository()); } 
            this.DataContext = Cliente;
            
            this.cbEstados.ItemsSource = sepomexController.getEstados(); 
            // Checking these fires their Checked handlers, which write TIPO_EMPRESA, MATRIZ and
            // TIPO_PERSONA back as the customer has them. DataContext and Cliente must already be set.
            string matriz = Cliente.MATRIZ;
            (Cliente.TIPO_EMPRESA == ClienteErp.TIPO_SUCURSAL ? this.rbSucursal : this.rbMatriz).IsChecked = true;
            // Checking rbSucursal runs its handler, which blanks MATRIZ, so the head-office key
            // saved before is put back.
            if (Cliente.TIPO_EMPRESA == ClienteErp.TIPO_SUCURSAL)
            {
                Cliente.MATRIZ = matriz;
            }
            (Cliente.TIPO_PERSONA == ClienteErp.MORAL ? this.rbPersonaMoral : this.rbPersonaFisica).IsChecked = true;
            // With no getChecked callback the box starts unchecked.
            this.cbDatosFacturacion.IsChecked = getChecked != null ? getChecked() : false;

            if (IsSave)
            {
                this.enabledCb(true);
                // The key can be typed only when the controller does not assign keys
                // automatically.
                this.txtClave.IsEnabled = !clienteController.IsAutomatico;
            }

            // The handlers are detached so that any selection change caused by writing the stored
            // texts does not reload lists or overwrite the customer's address fields.
            this.cbCiudades.SelectionChanged -= cbCiudades_SelectionChanged;
            this.cbEstados.SelectionChanged -= cbEstados_SelectionChanged;
            this.cbMunicipios.SelectionChanged -= cbMunicipios_SelectionChanged;
            this.cbColonias.SelectionChanged -= cbColonias_SelectionChanged;
            this.cbCodigosPostales.SelectionChanged -= cbCodigosPostales_SelectionChanged;

            this.refrescarComboBoxsDomicilio();

            this.cbCiudades.SelectionChanged += cbCiudades_SelectionChanged;
            this.cbEstados.SelectionChanged += cbEstados_SelectionChanged;
            this.cbMunicipios.SelectionChanged += cbMunicipios_SelectionChanged;
            this.cbColonias.SelectionChanged += cbColonias_SelectionChanged;
            this.cbCodigosPostales.SelectionChanged += cbCodigosPostales_SelectionChanged;
        }

        /// <summary>
        /// Turns typing and text search on or off for all five address combos together.
        /// </summary>
        private void enabledCb(bool isEnabled)
        {
            this.cbEstados.IsTextSearchEnabled = isEnabled;
            this.cbMunicipios.IsTextSearchEnabled = isEnabled;
            this.cbColonias.IsTextSearchEnabled = isEnabled;
            this.cbCodigosPostales.IsTextSearchEnabled = isEnabled;
            this.cbCiudades.IsTextSearchEnabled = isEnabled;

            this.cbEstados.IsEditable = isEnabled;
            this.cbMunicipios.IsEditable = isEnabled;
            this.cbColonias.IsEditable = isEnabled;
            this.cbCodigosPostales.IsEditable = isEnabled;
            this.cbCiudades.IsEditable = isEnabled;
        }

        /// <summary>
        /// First level of the cascade: a state fills the municipality list and sets ESTADO.
        /// </summary>
        private void cbEstados_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.cbEstados.SelectedItem != null)
            {
                Sepomex estadoSelected = this.cbEstados.SelectedItem as Sepomex;
                this.cbMunicipios.ItemsSource = this.sepomexController.getMunicipios(estadoSelected.Estado);
                this.Cliente.ESTADO = estadoSelected.Estado;
            }
        }

        private void cbMunicipios_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.cbMunicipios.SelectedItem != null)
            {
                // The lists are keyed by the earlier picks, so the state is read from its combo's
                // current selection.
                Sepomex estadoSelected = this.cbEstados.SelectedItem as Sepomex;
                Sepomex municipioSelected = this.cbMunicipios.SelectedItem as Sepomex;
                this.cbCiudades.ItemsSource = this.sepomexController.getCiudades(estadoSelected.Estado, municipioSelected.Municipio);
                this.Cliente.MUNICIPIO = municipioSelected.Municipio;
            }
        }

        private void cbCiudades_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.cbCiudades.SelectedItem != null)
            {
                Sepomex estadoSelected = this.cbEstados.SelectedItem as Sepomex;
                Sepomex municipioSelected = this.cbMunicipios.SelectedItem as Sepomex;
                Sepomex ciudadSelected = this.cbCiudades.SelectedItem as Sepomex;

                // Towns are keyed by state, municipality and city, in that order.
                this.cbColonias.ItemsSource = this.sepomexController.getColonias(estadoSelected.Estado, municipioSelected.Municipio, ciudadSelected.Ciudad);
                this.Cliente.LOCALIDAD = ciudadSelected.Ciudad;
            }

        }

        private void cbColonias_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.cbColonias.SelectedItem != null)
            {
                Sepomex estadoSelected = this.cbEstados.SelectedItem as Sepomex;
                Sepomex municipioSelected = this.cbMunicipios.SelectedItem as Sepomex;
                Sepomex coloniaSelected = this.cbColonias.SelectedItem as Sepomex;

                // Postal codes are looked up by state, municipality and colonia; the city pick is
                // not part of this query.
                this.cbCodigosPostales.ItemsSource = this.sepomexController.getCodigosPostales(estadoSelected.Estado, municipioSelected.Municipio, coloniaSelected.Colonia);
                this.Cliente.COLONIA = coloniaSelected.Colonia;
            }
        }

        private void cbCodigosPostales_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.cbCodigosPostales.SelectedItem != null)
            {
                // The last level only stores the code; no further list depends on it.
                Sepomex cpSelected = this.cbCodigosPostales.SelectedItem as Sepomex;
                this.Cliente.CODIGO = cpSelected.CodigoPostal;
            }
        }

        private void rbSucursal_Checked(object sender, RoutedEventArgs e)
        {
            if (this.rbSucursal.IsChecked == true)
            {
                this.btnMatriz.IsEnabled = true;
                this.Cliente.TIPO_EMPRESA = ClienteErp.TIPO_SUCURSAL;
                // A branch starts with no head office until btnMatriz fills one in.
                this.Cliente.MATRIZ = "";
            }
        }

        private void rbMatriz_Checked(object sender, RoutedEventArgs e)
        {
            if (this.rbMatriz.IsChecked == true)
            {
                this.btnMatriz.IsEnabled = false;
                this.Cliente.TIPO_EMPRESA = ClienteErp.TIPO_MATRIZ;
                // A head office is its own matriz, so MATRIZ takes the customer's own key.
                this.Cliente.MATRIZ = Cliente.CLAVE;
            }
        }

        private void btnMatriz_Click(object sender, RoutedEventArgs e)
        {
            // The RFC is trimmed first, so input made only of spaces gets the warning instead of a
            // lookup.
            string rfc = this.txtRfc.Text.Trim();
            if (rfc.Length > 0)
            {
                // The controller's result is shown in the text box and also stored on the
                // customer.
                string result = this.clienteController.getMatriz(rfc);
                this.txtMatriz.Text = result;
                this.Cliente.MATRIZ = result;
            }
            else
            {
                MessageBox.Show("Escriba el RFC para buscar la empresa matriz", "Fenix", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        private void rbPersonaFisica_Checked(object sender, RoutedEventArgs e)
        {
            if (this.rbPersonaFisica.IsChecked == true)
            {
                this.Cliente.TIPO_PERSONA = ClienteErp.FISICA;
            }
        }

        private void rbPersonaMoral_Checked(object sender, RoutedEventArgs e)
        {
            if (this.rbPersonaMoral.IsChecked == true)
            {
                this.Cliente.TIPO_PERSONA = ClienteErp.MORAL;
            }
        }

        private void cbDatosFacturacion_Checked(object sender, RoutedEventArgs e)
        {
            var isChecked = this.cbDatosFacturacion.IsChecked == true;
            // Passes the box's state to the owner through the callback.
            updateUsarDatos.Invoke(isChecked);
        }

        private void btnMap_Click(object sender, RoutedEventArgs e)
        {
            // The address is joined from the customer fields, for example "Juarez 12,
            // Centro,Leon,Guanajuato", and passed to the map form, which opens modally.
            FormMap map = new FormMap()
            {
                Ubicacion = this.Cliente.CALLE + " " + this.Cliente.NUMEXT + ", " + this.Cliente.COLONIA + "," + this.Cliente.LOCALIDAD + "," + this.Cliente.ESTADO
            };
            map.ShowDialog();
        }


        private void unlockCB_Click(object sender, RoutedEventArgs e)
        {
            // The dialog edits the same Cliente object; only an OK result unlocks the combos and
            // shows the new values.
            DialogDomicilioManual domicilio = new DialogDomicilioManual(this.Cliente);
            domicilio.Owner = Window.GetWindow(this);
            var result = domicilio.ShowDialog();
            if(result==true)
            {
                this.enabledCb(true);
                this.refrescarComboBoxsDomicilio();
            }
        }

        private void refrescarComboBoxsDomicilio()
        {
            // Writes the customer's stored values as combo text, so saved values that are not in
            // the lists still show.
            this.cbEstados.Text = Cliente.ESTADO;
            this.cbMunicipios.Text = Cliente.MUNICIPIO;
            this.cbColonias.Text = Cliente.COLONIA;
            this.cbCodigosPostales.Text = Cliente.CODIGO;
            this.cbCiudades.Text = Cliente.LOCALIDAD;
        }

        private void txtClave_KeyDown(object sender, KeyEventArgs e)
        {
            var text = sender as TextBox;
            string clave = text.Text;

            // Only Return and Tab are checked; an empty key or one with a space, such as "AB 12",
            // marks the key as handled so it goes no further, and shows an error.
            if (e.Key == Key.Return || e.Key == Key.Tab)
            {
                if (clave.Length <= 0 || clave.Contains(" "))
                {
                    e.Handled = true;
                    MessageBox.Show("* La clave del proveedor no debe contener campos en blanco.\n* La clave del proveedor no debe estar vacia", 
                        "FENIX", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

        private void txtClave_LostFocus(object sender, RoutedEventArgs e)
        {
            // Checks the bound CLAVE on the customer, not the box text, so it depends on the
            // binding having already pushed the typed value.
            var isValid = clienteController.isValidClaveManual(this.Cliente.CLAVE);
            if (!isValid)
            {
                e.Handled = false;
                MessageBox.Show("La clave que ingreso ya se encuentra registrada", "Fenix", MessageBoxButton.OK, MessageBoxImage.Warning);
                // Focus is moved back through the dispatcher so that it happens after the current
                // focus change has finished, returning the user to the key box.
                this.Dispatcher.BeginInvoke(new ThreadStart(() => { this.txtClave.Focus(); }), new object[] { });
            }
        }

        /// <summary>
        /// The customer edited in place; also the DataContext set on load.
        /// </summary>
        public ClienteErp Cliente { get; set; }
        /// <summary>
        /// When true, Loaded makes the address combos editable and enables the key box when keys
        /// are not automatic.
        /// </summary>
        public bool IsSave { get; set; }
    }
}
