/*
 * Provides a supplier form that hosts two child controls, general data and additional data, and
 * hands both the same ProveedorErp object. On Loaded it builds a new supplier when none was given,
 * taking its key from the controller and setting IsSave, then places the child controls in their
 * grids. Save checks the supplier field by field and clears the fields that do not apply to its
 * person type, credit or payment method. It then saves and uploads or updates through the
 * controller, depending on IsSave. buildXml passes XML generation to the controller and reports
 * any failure as false.
 */
using Controller;
using Model.Entities;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Sylania.Catalogos
{
    /// <summary>
    /// Lógica de interacción para UCFormProveedor.xaml
    /// </summary>
    public partial class UCFormProveedor : UserControl
    {
        /// <summary>
        /// Used to get the key of a new supplier, for saving, updating and XML generation, and also
        /// passed to the general-data child control.
        /// </summary>
        private ProveedorSaeController controller;

        /// <summary>
        /// Both child controls are built in inicializarUsersControls and receive this.Proveedor, so
        /// the edits they make land on the object that validarProveedor and setDatos read.
        /// </summary>
        private UCProveedorDatosGenerales datosGenerales;
        private UCProveedorDatosAdicionales datosAdicionales;

        /// <summary>
        /// A null proveedor means a new supplier is being created; that object is built only when
        /// the control loads, so Proveedor stays null until then.
        /// </summary>
        public UCFormProveedor(ProveedorSaeController controller, ProveedorErp proveedor = null)
        {
            InitializeComponent();
            IsSave = false;
            this.Proveedor = proveedor;
            this.controller = controller;
            // WPF can raise Loaded more than once, for example when the control is re-added to the
            // visual tree; each time new child controls are built, but an existing Proveedor is
            // kept because it is no longer null.
            this.Loaded += UCFormProveedor_Loaded;
        }

        void UCFormProveedor_Loaded(object sender, RoutedEventArgs e)
        {
            inicializarUsersControls();
            displayUsersControls();
        }

        public void inicializarUsersControls()
        {
            if (this.Proveedor == null)
            {
                this.Proveedor = new ProveedorErp();
                // The key comes from the controller before any field is filled in, and its result
                // is stored as text in CLAVE.
                this.Proveedor.CLAVE = controller.getClave(this.Proveedor, true).ToString();
                // Marks the insert path: saveOrUpdate calls saveAndUploadXml instead of update.
                IsSave = true;
            }
            datosGenerales = new UCProveedorDatosGenerales(controller, this.Proveedor, IsSave);
            datosAdicionales = new UCProveedorDatosAdicionales(this.Proveedor);
        }

        /// <summary>
        /// Returns whatever the controller reports; an exception is written to the console and
        /// turns the result into false, so the initial true is never returned unchanged by a failed
        /// call.
        /// </summary>
        public bool buildXml(string directory)
        {
            bool xml = true;
            try
            {
                xml = controller.buildXml(this.Proveedor, directory);

            }
            catch (Exception ex)
            {
                xml = false;
                Console.WriteLine("Error al generar xml: {0}", ex);
            }
            return xml;
        }

        /// <summary>
        /// Nothing on the supplier is changed when validation fails; setDatos runs only after every
        /// check has passed, so fields it blanks were already validated for the chosen person type.
        /// </summary>
        public bool Save()
        {
            bool save = false;
            if (validarProveedor())
            {
                setDatos();
                save = saveOrUpdate();
            }
            return save;
        }

        /// <summary>
        /// New suppliers go through saveAndUploadXml, existing ones through update. Any exception
        /// is shown to the user, and the method returns false.
        /// </summary>
        private bool saveOrUpdate()
        {
            bool save = false;
            try
            {
                if (IsSave)
                {
                    save = controller.saveAndUploadXml(this.Proveedor);
                }
                else
                {
                    save = controller.update(this.Proveedor);
                }
                if (save)
                {
                    MessageBox.Show("Los datos han sido guardados con éxito", "Fenix", MessageBoxButton.OK, MessageBoxImage.Information);
                }
                else
                {
                    MessageBox.Show("Error al guardar datos proveedor", "Fenix", MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error al guardar proveedor: " + ex, "Fenix", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            return save;
        }

        private void setDatos()
        {
            // For a physical person the company fields are emptied and NOMBRESAE joins the name
            // and both surnames with single spaces, e.g. "Ana", "López", "Ruiz" gives "Ana López
            // Ruiz".
            if (this.Proveedor.TIPO_PERSONA.Equals(ProveedorErp.FISICA))
            {
                this.Proveedor.razon_social = "";
                this.Proveedor.contacto = "";
                this.Proveedor.NOMBRESAE = this.Proveedor.NOMBRE + " " + this.Proveedor.apellido_p + " " + this.Proveedor.apellido_m;
            }
            else
            {
                // For any other person type the personal name fields are emptied and NOMBRESAE
                // takes the company name.
                this.Proveedor.NOMBRE = "";
                this.Proveedor.apellido_p = "";
                this.Proveedor.apellido_m = "";
                this.Proveedor.NOMBRESAE = this.Proveedor.razon_social;
            }
            // CON_CREDITO is set to "S" in every case; only the limit and days are zeroed when
            // credit is not authorized.
            this.Proveedor.CON_CREDITO = "S";
            if (this.Proveedor.credito_autorizado.Equals(ClienteErp.CREDITO_NO))
            {
                this.Proveedor.LIMCRED = 0;
                this.Proveedor.DIASCRED = 0;
            }
            
            // FORMA_PAGO holds the payment combo's selected index from the additional-data
            // control; for any value but 2 the bank is set to "-1", the value that control treats
            // as no bank, and the account fields are emptied.
            if(this.Proveedor.FORMA_PAGO != 2)
            {
                this.Proveedor.BANCO = "-1";
                this.Proveedor.TITULAR_CUENTA = "";
                this.Proveedor.SUCURSAL_BANCO = "";
                this.Proveedor.CUENTA_BANCO = "";
                this.Proveedor.CLABE = "";
            }
        }

        /// <summary>
        /// Checks run in a fixed order and stop at the first failure, showing one warning that
        /// names the field and its section. Each field is trimmed, so a value of only spaces counts
        /// as empty, and every checked field must be non-null because Trim is called on it
        /// directly.
        /// </summary>
        private bool validarProveedor()
        {
            bool valido = true;
            // RFC, address, classification, phones, account and activity are required for every
            // supplier; name and surnames only for a physical person, company name and contact
            // only for a moral one.
            if (this.Proveedor.RFC.Trim().Length == 0)
            {
                MessageBox.Show("Debe escribir el campo 'RFC' en la sección Datos Generales. ", "Fenix", MessageBoxButton.OK, MessageBoxImage.Warning);
                valido = false;
                return valido;
            }
            else if (this.Proveedor.NOMBRE.Trim().Length == 0 && this.Proveedor.TIPO_PERSONA == ClienteErp.FISICA)
            {
                MessageBox.Show("Debe escribir un 'NOMBRE' en la sección Datos Generales. ", "Fenix", MessageBoxButton.OK, MessageBoxImage.Warning);
                valido = false;
                return valido;
            }
            else if (this.Proveedor.apellido_p.Trim().Length == 0 && this.Proveedor.TIPO_PERSONA == ClienteErp.FISICA)
            {
                MessageBox.Show("Debe escribir el 'Apellido paterno' en la sección Datos Generales. ", "Fenix", MessageBoxButton.OK, MessageBoxImage.Warning);
                valido = false;
                return valido;
            }
            else if (this.Proveedor.apellido_m.Trim().Length == 0 && this.Proveedor.TIPO_PERSONA == ClienteErp.FISICA)
            {
                MessageBox.Show("Debe escribir el 'Apellido materno' en la sección Datos Generales. ", "Fenix", MessageBoxButton.OK, MessageBoxImage.Warning);
                valido = false;
                return valido;
            }
            else if (this.Proveedor.razon_social.Trim().Length == 0 && this.Proveedor.TIPO_PERSONA == ClienteErp.MORAL)
            {
                MessageBox.Show("Debe escribir la 'Razón social' en la sección Datos Generales. ", "Fenix", MessageBoxButton.OK, MessageBoxImage.Warning);
                valido = false;
                return valido;
            }
            else if (this.Proveedor.contacto.Trim().Length == 0 && this.Proveedor.TIPO_PERSONA == ClienteErp.MORAL)
            {
                MessageBox.Show("Debe escribir el campo 'CONTACTO' en la sección Datos Generales. ", "Fenix", MessageBoxButton.OK, MessageBoxImage.Warning);
                valido = false;
                return valido;
            }
            else if (this.Proveedor.CALLE.Trim().Length == 0)
            {
                MessageBox.Show("Debe escribir el campo 'CALLE' en la sección Datos Generales. ", "Fenix", MessageBoxButton.OK, MessageBoxImage.Warning);
                valido = false;
                return valido;
            }
            else if (this.Proveedor.NUMEXT.Trim().Length == 0)
            {
                MessageBox.Show("Debe escribir un 'Numero exterior' en la sección Datos Generales. ", "Fenix", MessageBoxButton.OK, MessageBoxImage.Warning);
                valido = false;
                return valido;
            }
            else if (this.Proveedor.PAIS.Trim().Length == 0)
            {
                MessageBox.Show("Debe escribir el campo'PAIS' en la sección Datos Generales. ", "Fenix", MessageBoxButton.OK, MessageBoxImage.Warning);
                valido = false;
                return valido;
            }
            else if (this.Proveedor.ESTADO.Trim().Length == 0)
            {
                MessageBox.Show("Debe seleccionar un valor para el campo 'ESTADO' en la sección Datos Generales. ", "Fenix", MessageBoxButton.OK, MessageBoxImage.Warning);
                valido = false;
                return valido;
            }
            else if (this.Proveedor.LOCALIDAD.Trim().Length == 0)
            {
                MessageBox.Show("Debe seleccionar un valor para el campo 'CIUDAD' en la sección Datos Generales. ", "Fenix", MessageBoxButton.OK, MessageBoxImage.Warning);
                valido = false;
                return valido;
            }
            else if (this.Proveedor.MUNICIPIO.Trim().Length == 0)
            {
                MessageBox.Show("Debe seleccionar un valor para el campo 'MUNICIPIO' en la sección Datos Generales. ", "Fenix", MessageBoxButton.OK, MessageBoxImage.Warning);
                valido = false;
                return valido;
            }
            else if (this.Proveedor.CODIGO.Trim().Length == 0)
            {
                MessageBox.Show("Debe seleccionar un valor para el campo 'CODIGO' en la sección Datos Generales. ", "Fenix", MessageBoxButton.OK, MessageBoxImage.Warning);
                valido = false;
                return valido;
            }
            else if (this.Proveedor.CLASIFIC.Trim().Length == 0)
            {
                MessageBox.Show("Debe escribir una 'CLASIFICACION' en la sección Datos Generales. ", "Fenix", MessageBoxButton.OK, MessageBoxImage.Warning);
                valido = false;
                return valido;
            }
            else if (this.Proveedor.telefono_cel.Trim().Length == 0)
            {
                MessageBox.Show("Debe escribir un 'Numero de celular' en la sección Datos Generales. ", "Fenix", MessageBoxButton.OK, MessageBoxImage.Warning);
                valido = false;
                return valido;
            }
            else if (this.Proveedor.telefono_casa.Trim().Length == 0)
            {
                MessageBox.Show("Debe escribir un 'Numero de casa' en la sección Datos Generales. ", "Fenix", MessageBoxButton.OK, MessageBoxImage.Warning);
                valido = false;
                return valido;
            }
            else if (this.Proveedor.telefono_cel.Equals(this.Proveedor.telefono_casa))
            {
                // Both phones are known to be non-empty here and are compared untrimmed, so
                // "5551234" in both fields is rejected while "5551234 " and "5551234" pass.
                MessageBox.Show("El campo 'Telefono Celular' debe ser distinto al campo 'Telefono casa'. ", "Fenix", MessageBoxButton.OK, MessageBoxImage.Warning);
                valido = false;
                return valido;
            }
            else if (this.Proveedor.CUENTA_CONTABLE.Trim().Length == 0)
            {
                MessageBox.Show("Debe seleccionar una 'Cuenta contable' en la sección Datos adicionales. ", "Fenix", MessageBoxButton.OK, MessageBoxImage.Warning);
                valido = false;
                return valido;
            }
            else if (this.Proveedor.tipo_actividad.Trim().Length == 0)
            {
                MessageBox.Show("Debe seleccionar el 'Tipo de actividad' en la sección Datos adicionales. ", "Fenix", MessageBoxButton.OK, MessageBoxImage.Warning);
                valido = false;
                return valido;
            }
            // Reached only when every check above has passed.
            return valido;
        }

        /// <summary>
        /// The grids are cleared before adding so a repeated Loaded does not stack old child
        /// controls; inicializarUsersControls must run first or null children would be added.
        /// </summary>
        public void displayUsersControls()
        {
            gridDatosGenerales.Children.Clear();
            gridDatosAdicionales.Children.Clear();

            gridDatosGenerales.Children.Add(datosGenerales);
            gridDatosAdicionales.Children.Add(datosAdicionales);
        }


        /// <summary>
        /// Shared with both child controls; null until Loaded when the form is opened for a new
        /// supplier.
        /// </summary>
        public ProveedorErp Proveedor { get; set; }


        /// <summary>
        /// True selects saveAndUploadXml and false selects update in saveOrUpdate; it is reset to
        /// false in the constructor.
        /// </summary>
        public bool IsSave { get; set; }
    }
}
