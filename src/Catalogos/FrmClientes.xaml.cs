/*
 * Creates or edits one ClienteErp in a window. The constructor picks create mode when no client is
 * passed, and the Loaded handler builds the tab panels and wires them together. The save button
 * then runs validation, field normalization and persistence in that order. The two billing panels
 * pass their selections to each other. All three panels report their checkbox to a shared
 * SelectorDatosFacturacion, whose IndexFactura later becomes FACTURA_DEFAULT. After any save
 * attempt that passes validation, the window closes, and SuccessTransaction tells the caller
 * whether it worked.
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
    /// Lógica de interacción para FrmClientes.xaml
    /// </summary>
    public partial class FrmClientes : Window {
        /// <summary>
        /// Written only in saveOrUpdate's finally block, so it stays false if the window is closed
        /// without saving or if validation stops the save.
        /// </summary>
        public bool SuccessTransaction { get; private set; }
        public ClienteErp Cliente { get; set; }
        /// <summary>
        /// True when the constructor received no client; it makes the load ask getClave for a new
        /// key and makes saveOrUpdate call save instead of update.
        /// </summary>
        public bool IsSave { get; set; }
        /// <summary>
        /// Null until the first Loaded event; its null check is what limits panel creation and
        /// callback wiring to that first load.
        /// </summary>
        private ClienteSaeController controller;
        private UCClientesDatosGenerales datosGenerales;
        private UCClientesDatosFacturacion cliente1;
        private UCClientesDatosFacturacion cliente2;
        /// <summary>
        /// Recreated on every load; the panel callbacks read this field when they run, not when
        /// they were wired, so they always reach the current instance.
        /// </summary>
        private SelectorDatosFacturacion selectorDatosFacturacion;

        /// <summary>
        /// A null argument means a new client: an empty ClienteErp is created and IsSave is set,
        /// otherwise the passed client is edited in place.
        /// </summary>
        public FrmClientes(ClienteErp cliente = null) {
            InitializeComponent();
            IsSave = false;
            this.Cliente = cliente;
            if(this.Cliente == null) {
                this.Cliente = new ClienteErp();
                IsSave = true;
            }
            this.Loaded += FrmClientes_Loaded;
        }

        /// <summary>
        /// Loaded can fire more than once; the first run builds and wires the panels, and every run
        /// resets the selector and re-attaches the panels.
        /// </summary>
        void FrmClientes_Loaded(object sender, RoutedEventArgs e) {
            if(controller == null) {
                controller = ClienteSaeController.getInstance();
                // Only new clients get a key, and it is assigned before the general panel is
                // built, so that panel receives a client that already has its CLAVE.
                if(IsSave) {this.Cliente.CLAVE = controller.getClave(this.Cliente, true).ToString();}
                
                datosGenerales = new UCClientesDatosGenerales(controller, this.Cliente, IsSave);

                cliente1 = new UCClientesDatosFacturacion();
                cliente2 = new UCClientesDatosFacturacion();

                // Whenever a client is chosen in one billing panel, that selection is pushed into
                // the other panel as its RefClienteSeleccionado.
                cliente1.seleccionCliente = () => {
                    cliente2.RefClienteSeleccionado = cliente1.ClienteSeleccionado;
                };
                cliente2.seleccionCliente = () => {
                    cliente1.RefClienteSeleccionado = cliente2.ClienteSeleccionado;
                };
                // Each checkbox callback resets the selector before setting its own flag, and the
                // matching getChecked reads that flag back, so the panels show the selector's
                // state instead of keeping their own.
                datosGenerales.updateUsarDatos = (isChecked) => {
                    selectorDatosFacturacion.reset();
                    selectorDatosFacturacion.DatosGenerales = isChecked;
                };
                cliente1.updateUsarDatos = (isChecked) => {
                    selectorDatosFacturacion.reset();
                    selectorDatosFacturacion.DatosAdicionales1 = isChecked;
                };
                cliente2.updateUsarDatos = (isChecked) => {
                    selectorDatosFacturacion.reset();
                    selectorDatosFacturacion.DatosAdicionales2 = isChecked;
                };
                datosGenerales.getChecked = () => {
                    return selectorDatosFacturacion.DatosGenerales;
                };
                cliente1.getChecked = () => {
                    return selectorDatosFacturacion.DatosAdicionales1;
                };
                cliente2.getChecked = () => {
                    return selectorDatosFacturacion.DatosAdicionales2;
                };

            }

            // Created outside the once-only block, so each load starts from a new selector with no
            // flags set.
            selectorDatosFacturacion = new SelectorDatosFacturacion();

            // The same panel instances are re-added on later loads; clearing first avoids adding
            // an element that is already a child of the grid.
            gridDatosGenerales.Children.Clear();
            gridDatosFacturacion1.Children.Clear();
            gridDatosFacturacion2.Children.Clear();
            gridDatosAdicionales.Children.Clear();

            gridDatosGenerales.Children.Add(datosGenerales);
            gridDatosFacturacion1.Children.Add(cliente1);
            gridDatosFacturacion2.Children.Add(cliente2);
            // Unlike the other panels, the additional-data panel is rebuilt on every load, each
            // time around the same Cliente.
            gridDatosAdicionales.Children.Add(new UCClientesDatosAdicionales(this.Cliente));

            // Lets bindings in the button bar resolve against this window's properties.
            spButtons.DataContext = this;

            tabDatos.SelectedIndex = 0;
        }

        /// <summary>
        /// setDatos runs only after validation passes, because it blanks fields such as
        /// razon_social or apellido_p depending on TIPO_PERSONA, and doing so earlier would lose
        /// input the user might still need to fix.
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e) {
            if(validarCliente()) {
                setDatos();
                saveOrUpdate();
            }
        }

        /// <summary>
        /// The finally block closes the window whatever the outcome, so a failed or throwing save
        /// still ends the dialog, and the caller sees the result only through SuccessTransaction.
        /// </summary>
        private void saveOrUpdate() {
            // Starts false, so if save or update throws, flag keeps false and SuccessTransaction
            // reports false.
            bool flag = false;
            try {
                if(IsSave) {
                    flag = controller.save(this.Cliente, true);
                } else {
                    flag = controller.update(this.Cliente);
                }

                if(flag) {
                    MessageBox.Show("Guardado con éxito", "Sylania", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                } else {
                    MessageBox.Show("Error al guardar cliente", "Sylania", MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            } catch(Exception ex) {
                // Concatenating ex uses its ToString, so the message shows the exception type,
                // text and stack trace.
                MessageBox.Show("Error al guardar cliente: " + ex, "Sylania", MessageBoxButton.OK, MessageBoxImage.Warning);
            } finally {
                SuccessTransaction = flag;
                this.Close();
            }
        }

        /// <summary>
        /// Normalizes the client before persisting: it clears the name fields that don't apply to
        /// the person type, derives NOMBRESAE, applies head-office and credit rules, copies billing
        /// selections and fills fixed defaults.
        /// </summary>
        private void setDatos() {
            if(this.Cliente.TIPO_PERSONA.Equals(ClienteErp.FISICA)) {
                this.Cliente.razon_social = "";
                this.Cliente.contacto = "";
                // For example, NOMBRE "Ana", apellido_p "Pérez" and apellido_m "López" give
                // NOMBRESAE "Ana Pérez López"; an empty part still leaves its separating space.
                this.Cliente.NOMBRESAE = this.Cliente.NOMBRE + " " + this.Cliente.apellido_p + " " + this.Cliente.apellido_m;
            } else {
                this.Cliente.NOMBRE = "";
                this.Cliente.apellido_p = "";
                this.Cliente.apellido_m = "";
                this.Cliente.NOMBRESAE = this.Cliente.razon_social;
            }

            // A client whose TIPO_EMPRESA is TIPO_MATRIZ gets its own CLAVE as MATRIZ.
            if(this.Cliente.TIPO_EMPRESA == ClienteErp.TIPO_MATRIZ) {
                this.Cliente.MATRIZ = this.Cliente.CLAVE;
            }

            // When credit is not authorized, the credit limit and credit days are forced to 0
            // whatever was entered.
            if(this.Cliente.credito_autorizado.Equals(ClienteErp.CREDITO_NO)) {
                this.Cliente.LIMCRED = 0;
                this.Cliente.DIASCRED = 0;
            }

            // Copies whatever each billing panel currently has selected into the client's first
            // and second billing data.
            this.Cliente.setDatosFact1(cliente1.ClienteSeleccionado);
            this.Cliente.setDatosFact2(cliente2.ClienteSeleccionado);

            // Set on every save, including updates of an existing client.
            this.Cliente.fecha_alta = System.DateTime.Now;
            this.Cliente.IMPRIR = "S";
            this.Cliente.MAIL = "S";

            this.Cliente.NIVELSEC = 0;
            this.Cliente.ENVIOSILEN = "N";
            this.Cliente.SALDO = 0;
            this.Cliente.ULT_PAGOM = 0;
            this.Cliente.ULT_COMPM = 0;
            this.Cliente.VENTAS = 0;
            this.Cliente.CVE_OBS = 0;
            this.Cliente.PROSPECTO = "N";
            // Stores the selector's IndexFactura as text, which records the billing data chosen as
            // default through the panels' checkboxes.
            this.Cliente.FACTURA_DEFAULT = selectorDatosFacturacion.IndexFactura.ToString();
        }

        /// <summary>
        /// Checks run in a fixed order and stop at the first failure, so each click shows one
        /// warning. Trim makes a value of only spaces count as empty.
        /// </summary>
        private bool validarCliente() {
            bool flag = true;

            // Only a persona física must have a MATRIZ here; the comparison is with the empty
            // string, so a value of spaces passes.
            if(this.Cliente.TIPO_PERSONA == ClienteErp.FISICA  && this.Cliente.MATRIZ == "") {
                MessageBox.Show("Debe seleccionar una MATRIZ en la sección Datos Generales.", "Sylania", MessageBoxButton.OK, MessageBoxImage.Warning);
                flag = false;
                return flag;
            } else if(this.Cliente.RFC.Trim().Length == 0) {
                MessageBox.Show("Debe escribir el campo 'RFC' en la sección Datos Generales.", "Sylania", MessageBoxButton.OK, MessageBoxImage.Warning);
                flag = false;
                return flag;
            } else if(this.Cliente.NOMBRE.Trim().Length == 0 && this.Cliente.TIPO_PERSONA == ClienteErp.FISICA) {
                MessageBox.Show("Debe escribir un 'NOMBRE' en la sección Datos Generales. ", "Sylania", MessageBoxButton.OK, MessageBoxImage.Warning);
                flag = false;
                return flag;
            } else if(this.Cliente.apellido_p.Trim().Length == 0 && this.Cliente.TIPO_PERSONA == ClienteErp.FISICA) {
                MessageBox.Show("Debe escribir el 'Apellido paterno' en la sección Datos Generales. ", "Sylania", MessageBoxButton.OK, MessageBoxImage.Warning);
                flag = false;
                return flag;
            } else if(this.Cliente.apellido_m.Trim().Length == 0 && this.Cliente.TIPO_PERSONA == ClienteErp.FISICA) {
                MessageBox.Show("Debe escribir el 'Apellido materno' en la sección Datos Generales. ", "Sylania", MessageBoxButton.OK, MessageBoxImage.Warning);
                flag = false;
                return flag;
            } else if(this.Cliente.razon_social.Trim().Length == 0 && this.Cliente.TIPO_PERSONA == ClienteErp.MORAL) {
                MessageBox.Show("Debe escribir la 'Razón social' en la sección Datos Generales. ", "Sylania", MessageBoxButton.OK, MessageBoxImage.Warning);
                flag = false;
                return flag;
            } else if(this.Cliente.contacto.Trim().Length == 0 && this.Cliente.TIPO_PERSONA == ClienteErp.MORAL) {
                MessageBox.Show("Debe escribir el campo 'CONTACTO' en la sección Datos Generales. ", "Sylania", MessageBoxButton.OK, MessageBoxImage.Warning);
                flag = false;
                return flag;
            } else if(this.Cliente.CALLE.Trim().Length == 0) {
                MessageBox.Show("Debe escribir el campo 'CALLE' en la sección Datos Generales. ", "Sylania", MessageBoxButton.OK, MessageBoxImage.Warning);
                flag = false;
                return flag;
            } else if(this.Cliente.NUMEXT.Trim().Length == 0) {
                MessageBox.Show("Debe escribir un 'Numero exterior' en la sección Datos Generales. ", "Sylania", MessageBoxButton.OK, MessageBoxImage.Warning);
                flag = false;
                return flag;
            } else if(this.Cliente.PAIS.Trim().Length == 0) {
                MessageBox.Show("Debe escribir el campo'PAIS' en la sección Datos Generales. ", "Sylania", MessageBoxButton.OK, MessageBoxImage.Warning);
                flag = false;
                return flag;
            } else if(this.Cliente.ESTADO.Trim().Length == 0) {
                MessageBox.Show("Debe seleccionar un valor para el campo 'ESTADO' en la sección Datos Generales. ", "Sylania", MessageBoxButton.OK, MessageBoxImage.Warning);
                flag = false;
                return flag;
            } else if(this.Cliente.LOCALIDAD.Trim().Length == 0) {
                MessageBox.Show("Debe seleccionar un valor para el campo 'CIUDAD' en la sección Datos Generales. ", "Sylania", MessageBoxButton.OK, MessageBoxImage.Warning);
                flag = false;
                return flag;
            } else if(this.Cliente.MUNICIPIO.Trim().Length == 0) {
                MessageBox.Show("Debe seleccionar un valor para el campo 'MUNICIPIO' en la sección Datos Generales. ", "Sylania", MessageBoxButton.OK, MessageBoxImage.Warning);
                flag = false;
                return flag;
            } else if(this.Cliente.CODIGO.Trim().Length == 0) {
                MessageBox.Show("Debe seleccionar un valor para el campo 'CODIGO' en la sección Datos Generales. ", "Sylania", MessageBoxButton.OK, MessageBoxImage.Warning);
                flag = false;
                return flag;
            } else if(this.Cliente.CLASIFIC.Trim().Length == 0) {
                MessageBox.Show("Debe escribir una 'CLASIFICACION' en la sección Datos Generales. ", "Sylania", MessageBoxButton.OK, MessageBoxImage.Warning);
                flag = false;
                return flag;
            } else if(this.Cliente.telefono_cel.Trim().Length == 0) {
                MessageBox.Show("Debe escribir un 'Numero de celular' en la sección Datos Generales. ", "Sylania", MessageBoxButton.OK, MessageBoxImage.Warning);
                flag = false;
                return flag;
            } else if(this.Cliente.telefono_casa.Trim().Length == 0) {
                MessageBox.Show("Debe escribir un 'Numero de casa' en la sección Datos Generales. ", "Sylania", MessageBoxButton.OK, MessageBoxImage.Warning);
                flag = false;
                return flag;
            } else if(this.Cliente.telefono_cel.Equals(this.Cliente.telefono_casa)) {
                MessageBox.Show("El campo 'Telefono Celular' debe ser distinto al campo 'Telefono casa'. ", "Sylania", MessageBoxButton.OK, MessageBoxImage.Warning);
                flag = false;
                return flag;
            } else if(this.Cliente.CUENTA_CONTABLE.Trim().Length == 0) {
                MessageBox.Show("Debe seleccionar una 'Cuenta contable' en la sección Datos adicionales. ", "Sylania", MessageBoxButton.OK, MessageBoxImage.Warning);
                flag = false;
                return flag;
            } else if(this.Cliente.tipo_actividad.Trim().Length == 0) {
                MessageBox.Show("Debe seleccionar el 'Tipo de actividad' en la sección Datos adicionales. ", "Sylania", MessageBoxButton.OK, MessageBoxImage.Warning);
                flag = false;
                return flag;
            }
            // Reached only when every check passed, so flag is still true.
            return flag;
        }
    }
}
