/*
 * Code-behind of the supplier general-data form. It binds a ProveedorErp as DataContext, switches
 * the person-type panels between física and moral, and drives a cascade of five address combo
 * boxes from the postal catalog (state, municipality, city, colonia, postal code), writing each
 * choice back into the supplier. During Loaded the combo handlers are detached while the stored
 * address is shown as text, then reattached. The same supplier object is handed to the
 * manual-address dialog, and the combos are redisplayed from it when that dialog returns true. The
 * supplier key is checked for blanks on Enter or Tab, and for uniqueness through
 * ProveedorSaeController when its box loses focus.
 */
using Controller;
using Model;
using Model.Concrete;
using Model.Entities;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Threading;

namespace Sylania.Catalogos
{
    /// <summary>
    /// Interaction logic for UCProveedorDatosGenerales.xaml
    /// </summary>
    public partial class UCProveedorDatosGenerales : UserControl
    {
        /// <summary>
        /// Created on the first Loaded and reused if Loaded fires again.
        /// </summary>
        private SepomexController sepomexController;
        private ProveedorSaeController proveedorController;
        /// <summary>
        /// When true, the address combos become editable and the key box follows the controller's
        /// IsAutomatico setting.
        /// </summary>
        public bool IsSave { get; set; }

        /// <summary>
        /// The bound object that every handler reads from and writes to; the form keeps no separate
        /// copy of the data.
        /// </summary>
        public ProveedorErp proveedor;

        public UCProveedorDatosGenerales(ProveedorSaeController proveedorController, ProveedorErp proveedor, bool isSave)
        {
            InitializeComponent();
            // Setup that needs the bound supplier waits for Loaded, once the XAML tree exists.
            this.Loaded += new RoutedEventHandler(UCProveedorDatosGenerales_Loaded);
            this.proveedor = proveedor;
            this.proveedorController = proveedorController;
            this.IsSave = isSave;
        }

        /// <summary>
        /// Metodo que se ejecuta cuando el formulario termina de cargarse
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UCProveedorDatosGenerales_Loaded(object sender, RoutedEventArgs e)
        {
            if (sepomexController == null)
            {
                sepomexController = new SepomexController(new SqlSepomexRepository());
            }

            // In save mode the combos accept typed text, and the key can be typed only when keys
            // are not automatic; otherwise enabledCb is not called and the combos keep their XAML
            // settings.
            if (IsSave)
            {
                enabledCb(true);
                txtClave.IsEnabled = !this.proveedorController.IsAutomatico;
            }

            // Only the state list is loaded here; the lower combos get their items from the
            // selection handlers.
            cbEstados.ItemsSource = sepomexController.getEstados();

            // A null proveedor short-circuits to false and selects persona física.
            if (proveedor?.TIPO_PERSONA.Equals(ProveedorErp.MORAL) ?? false)
            {
                rbPersonaMoral.IsChecked = true;
            }
            else
            {
                rbPersonaFisica.IsChecked = true;
            }

            // Set after the person type is chosen and before the address text is written, so the
            // bindings show the supplier that was passed in.
            this.DataContext = proveedor;

            // Handlers are removed first so that showing the stored address text cannot start the
            // cascade, which would reload child lists and overwrite the supplier's fields;
            // removing before adding also keeps a single subscription if Loaded runs more than
            // once.
            cbCiudades.SelectionChanged -= cbCiudades_SelectionChanged;
            cbEstados.SelectionChanged -= cbEstados_SelectionChanged;
            cbMunicipios.SelectionChanged -= cbMunicipios_SelectionChanged;
            cbColonias.SelectionChanged -= cbColonias_SelectionChanged;
            cbCodigosPostales.SelectionChanged -= cbCodigosPostales_SelectionChanged;
            refrescarComboBoxsDomicilio();
            cbCiudades.SelectionChanged += new SelectionChangedEventHandler(cbCiudades_SelectionChanged);
            cbEstados.SelectionChanged += new SelectionChangedEventHandler(cbEstados_SelectionChanged);
            cbMunicipios.SelectionChanged += new SelectionChangedEventHandler(cbMunicipios_SelectionChanged);
            cbColonias.SelectionChanged += new SelectionChangedEventHandler(cbColonias_SelectionChanged);
            cbCodigosPostales.SelectionChanged += new SelectionChangedEventHandler(cbCodigosPostales_SelectionChanged);
        }

        /// <summary>
        /// Toggles both typing and text search on all five address combos together.
        /// </summary>
        private void enabledCb(bool isEnabled)
        {
            cbEstados.IsTextSearchEnabled = isEnabled;
            cbMunicipios.IsTextSearchEnabled = isEnabled;
            cbColonias.IsTextSearchEnabled = isEnabled;
            cbCodigosPostales.IsTextSearchEnabled = isEnabled;
            cbCiudades.IsTextSearchEnabled = isEnabled;

            cbEstados.IsEditable = isEnabled;
            cbMunicipios.IsEditable = isEnabled;
            cbColonias.IsEditable = isEnabled;
            cbCodigosPostales.IsEditable = isEnabled;
            cbCiudades.IsEditable = isEnabled;
        }
        
        /// <summary>
        /// Each cascade handler reloads the next combo's list from the selections above it and
        /// writes its own level into the supplier.
        /// </summary>
        private void cbEstados_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cbEstados.SelectedItem != null)
            {
                Sepomex estado = cbEstados.SelectedItem as Sepomex;
                cbMunicipios.ItemsSource = sepomexController.getMunicipios(estado.Estado);
                proveedor.ESTADO = estado.Estado;
            }
        }

        private void cbMunicipios_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cbMunicipios.SelectedItem != null)
            {
                // Requires a Sepomex item selected in the state combo, since its Estado is passed
                // to the city lookup.
                Sepomex estado = cbEstados.SelectedItem as Sepomex;
                Sepomex municipio = cbMunicipios.SelectedItem as Sepomex;
                cbCiudades.ItemsSource = sepomexController.getCiudades(estado.Estado, municipio.Municipio);
                proveedor.MUNICIPIO = municipio.Municipio;
            }
        }

        private void cbCiudades_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cbCiudades.SelectedItem != null)
            {
                Sepomex estado = cbEstados.SelectedItem as Sepomex;
                Sepomex municipio = cbMunicipios.SelectedItem as Sepomex;
                Sepomex ciudad = cbCiudades.SelectedItem as Sepomex;
                cbColonias.ItemsSource = sepomexController.getColonias(estado.Estado, municipio.Municipio, ciudad.Ciudad);
                proveedor.LOCALIDAD = ciudad.Ciudad;
            }
        }

        private void cbColonias_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cbColonias.SelectedItem != null)
            {
                Sepomex estado = cbEstados.SelectedItem as Sepomex;
                Sepomex municipio = cbMunicipios.SelectedItem as Sepomex;
                Sepomex colonia = cbColonias.SelectedItem as Sepomex;
                // Postal codes are looked up by state, municipality and colonia; the selected city
                // is not part of this query.
                cbCodigosPostales.ItemsSource = sepomexController.getCodigosPostales(estado.Estado, municipio.Municipio, colonia.Colonia);
                proveedor.COLONIA = colonia.Colonia;
            }
        }

        private void cbCodigosPostales_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cbCodigosPostales.SelectedItem != null)
            {
                Sepomex codigoPostal = cbCodigosPostales.SelectedItem as Sepomex;
                proveedor.CODIGO = codigoPostal.CodigoPostal;
            }
        }

        private void rbPersonaFisica_Checked(object sender, RoutedEventArgs e)
        {
            // Física enables the CURP and name panels and disables razón social and contact; the
            // moral handler below is the exact inverse.
            if (rbPersonaFisica.IsChecked == true)
            {
                spCurp.IsEnabled = true;
                spNombre.IsEnabled = true;
                spApellidoPaterno.IsEnabled = true;
                spApellidoMaterno.IsEnabled = true;

                spRazonSocial.IsEnabled = false;
                spContacto.IsEnabled = false;
                proveedor.TIPO_PERSONA = ClienteErp.FISICA;
            }
        }

        private void rbPersonaMoral_Checked(object sender, RoutedEventArgs e)
        {
            if (rbPersonaMoral.IsChecked == true)
            {
                spCurp.IsEnabled = false;
                spNombre.IsEnabled = false;
                spApellidoPaterno.IsEnabled = false;
                spApellidoMaterno.IsEnabled = false;

                spRazonSocial.IsEnabled = true;
                spContacto.IsEnabled = true;
                proveedor.TIPO_PERSONA = ClienteErp.MORAL;
            }
        }

        #region BLOQUEO_DE_COMBO_BOX_DESBLOQUEO_MANUAL
        private void unlockCB_Click(object sender, RoutedEventArgs e)
        {
            // The dialog receives the same supplier object; on a true result the combos are made
            // editable and show the supplier's current address values as text.
            DialogDomicilioManual dialogDomicilioManual = new DialogDomicilioManual(this.proveedor);
            dialogDomicilioManual.Owner = Window.GetWindow(this);
            var result = dialogDomicilioManual.ShowDialog();
            if (result == true)
            {
                enabledCb(true);
                // Handlers stay attached here, unlike during Loaded.
                refrescarComboBoxsDomicilio();
            }
        }

        /// <summary>
        /// Writes supplier fields into the combos' Text only; item lists are not reloaded.
        /// </summary>
        private void refrescarComboBoxsDomicilio()
        {
            cbEstados.Text = this.proveedor.ESTADO;
            cbMunicipios.Text = this.proveedor.MUNICIPIO;
            cbColonias.Text = this.proveedor.COLONIA;
            cbCodigosPostales.Text = this.proveedor.CODIGO;
            cbCiudades.Text = this.proveedor.LOCALIDAD;
        }
        #endregion

        private void txtClave_KeyDown(object sender, KeyEventArgs e)
        {
            TextBox txtClave = sender as TextBox;
            String claveProveedor = txtClave.Text;

            // Validation runs only on Enter or Tab, and the message neither marks the key handled
            // nor stops focus from moving.
            if (e.Key == Key.Return || e.Key == Key.Tab)
            {
                // An empty box or "AB 12" shows the message, while "AB12" passes; uniqueness is
                // checked separately on LostFocus.
                if (claveProveedor.Length <= 0 || claveProveedor.Contains(" "))
                {
                    MessageBox.Show("* La clave del proveedor no debe contener campos en blanco.\n" +
                                    "* La clave del proveedor no debe estar vacia",
                                    "FENIX", MessageBoxButton.OK, MessageBoxImage.Hand);
                }
            }
        }

        private void txtClave_LostFocus(object sender, RoutedEventArgs e)
        {
            // Checks the bound supplier key, not the box's text, through the controller's
            // uniqueness test.
            bool isValid = this.proveedorController.isValidClaveManual(this.proveedor.CLAVE);

            if (!isValid)
            {
                e.Handled = false;
                MessageBox.Show("La clave que ingreso ya se encuentra registrada", "Fenix", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                // Focus is restored through the dispatcher so it runs after the current focus
                // change finishes; calling Focus directly inside LostFocus would compete with the
                // move already in progress.
                this.Dispatcher.BeginInvoke((ThreadStart)(() => { txtClave.Focus(); }));
            }
        }
    }
}
