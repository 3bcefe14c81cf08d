/*
 * Builds a customer edit form from child panels, checks the entered customer, fills derived and
 * default fields, and hands it to the controller to store and upload. The constructor keeps the
 * given customer, which is null for a new one. On Loaded, inicializarUsersControls creates the
 * general-data panel and two facturación panels and wires callbacks between them.
 * displayUsersControls then creates the shared SelectorDatosFacturacion and places the panels into
 * their grids, and the general-data and additional-data panels receive the same ClienteErp held in
 * Cliente. Save runs validarCliente, then setDatos, then saveOrUpdate, which picks insert or
 * update from IsSave.
 */
using Model.Entities;
using System;
using System.Windows;
using System.Windows.Controls;
using Controller;
using Sylania.ViewModel;

namespace Sylania.Catalogos
{
    /// <summary>
    /// Lógica de interacción para UCFormClientes.xaml
    /// </summary>
    public partial class UCFormClientes : UserControl
    {
        /// <summary>
        /// Shared with the general-data panel; it supplies the key for a new customer and performs
        /// the save, the update and the XML build.
        /// </summary>
        ClienteSaeController controller;

        UCClientesDatosGenerales datosGenerales;
        /// <summary>
        /// Each facturación panel's selection is mirrored into the other's RefClienteSeleccionado,
        /// and setDatos copies both ClienteSeleccionado values into the customer's first and second
        /// facturación data.
        /// </summary>
        UCClientesDatosFacturacion cliente1;
        UCClientesDatosFacturacion cliente2;
        /// <summary>
        /// Created anew in displayUsersControls. The panel callbacks read this field when they are
        /// invoked, not when they are wired, so they always see the current instance.
        /// </summary>
        Sylania.ViewModel.SelectorDatosFacturacion selectorDatosFacturacion;

        public UCFormClientes(ClienteSaeController controller, ClienteErp cliente = null)
        {
            InitializeComponent();
            // IsSave starts false and becomes true only in inicializarUsersControls when no
            // customer was given; it decides between insert and update in saveOrUpdate.
            IsSave = false;
            Cliente = cliente;
            this.controller = controller;
            // The panels are built on Loaded, not in the constructor. WPF can raise Loaded again
            // when the control is re-added to the tree, and each time new panels and a new
            // selector replace the old ones, while Cliente itself is kept.
            this.Loaded += FrmClientes_Loaded;
        }

        void FrmClientes_Loaded(object sender, RoutedEventArgs e)
        {
            // The order matters: callbacks wired in the first call dereference
            // selectorDatosFacturacion, which exists only after the second call.
            inicializarUsersControls();
            displayUsersControls();
        }

        public void inicializarUsersControls()
        {
            // A null customer means a new record: an empty ClienteErp gets its CLAVE from the
            // controller, and IsSave becomes true. A passed customer keeps its key and is later
            // updated.
            if (Cliente is null)
            {
                Cliente = new ClienteErp();
                Cliente.CLAVE = controller.getClave(Cliente, true).ToString();
                IsSave = true;
            }

            datosGenerales = new UCClientesDatosGenerales(controller, Cliente, IsSave);
            cliente1 = new UCClientesDatosFacturacion();
            cliente2 = new UCClientesDatosFacturacion();

            // When one facturación panel's selection changes, that selection is pushed into the
            // other panel's RefClienteSeleccionado, so each panel knows what the other holds.
            cliente1.seleccionCliente = () => cliente2.RefClienteSeleccionado = cliente1.ClienteSeleccionado;
            cliente2.seleccionCliente = () => cliente1.RefClienteSeleccionado = cliente2.ClienteSeleccionado;

            // A checkbox change in any panel calls reset on the shared selector before setting
            // that panel's own flag. getChecked then lets each panel read its state back from the
            // selector instead of keeping it itself.
            datosGenerales.updateUsarDatos = (isChecked) => { selectorDatosFacturacion.reset(); selectorDatosFacturacion.DatosGenerales = isChecked; };
            cliente1.updateUsarDatos = (isChecked) => { selectorDatosFacturacion.reset(); selectorDatosFacturacion.DatosAdicionales1 = isChecked; };
            cliente2.updateUsarDatos = (isChecked) => { selectorDatosFacturacion.reset(); selectorDatosFacturacion.DatosAdicionales2 = isChecked; };

            datosGenerales.getChecked = () => selectorDatosFacturacion.DatosGenerales;
            cliente1.getChecked = () => selectorDatosFacturacion.DatosAdicionales1;
            cliente2.getChecked = () => selectorDatosFacturacion.DatosAdicionales2;
        }

        public void displayUsersControls()
        {
            selectorDatosFacturacion = new SelectorDatosFacturacion();

            // The grids are cleared before adding, so a repeated Loaded does not leave old panel
            // instances next to the new ones.
            gridDatosGenerales.Children.Clear();
            gridDatosFacturacion1.Children.Clear();
            gridDatosFacturacion2.Children.Clear();
            gridDatosAdicionales.Children.Clear();

            gridDatosGenerales.Children.Add(datosGenerales);
            gridDatosFacturacion1.Children.Add(cliente1);
            gridDatosFacturacion2.Children.Add(cliente2);
            // The additional-data panel is created on each display, always with the same customer
            // object.
            gridDatosAdicionales.Children.Add(new UCClientesDatosAdicionales(Cliente));

            tabDatos.SelectedIndex = 0;
        }

        /// <summary>
        /// Returns the controller's result. Any exception becomes false and is written to the
        /// console, not shown to the user.
        /// </summary>
        public bool buildXml(string directory)
        {
            bool ok = true;
            try
            {
                ok = controller.buildXml(Cliente, directory);
            }
            catch (Exception ex)
            {
                ok = false;
                Console.WriteLine("Error al generar xml: {0}", ex);
            }
            return ok;
        }

        /// <summary>
        /// Nothing is changed or sent when validation fails. On success, setDatos modifies Cliente
        /// before the save is attempted, so those changes stay on the object even if saving then
        /// fails.
        /// </summary>
        public bool Save()
        {
            bool ok = false;
            if (validarCliente())
            {
                setDatos();
                ok = saveOrUpdate();
            }
            return ok;
        }

        /// <summary>
        /// If the controller throws, the error is shown and false is returned.
        /// </summary>
        private bool saveOrUpdate()
        {
            bool ok = false;
            try
            {
                // A new customer goes through saveAndUploadXml and an existing one through
                // updateAndUploadXml. Both outcomes show a message box, so callers need not report
                // the result themselves.
                if (IsSave)
                {
                    ok = controller.saveAndUploadXml(Cliente);
                }
                else
                {
                    ok = controller.updateAndUploadXml(Cliente);
                }

                if (ok)
                    MessageBox.Show("Guardado con éxito", "Fenix", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                else
                    MessageBox.Show("Error al guardar cliente", "Fenix", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
            catch(Exception ex)
            {
                MessageBox.Show("Error al guardar cliente: "+ex,"Fenix" , MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
            return ok;
        }

        private void setDatos()
        {
            // The fields of the other person type are blanked, so only one set is stored.
            // NOMBRESAE is built from the kept fields: for example, NOMBRE "Ana", apellido_p
            // "Ruiz" and apellido_m "Soto" give "Ana Ruiz Soto".
            if (Cliente.TIPO_PERSONA.Equals(ClienteErp.FISICA))
            {
                Cliente.razon_social = "";
                Cliente.contacto = "";
                Cliente.NOMBRESAE = Cliente.NOMBRE + " " + Cliente.apellido_p + " " + Cliente.apellido_m;
            }
            else
            {
                Cliente.NOMBRE = "";
                Cliente.apellido_p = "";
                Cliente.apellido_m = "";
                Cliente.NOMBRESAE = Cliente.razon_social;
            }

            // A customer of type TIPO_MATRIZ points MATRIZ at its own CLAVE.
            if (Cliente.TIPO_EMPRESA == ClienteErp.TIPO_MATRIZ)
            {
                Cliente.MATRIZ = Cliente.CLAVE;
            }

            // With CREDITO_NO, the credit limit and credit days are forced to 0 whatever was
            // typed.
            if (Cliente.credito_autorizado.Equals(ClienteErp.CREDITO_NO))
            {
                Cliente.LIMCRED = 0;
                Cliente.DIASCRED = 0;
            }

            // Copies the selected entries from both facturación panels, which therefore must have
            // been created by inicializarUsersControls.
            Cliente.setDatosFact1(cliente1.ClienteSeleccionado);
            Cliente.setDatosFact2(cliente2.ClienteSeleccionado);

            // These values are assigned on every save, updates included. fecha_alta becomes the
            // current time, and the balance, payment, purchase and sales amounts return to 0 for
            // existing customers as well.
            Cliente.fecha_alta = DateTime.Now;
            Cliente.IMPRIR = "S";
            Cliente.MAIL = "S";
            Cliente.NIVELSEC = 0;
            Cliente.ENVIOSILEN = "N";
            Cliente.SALDO = 0;
            Cliente.ULT_PAGOM = 0;
            Cliente.ULT_COMPM = 0;
            Cliente.VENTAS = 0;
            Cliente.CVE_OBS = 0;
            Cliente.PROSPECTO = "N";
            // Stored as the string form of the selector's IndexFactura.
            Cliente.FACTURA_DEFAULT = selectorDatosFacturacion.IndexFactura.ToString();
        }

        /// <summary>
        /// Checks run in a fixed order and stop at the first failure, showing one message for it.
        /// For example, a MORAL customer with an empty razon_social and an empty CALLE only gets
        /// the razón social message. Most checks use Trim, so whitespace-only text counts as empty.
        /// </summary>
        private bool validarCliente()
        {
            bool ok = true;
            // For FISICA, MATRIZ must not be empty; it is compared with "" without trimming.
            if (Cliente.TIPO_PERSONA == ClienteErp.FISICA && Cliente.MATRIZ == "")
            {
                MessageBox.Show("Debe seleccionar una MATRIZ en la sección Datos Generales.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                ok = false;
            }
            else if (Cliente.RFC.Trim().Length == 0)
            {
                MessageBox.Show("Debe escribir el campo 'RFC' en la sección Datos Generales.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                ok = false;
            }
            else if (Cliente.NOMBRE.Trim().Length == 0 && Cliente.TIPO_PERSONA == ClienteErp.FISICA)
            {
                MessageBox.Show("Debe escribir un 'NOMBRE' en la sección Datos Generales. ", "Fenix", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                ok = false;
            }
            else if (Cliente.apellido_p.Trim().Length == 0 && Cliente.TIPO_PERSONA == ClienteErp.FISICA)
            {
                MessageBox.Show("Debe escribir el 'Apellido paterno' en la sección Datos Generales. ", "Fenix", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                ok = false;
            }
            else if (Cliente.apellido_m.Trim().Length == 0 && Cliente.TIPO_PERSONA == ClienteErp.FISICA)
            {
                MessageBox.Show("Debe escribir el 'Apellido materno' en la sección Datos Generales. ", "Fenix", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                ok = false;
            }
            else if (Cliente.razon_social.Trim().Length == 0 && Cliente.TIPO_PERSONA == ClienteErp.MORAL)
            {
                MessageBox.Show("Debe escribir la 'Razón social' en la sección Datos Generales. ", "Fenix", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                ok = false;
            }
            else if(Cliente.contacto.Trim().Length == 0 && Cliente.TIPO_PERSONA == ClienteErp.MORAL)
            {
                MessageBox.Show("Debe escribir el campo 'CONTACTO' en la sección Datos Generales. ", "Fenix", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                ok = false;
            }
            else if(Cliente.CALLE.Trim().Length == 0)
            {
                MessageBox.Show("Debe escribir el campo 'CALLE' en la sección Datos Generales. ", "Fenix", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                ok = false;
            }
            else if(Cliente.NUMEXT.Trim().Length == 0)
            {
                MessageBox.Show("Debe escribir un 'Numero exterior' en la sección Datos Generales. ", "Fenix", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                ok = false;
            }
            else if (Cliente.PAIS.Trim().Length == 0)
            {
                MessageBox.Show("Debe escribir el campo'PAIS' en la sección Datos Generales. ", "Fenix", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                ok = false;
            }
            else if (Cliente.ESTADO.Trim().Length == 0)
            {
                MessageBox.Show("Debe seleccionar un valor para el campo 'ESTADO' en la sección Datos Generales. ", "Fenix", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                ok = false;
            }
            else if (Cliente.LOCALIDAD.Trim().Length == 0)
            {
                MessageBox.Show("Debe seleccionar un valor para el campo 'CIUDAD' en la sección Datos Generales. ", "Fenix", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                ok = false;
            }
            else if (Cliente.MUNICIPIO.Trim().Length == 0)
            {
                MessageBox.Show("Debe seleccionar un valor para el campo 'MUNICIPIO' en la sección Datos Generales. ", "Fenix", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                ok = false;
            }
            else if (Cliente.CODIGO.Trim().Length == 0)
            {
                MessageBox.Show("Debe seleccionar un valor para el campo 'CODIGO' en la sección Datos Generales. ", "Fenix", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                ok = false;
            }
            else if (Cliente.CLASIFIC.Trim().Length == 0)
            {
                MessageBox.Show("Debe escribir una 'CLASIFICACION' en la sección Datos Generales. ", "Fenix", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                ok = false;
            }
            else if(Cliente.telefono_cel.Trim().Length == 0)
            {
                MessageBox.Show("Debe escribir un 'Numero de celular' en la sección Datos Generales. ", "Fenix", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                ok = false;
            }
            else if(Cliente.telefono_casa.Trim().Length == 0)
            {
                MessageBox.Show("Debe escribir un 'Numero de casa' en la sección Datos Generales. ", "Fenix", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                ok = false;
            }
            else if(Cliente.telefono_cel.Equals(Cliente.telefono_casa))
            {
                MessageBox.Show("El campo 'Telefono Celular' debe ser distinto al campo 'Telefono casa'. ", "Fenix", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                ok = false;
            }
            else if (Cliente.CUENTA_CONTABLE.Trim().Length == 0)
            {
                MessageBox.Show("Debe seleccionar una 'Cuenta contable' en la sección Datos adicionales. ", "Fenix", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                ok = false;
            }
            else if (Cliente.tipo_actividad.Trim().Length == 0)
            {
                MessageBox.Show("Debe seleccionar el 'Tipo de actividad' en la sección Datos adicionales. ", "Fenix", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                ok = false;
            }
            
    
            return ok;
        }

        /// <summary>
        /// The customer being edited. It is set by the constructor or replaced by a new instance on
        /// load, and setDatos changes it in place.
        /// </summary>
        public ClienteErp Cliente
        {
            get;set;
        }

        public bool IsSave
        {
            get;set;
        }

    }
}
