/*
 * Creates or edits one ProveedorErp in a window with two tab panels, following the same path as
 * the client form. The constructor picks create mode when no supplier is passed. The first Loaded
 * event gets a key for new suppliers and builds both panels. Saving validates, normalizes fields
 * and then calls save or update on the controller singleton. The window closes after any save
 * attempt that passes validation, and SuccessTransaction reports the outcome.
 */
namespace Sylania.Catalogos {
    using System;
    using System.Windows;
    using Controller;
    using Model;
    using System.Windows.Controls;
    using Sylania.ViewModel;
    using Model.Entities;

    /// <summary>
    /// Lógica de interacción para FrmProveedor.xaml
    /// </summary>
    public partial class FrmProveedor : Window {

        /// <summary>
        /// Null until the first load; its null check makes key assignment and panel creation happen
        /// once per window.
        /// </summary>
        private ProveedorSaeController controller;
        public ProveedorErp Proveedor { get; set; }
        /// <summary>
        /// True when no supplier was passed in; it drives key generation on load and the choice
        /// between save and update.
        /// </summary>
        public bool IsSave { get; set; }
        /// <summary>
        /// Set only by saveOrUpdate. It stays false if the window closes without saving or after a
        /// failed save, including when save or update throws.
        /// </summary>
        public bool SuccessTransaction { get; private set; }
        private UCProveedorDatosGenerales datosGenerales;
        private UCProveedorDatosAdicionales datosAdicionales;

        /// <summary>
        /// A null argument starts create mode with an empty ProveedorErp; a passed supplier is
        /// edited in place.
        /// </summary>
        public FrmProveedor(ProveedorErp proveedor = null) {
            InitializeComponent();

            IsSave = false;
            SuccessTransaction = false;
            this.Proveedor = proveedor;
            if(this.Proveedor == null) {
                this.Proveedor = new ProveedorErp();
                IsSave = true;
            }
            this.Loaded += FrmProveedor_Loaded;
        }

        /// <summary>
        /// Both panels are created once, on the first load, and only re-attached to cleared grids
        /// on later loads, so they keep their state.
        /// </summary>
        void FrmProveedor_Loaded(object sender, RoutedEventArgs e) {
            if(controller == null) {
                controller = ProveedorSaeController.getInstance();

                // New suppliers get a key before the general panel is built, so that panel
                // receives a supplier that already has its CLAVE.
                if(IsSave) {this.Proveedor.CLAVE = controller.getClave(this.Proveedor, true).ToString();}

                datosGenerales = new UCProveedorDatosGenerales(controller, this.Proveedor, IsSave);
                datosAdicionales = new UCProveedorDatosAdicionales(this.Proveedor);
            }
            gridDatosGenerales.Children.Clear();
            gridDatosAdicionales.Children.Clear();

            gridDatosGenerales.Children.Add(datosGenerales);
            gridDatosAdicionales.Children.Add(datosAdicionales);
        }

        /// <summary>
        /// Normalization happens only after validation passes, so fields blanked by setDatos are
        /// not lost while the user is still correcting input.
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e) {
            if(validarProveedor()) {
                setDatos();
                saveOrUpdate();
            }
        }

        /// <summary>
        /// Closing in finally ends the dialog after success, failure or an exception alike, and the
        /// caller reads the result from SuccessTransaction.
        /// </summary>
        private void saveOrUpdate() {
            bool flag = false;
            try {
                if(IsSave) {
                    flag = controller.save(this.Proveedor, true);
                } else {
                    flag = controller.update(this.Proveedor);
                }

                if(flag) {
                    MessageBox.Show("Los datos han sido guardados con éxito", "Sylania", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                } else {
                    MessageBox.Show("Error al guardar datos proveedor", "Sylania", MessageBoxButton.OK, MessageBoxImage.Warning);
                }

            } catch(Exception ex) {
                MessageBox.Show("Error al guardar proveedor: " + ex, "Sylania", MessageBoxButton.OK, MessageBoxImage.Warning);
            } finally {
                SuccessTransaction = flag;
                this.Close();
            }
        }

        /// <summary>
        /// Clears the name fields that don't apply to the person type, derives NOMBRESAE from the
        /// name parts or from razon_social, and applies the credit and bank rules.
        /// </summary>
        private void setDatos() {
            if(this.Proveedor.TIPO_PERSONA.Equals(ProveedorErp.FISICA)) {
                this.Proveedor.razon_social = "";
                this.Proveedor.contacto = "";
                this.Proveedor.NOMBRESAE = this.Proveedor.NOMBRE + " " + this.Proveedor.apellido_p + " " + this.Proveedor.apellido_m;
            } else {
                this.Proveedor.NOMBRE = "";
                this.Proveedor.apellido_p = "";
                this.Proveedor.apellido_m = "";
                this.Proveedor.NOMBRESAE = this.Proveedor.razon_social;
            }

            // Every saved supplier gets CON_CREDITO "S", regardless of credito_autorizado.
            this.Proveedor.CON_CREDITO = "S";

            // The check compares with the ClienteErp constant CREDITO_NO; when it matches, the
            // limit and days are zeroed.
            if(this.Proveedor.credito_autorizado.Equals(ClienteErp.CREDITO_NO)) {
                this.Proveedor.LIMCRED = 0;
                this.Proveedor.DIASCRED = 0;
            }


            // Only FORMA_PAGO 2 keeps the bank data; for example, value 1 sets BANCO to "-1" and
            // empties the holder, branch, account and CLABE fields.
            if(this.Proveedor.FORMA_PAGO != 2) {
                this.Proveedor.BANCO = "-1";
                this.Proveedor.TITULAR_CUENTA = "";
                this.Proveedor.SUCURSAL_BANCO = "";
                this.Proveedor.CUENTA_BANCO = "";
                this.Proveedor.CLABE = "";
            }
        }

        /// <summary>
        /// Stops at the first failing check and shows one warning per click; whitespace-only values
        /// count as empty because of Trim.
        /// </summary>
        private bool validarProveedor() {
            bool flag = true;

            if(this.Proveedor.RFC.Trim().Length == 0) {
                MessageBox.Show("Debe escribir el campo 'RFC' en la sección Datos Generales. ", "Sylania", MessageBoxButton.OK, MessageBoxImage.Warning);
                flag = false;
                return flag;
            } else if(this.Proveedor.NOMBRE.Trim().Length == 0 && this.Proveedor.TIPO_PERSONA == ClienteErp.FISICA) {
                MessageBox.Show("Debe escribir un 'NOMBRE' en la sección Datos Generales. ", "Sylania", MessageBoxButton.OK, MessageBoxImage.Warning);
                flag = false;
                return flag;
            } else if(this.Proveedor.apellido_p.Trim().Length == 0 && this.Proveedor.TIPO_PERSONA == ClienteErp.FISICA) {
                MessageBox.Show("Debe escribir el 'Apellido paterno' en la sección Datos Generales. ", "Sylania", MessageBoxButton.OK, MessageBoxImage.Warning);
                flag = false;
                return flag;
            } else if(this.Proveedor.apellido_m.Trim().Length == 0 && this.Proveedor.TIPO_PERSONA == ClienteErp.FISICA) {
                MessageBox.Show("Debe escribir el 'Apellido materno' en la sección Datos Generales. ", "Sylania", MessageBoxButton.OK, MessageBoxImage.Warning);
                flag = false;
                return flag;
            } else if(this.Proveedor.razon_social.Trim().Length == 0 && this.Proveedor.TIPO_PERSONA == ClienteErp.MORAL) {
                MessageBox.Show("Debe escribir la 'Razón social' en la sección Datos Generales. ", "Sylania", MessageBoxButton.OK, MessageBoxImage.Warning);
                flag = false;
                return flag;
            } else if(this.Proveedor.contacto.Trim().Length == 0 && this.Proveedor.TIPO_PERSONA == ClienteErp.MORAL) {
                MessageBox.Show("Debe escribir el campo 'CONTACTO' en la sección Datos Generales. ", "Sylania", MessageBoxButton.OK, MessageBoxImage.Warning);
                flag = false;
                return flag;
            } else if(this.Proveedor.CALLE.Trim().Length == 0) {
                MessageBox.Show("Debe escribir el campo 'CALLE' en la sección Datos Generales. ", "Sylania", MessageBoxButton.OK, MessageBoxImage.Warning);
                flag = false;
                return flag;
            } else if(this.Proveedor.NUMEXT.Trim().Length == 0) {
                MessageBox.Show("Debe escribir un 'Numero exterior' en la sección Datos Generales. ", "Sylania", MessageBoxButton.OK, MessageBoxImage.Warning);
                flag = false;
                return flag;
            } else if(this.Proveedor.PAIS.Trim().Length == 0) {
                MessageBox.Show("Debe escribir el campo'PAIS' en la sección Datos Generales. ", "Sylania", MessageBoxButton.OK, MessageBoxImage.Warning);
                flag = false;
                return flag;
            } else if(this.Proveedor.ESTADO.Trim().Length == 0) {
                MessageBox.Show("Debe seleccionar un valor para el campo 'ESTADO' en la sección Datos Generales. ", "Sylania", MessageBoxButton.OK, MessageBoxImage.Warning);
                flag = false;
                return flag;
            } else if(this.Proveedor.LOCALIDAD.Trim().Length == 0) {
                MessageBox.Show("Debe seleccionar un valor para el campo 'CIUDAD' en la sección Datos Generales. ", "Sylania", MessageBoxButton.OK, MessageBoxImage.Warning);
                flag = false;
                return flag;
            } else if(this.Proveedor.MUNICIPIO.Trim().Length == 0) {
                MessageBox.Show("Debe seleccionar un valor para el campo 'MUNICIPIO' en la sección Datos Generales. ", "Sylania", MessageBoxButton.OK, MessageBoxImage.Warning);
                flag = false;
                return flag;
            } else if(this.Proveedor.CODIGO.Trim().Length == 0) {
                MessageBox.Show("Debe seleccionar un valor para el campo 'CODIGO' en la sección Datos Generales. ", "Sylania", MessageBoxButton.OK, MessageBoxImage.Warning);
                flag = false;
                return flag;
            } else if(this.Proveedor.CLASIFIC.Trim().Length == 0) {
                MessageBox.Show("Debe escribir una 'CLASIFICACION' en la sección Datos Generales. ", "Sylania", MessageBoxButton.OK, MessageBoxImage.Warning);
                flag = false;
                return flag;
            } else if(this.Proveedor.telefono_cel.Trim().Length == 0) {
                MessageBox.Show("Debe escribir un 'Numero de celular' en la sección Datos Generales. ", "Sylania", MessageBoxButton.OK, MessageBoxImage.Warning);
                flag = false;
                return flag;
            } else if(this.Proveedor.telefono_casa.Trim().Length == 0) {
                MessageBox.Show("Debe escribir un 'Numero de casa' en la sección Datos Generales. ", "Sylania", MessageBoxButton.OK, MessageBoxImage.Warning);
                flag = false;
                return flag;
            } else if(this.Proveedor.telefono_cel.Equals(this.Proveedor.telefono_casa)) {
                MessageBox.Show("El campo 'Telefono Celular' debe ser distinto al campo 'Telefono casa'. ", "Sylania", MessageBoxButton.OK, MessageBoxImage.Warning);
                flag = false;
                return flag;
            } else if(this.Proveedor.CUENTA_CONTABLE.Trim().Length == 0) {
                MessageBox.Show("Debe seleccionar una 'Cuenta contable' en la sección Datos adicionales. ", "Sylania", MessageBoxButton.OK, MessageBoxImage.Warning);
                flag = false;
                return flag;
            } else if(this.Proveedor.tipo_actividad.Trim().Length == 0) {
                MessageBox.Show("Debe seleccionar el 'Tipo de actividad' en la sección Datos adicionales. ", "Sylania", MessageBoxButton.OK, MessageBoxImage.Warning);
                flag = false;
                return flag;
            }
            // Reached only when all checks passed, so it returns true.
            return flag;
        }
    }
}
