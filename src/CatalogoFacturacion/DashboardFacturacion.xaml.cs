using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.ComponentModel;

using Sylania.Catalogos;
using Sylania.CatalogoCompras;
using Microsoft.Win32;
using System.Windows.Controls.Ribbon;

using Model;
using Model.Entities;
using DiezFenix.Porys.DataAccess;

using Controller;
using Controller.FaseII;

namespace Sylania.CatalogoFacturacion
{
    /// <summary>
    /// Interaction logic for DashboardFacturacion.xaml
    /// </summary>
    public partial class DashboardFacturacion : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// These start as list mode: IsFormDisabled visible and IsFormEnabled collapsed. This
        /// matches isModeForm starting as false.
        /// </summary>
        Visibility isFormDisabled = Visibility.Visible;
        Visibility isFormEnabled = Visibility.Collapsed;

        int INDEX_FACTURACION = 0;
        int INDEX_REMISION = 1;
        int INDEX_DEVOLUCION = 2;
        int INDEX_COTIZACION = 3;

        /// <summary>
        /// This is the routed command behind the save shortcut. It is bound in the XAML
        /// CommandBindings, and its Ctrl+S gesture is added in the Loaded handler.
        /// </summary>
        public static RoutedCommand MyCommand = new RoutedCommand();

        private bool isModeForm;

        UCListaFacturas ucChildFacturas;
        UCListaFacturaRemision ucChildRemisiones;
        UCListaCotizaciones ucChildCotizaciones;
        UCListaFacturaDevolucion ucChildDevoluciones;

        UCFormFactura ucChildFormFactura;
        UCFormFacturaRemision ucChildFormRemision;
        UCFormFacturaDevolucion ucChildFormDevolucion;
        UCFormCotizacion ucChildFormCotizacion;

        Controller.FaseII.DashboardFacturacionController dashboardController;
        Controller.FaseII.FacturaController facturaController;
        Controller.FaseII.CotizacionController cotizacionController;
        Controller.FaseII.FacturaDevolucionController facturaDevolucionController;
        Controller.FaseII.FacturaRemisionController facturaRemisionController;

        public DashboardFacturacion()
        {
            // The controllers come from getInstance, and each list and its matching form get the
            // same controller instance.
            InitializeComponent();

            dashboardController = Controller.FaseII.DashboardFacturacionController.getInstance();
            facturaController = Controller.FaseII.FacturaController.getInstance();
            cotizacionController = Controller.FaseII.CotizacionController.getInstance();
            facturaDevolucionController = Controller.FaseII.FacturaDevolucionController.getInstance();
            facturaRemisionController = Controller.FaseII.FacturaRemisionController.getInstance();

            ucChildFacturas = new UCListaFacturas(facturaController);
            ucChildDevoluciones = new UCListaFacturaDevolucion(facturaDevolucionController);
            ucChildCotizaciones = new UCListaCotizaciones(cotizacionController);
            ucChildRemisiones = new UCListaFacturaRemision(facturaRemisionController);

            ucChildFormFactura = new UCFormFactura(facturaController);
            ucChildFormDevolucion = new UCFormFacturaDevolucion(facturaDevolucionController);
            ucChildFormCotizacion = new UCFormCotizacion(cotizacionController);
            ucChildFormRemision = new UCFormFacturaRemision(facturaRemisionController);

            // Handlers for the grids' double-click are attached in Loaded, not here. Each time the
            // window loads they are attached again, and each double-click then opens the form once
            // per attachment.
            this.Loaded += new RoutedEventHandler(DashboardFacturacion_Loaded);
        }

        void DashboardFacturacion_Loaded(object sender, RoutedEventArgs e)
        {
            //Bound this window with the controls created
            this.DataContext = this;

            //Register events to the user controls
            ucChildFacturas.datagridFacturas.MouseDoubleClick += new MouseButtonEventHandler(datagridFacturas_MouseDoubleClick);
            ucChildDevoluciones.datagridDevoluciones.MouseDoubleClick += new MouseButtonEventHandler(datagridDevoluciones_MouseDoubleClick);
            ucChildRemisiones.datagridRemisiones.MouseDoubleClick += new MouseButtonEventHandler(datagridRemisiones_MouseDoubleClick);
            ucChildCotizaciones.datagridCotizaciones.MouseDoubleClick += new MouseButtonEventHandler(datagridCotizaciones_MouseDoubleClick);

            //Agregar accesos rapidos
            MyCommand.InputGestures.Add(new KeyGesture(Key.S, ModifierKeys.Control));
        }

        /// <summary>
        /// Crea la vista para generar una nueva factura
        /// </summary>
        /// <param name="sender">Componente que realiza la acción</param>
        /// <param name="e">Argumentos de la acción</param>
        void nuevaFactura_Click(object sender, RoutedEventArgs e)
        {
            // Setting the view model to null tells the form to start a new document. The print and
            // cancel handlers later read IsModeUpdate from this property.
            ucChildFormFactura.VMFacturaSae = null;
            addChildToMainGrid(ucChildFormFactura);
            IsModeForm = true;
        }

        /// <summary>
        /// Crea la vista para generar una nueva remision
        /// </summary>
        /// <param name="sender">Componente que realiza la acción</param>
        /// <param name="e">Argumentos de la acción</param>
        void nuevaRemision_Click(object sender, RoutedEventArgs e)
        {
            ucChildFormRemision.VMFacturaRemisionSae = null;
            addChildToMainGrid(ucChildFormRemision);
            IsModeForm = true;
        }

        /// <summary>
        /// Crea la vista para generar una nueva cotizacion
        /// </summary>
        /// <param name="sender">Componente que realiza la acción</param>
        /// <param name="e">Argumentos de la acción</param>
        void nuevaCotizacion_Click(object sender, RoutedEventArgs e)
        {
            ucChildFormCotizacion.VMCotizacionSae = null;
            addChildToMainGrid(ucChildFormCotizacion);
            IsModeForm = true;
        }

        /// <summary>
        /// Crea la vista para generar una nueva devolucion
        /// </summary>
        /// <param name="sender">Componente que realiza la acción</param>
        /// <param name="e">Argumentos de la acción</param>
        void nuevaDevolucion_Click(object sender, RoutedEventArgs e)
        {
            ucChildFormDevolucion.VMFacturaDevolucionSae = null;
            addChildToMainGrid(ucChildFormDevolucion);
            IsModeForm = true;
        }

        /// <summary>
        /// Regresa al listado de facturas
        /// </summary>
        /// <param name="sender">Componente que realiza la acción</param>
        /// <param name="e">Argumentos de la acción</param>
        private void regresarAFacturas_Click(object sender, RoutedEventArgs e)
        {
            IsModeForm = false;
            addChildToMainGrid(ucChildFacturas);
        }

        /// <summary>
        /// Regresa al listado de remisiones
        /// </summary>
        /// <param name="sender">Componente que realiza la acción</param>
        /// <param name="e">Argumentos de la acción</param>
        private void regresarARemisiones_Click(object sender, RoutedEventArgs e)
        {
            IsModeForm = false;
            addChildToMainGrid(ucChildRemisiones);
        }

        /// <summary>
        /// Regresa al listado de devoluciones
        /// </summary>
        /// <param name="sender">Componente que realiza la acción</param>
        /// <param name="e">Argumentos de la acción</param>
        private void regresarADevoluciones_Click(object sender, RoutedEventArgs e)
        {
            IsModeForm = false;
            addChildToMainGrid(ucChildDevoluciones);
        }

        /// <summary>
        /// Regresa al listado de cotizaciones
        /// </summary>
        /// <param name="sender">Componente que realiza la acción</param>
        /// <param name="e">Argumentos de la acción</param>
        private void regresarACotizaciones_Click(object sender, RoutedEventArgs e)
        {
            IsModeForm = false;
            addChildToMainGrid(ucChildCotizaciones);
        }

        /// <summary>
        /// Guarda la factura generada desde la interfaz
        /// </summary>
        /// <param name="sender">Componente que realiza la acción</param>
        /// <param name="e">Argumentos de la acción</param>
        private void guardarFactura_Click(object sender, RoutedEventArgs e)
        {
            String exceptionMessage = "";
            ViewModel.VMFacturaSae vmFacturaSae = ucChildFormFactura.VMFacturaSae;
            // The checks run in this order: client and seller, then at least one line item, then
            // the client's validity, then IsValidForSave. The first failure shows its message and
            // stops. Only then does Save run.
            AltaFacturaSae altaFactura = vmFacturaSae.FacturaSae;

            if (altaFactura.ClienteSae == null || altaFactura.Vend == null)
            {
                MessageBox.Show("Debe seleccionar el cliente y el vendedor para realizar esta acción.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            if (altaFactura.Partidas.Count == 0)
            {
                MessageBox.Show("Seleccione un producto para realizar esta acción.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }


            if (!vmFacturaSae.IsValidCliente(out exceptionMessage))
            {
                // exceptionMessage is filled by IsValidCliente through the out parameter. Before
                // that it is an empty string.
                MessageBox.Show(String.Format("Error al válidar cliente: {0}", exceptionMessage));
                return;
            }


            if (vmFacturaSae.IsValidForSave())
            {
               bool success = ucChildFormFactura.Save();

                if (success)
                {
                    // After a successful save the invoice list is shown with Loading set to true,
                    // so the user goes back to the list.
                    ucChildFacturas.Loading = true;
                    addChildToMainGrid(ucChildFacturas);
                    IsModeForm = false;
                }
            }
            else
            {
                MessageBox.Show("No se puede guardar la factura, revise los siguientes puntos. \n* Seleccione un cliente valido. \n* Seleccione el vendedor.\n* Agregue partidas a la remision", "Fenix", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }

        /// <summary>
        /// Guarda si es posible la remision instantaneamente.
        /// Se le notifica al usuario cuales validaciones ha fallado.
        /// </summary>
        /// <param name="sender">Componente que realiza la acción</param>
        /// <param name="e">Argumentos de la acción</param>
        private void guardarRemision_Click(object sender, RoutedEventArgs e)
        {
            // There are no separate checks for client or line items here. IsValidForSave alone
            // decides, and the message lists all the possible causes together.
            if (ucChildFormRemision.VMFacturaRemisionSae.IsValidForSave())
            {
                bool success = ucChildFormRemision.Save();

                if (success)
                {
                    // Delivery notes and returns behave differently from invoices. After saving
                    // they stay on a cleared form, ready for the next document.
                    ucChildFormRemision.VMFacturaRemisionSae = null;
                    ucChildFormRemision.Reset();
                    ucChildRemisiones.Loading = true;
                }
            }
            else
            {
                MessageBox.Show("No se puede guardar la remision, revise los siguientes puntos. \n* Seleccione un cliente valido. \n* Seleccione el vendedor.\n* Agregue partidas a la remision", "Fenix", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }

        /// <summary>
        /// Guarda la devolucion generada desde la interfaz
        /// </summary>
        /// <param name="sender">Componente que realiza la acción</param>
        /// <param name="e">Argumentos de la acción</param>
        private void guardarDevolucion_Click(object sender, RoutedEventArgs e)
        {
            if (ucChildFormDevolucion.VMFacturaDevolucionSae.IsValidForSave())
            {
                bool success = ucChildFormDevolucion.Save();

                if (success)
                {
                    ucChildFormDevolucion.VMFacturaDevolucionSae = null;
                    ucChildFormDevolucion.Reset();
                    ucChildDevoluciones.Loading = true;
                }
            }
            else 
            {
                MessageBox.Show("No se puede guardar la devolución, revise los siguientes puntos. \n* Seleccione un cliente valido. \n* Seleccione el vendedor.\n* Agregue partidas al documento", "Fenix", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }

        /// <summary>
        /// Notifica que guardar cotizaciones no esta disponible
        /// </summary>
        /// <param name="sender">Componente que realiza la acción</param>
        /// <param name="e">Argumentos de la acción</param>
        private void guardarCotizacion_Click(object sender, RoutedEventArgs e)
        {
            MessageBox.Show("OPCION NO DISPONIBLE. COMUNIQUESE CON SU ADMNISTRADOR DE SISTEMAS.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Hand);
        }

        /// <summary>
        /// Agregar la vista del tab seleccionado en el grid principal
        /// </summary>
        /// <param name="sender">Componente que realiza la acción</param>
        /// <param name="e">Argumentos de la acción</param>
        void Ribbon_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The indexes follow the order of the RibbonTab elements in the XAML: invoices 0,
            // delivery notes 1, returns 2, quotes 3. Switching tabs always shows that tab's list,
            // even if a form was open, but IsModeForm is left as it was.
            int index = Ribbon.SelectedIndex;

            if (index == INDEX_FACTURACION)
                addChildToMainGrid(ucChildFacturas);

            if (index == INDEX_REMISION)
                addChildToMainGrid(ucChildRemisiones);

            if (index == INDEX_DEVOLUCION)
                addChildToMainGrid(ucChildDevoluciones);

            if (index == INDEX_COTIZACION)
                addChildToMainGrid(ucChildCotizaciones);
        }

        /// <summary>
        /// Crea el cuadro de dialogo para realizar bsquedas de facturas
        /// </summary>
        /// <param name="sender">Componente que realiza la acción</param>
        /// <param name="e">Argumentos de la acción</param>
        void buscarFactura_Click(object sender, RoutedEventArgs e)
        {
            DialogBuscar dlg = new DialogBuscar("Clave Documento:");
            dlg.Owner = Window.GetWindow(this);
            // ShowDialog returns bool?. Comparing with true treats both false and null as a
            // cancel.
            if (dlg.ShowDialog() == true) //dlg.ShowDialog() permite usar valores nulos (bool?)
            {
                string stringSearch = dlg.StringToSearch;
                // The search only runs on a confirmed dialog. The text goes to the list as it was
                // typed.
                ucChildFacturas.search(stringSearch);

            }
        }

        /// <summary>
        /// Crea el cuadro de dialogo para realizar bsquedas de remisiones
        /// </summary>
        /// <param name="sender">Componente que realiza la acción</param>
        /// <param name="e">Argumentos de la acción</param>
        void buscarRemision_Click(object sender, RoutedEventArgs e)
        {
            DialogBuscar dlg = new DialogBuscar("Clave Documento:");
            dlg.Owner = Window.GetWindow(this);
            if (dlg.ShowDialog() == true) //dlg.ShowDialog() permite usar valores nulos (bool?)
            {
                string stringSearch = dlg.StringToSearch;
                ucChildRemisiones.search(stringSearch);

            }

        }

        /// <summary>
        /// Crea el cuadro de dialogo para realizar bsquedas de devoluciones
        /// </summary>
        /// <param name="sender">Componente que realiza la acción</param>
        /// <param name="e">Argumentos de la acción</param>

        void buscarDevolucion_Click(object sender, RoutedEventArgs e)
        {
            DialogBuscar dlg = new DialogBuscar("Clave Documento:");
            dlg.Owner = Window.GetWindow(this);
            if (dlg.ShowDialog() == true) //dlg.ShowDialog() permite usar valores nulos (bool?)
            {
                string stringSearch = dlg.StringToSearch;
                ucChildDevoluciones.search(stringSearch);

            }

        }

        /// <summary>
        /// Crea el cuadro de dialogo para realizar bsquedas de cotizaciones
        /// </summary>
        /// <param name="sender">Componente que realiza la acción</param>
        /// <param name="e">Argumentos de la acción</param>
        void buscarCotizacion_Click(object sender, RoutedEventArgs e)
        {
            DialogBuscar dlg = new DialogBuscar("Clave Documento:");
            dlg.Owner = Window.GetWindow(this);
            if (dlg.ShowDialog() == true) //dlg.ShowDialog() permite usar valores nulos (bool?)
            {
                string stringSearch = dlg.StringToSearch;
                ucChildCotizaciones.search(stringSearch);

            }

        }

        /// <summary>
        /// Metodo auxiliar, para refrescar el datagrid externo
        /// </summary>
        /// <param name="sender">Componente que realiza la acción</param>
        /// <param name="e">Argumentos de la acción</param>
        void refrescarFacturas_Click(object sender, RoutedEventArgs e)
        {
            ucChildFacturas.refreshDataGrid();
        }

        /// <summary>
        /// Metodo auxiliar, para refrescar el datagrid externo
        /// </summary>
        /// <param name="sender">Componente que realiza la acción</param>
        /// <param name="e">Argumentos de la acción</param>
        void refrescarRemisiones_Click(object sender, RoutedEventArgs e)
        {
            ucChildRemisiones.refreshDataGrid();
        }

        /// <summary>
        /// Metodo auxiliar, para refrescar el datagrid externo
        /// </summary>
        /// <param name="sender">Componente que realiza la acción</param>
        /// <param name="e">Argumentos de la acción</param>
        void refrescarDevoluciones_Click(object sender, RoutedEventArgs e)
        {
            ucChildDevoluciones.refreshDataGrid();
        }

        /// <summary>
        /// Metodo auxiliar, para refrescar el datagrid externo
        /// </summary>
        /// <param name="sender">Componente que realiza la acción</param>
        /// <param name="e">Argumentos de la acción</param>
        void refrescarCotizaciones_Click(object sender, RoutedEventArgs e)
        {
            ucChildCotizaciones.refreshDataGrid();
        }

        /// <summary>
        /// Imprimir documento formato factura.
        /// </summary>
        /// <param name="sender">Componente que realiza la acción</param>
        /// <param name="e">Argumentos de la acción</param>
        private void imprimirFactura_Click(object sender, RoutedEventArgs e)
        {
            // Printing here only reprints documents that are already saved. A new document shows a
            // message and does nothing.
            if (ucChildFormFactura.VMFacturaSae.IsModeUpdate)
            {
                ucChildFormFactura.imprimir();

            }
            else
            {
                MessageBox.Show("La acción solicitada no esta disponible.", "Fenix[Acción solo disponible para reimpresión]", MessageBoxButton.OK,MessageBoxImage.Hand);
            }
 
        }

        /// <summary>
        /// Imprimir documento formato remision.
        /// </summary>
        /// <param name="sender">Componente que realiza la acción</param>
        /// <param name="e">Argumentos de la acción</param>
        private void imprimirRemision_Click(object sender, RoutedEventArgs e)
        {
            if (ucChildFormRemision.VMFacturaRemisionSae.IsModeUpdate)
            {
                // Delivery notes and returns call reprimir, while invoices and quotes call
                // imprimir.
                ucChildFormRemision.reimprimir();
                
            }
            else
            {
                MessageBox.Show("La acción solicitad no esta disponible.","Fenix[Acción solo disponible para reimpresión]",MessageBoxButton.OK,MessageBoxImage.Hand);
            }
           
        }

        /// <summary>
        /// Imprimir documento formato devolucion.
        /// </summary>
        /// <param name="sender">Componente que realiza la acción</param>
        /// <param name="e">Argumentos de la acción</param>
        private void imprimirDevolucion_Click(object sender, RoutedEventArgs e)
        {
            if (ucChildFormDevolucion.VMFacturaDevolucionSae.IsModeUpdate)
            {
                ucChildFormDevolucion.reimprimir();

            }
            else
            {
                MessageBox.Show("La acción solicitad no esta disponible.","Fenix[Acción solo disponible para reimpresión]", MessageBoxButton.OK, MessageBoxImage.Hand);
            }

        }

        /// <summary>
        /// Imprimir documento formato cotizacion.
        /// </summary>
        /// <param name="sender">Componente que realiza la acción</param>
        /// <param name="e">Argumentos de la acción</param>
        private void imprimirCotizacion_Click(object sender, RoutedEventArgs e)
        {

            if (ucChildFormCotizacion.VMCotizacionSae.IsModeUpdate)
            {
                ucChildFormCotizacion.imprimir();

            }
            else
            {
                MessageBox.Show("La acción solicitad no esta disponible.", "Fenix[Acción solo disponible para reimpresión]", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
   
        }

        /// <summary>
        /// Cancela la factura solicitada previa.
        /// </summary>
        /// <param name="sender">Componente que realiza la acción</param>
        /// <param name="e">Argumentos de la acción</param>
        private void cancelarFactura_Click(object sender, RoutedEventArgs e)
        {
            // To cancel, the document must already be saved, the password dialog must return true,
            // and the user must answer Yes, in that order. If any step fails, nothing is
            // cancelled. No message is shown for a wrong password or for answering No.
            if (ucChildFormFactura.VMFacturaSae.IsModeUpdate)
            {
                if (isValidPassword())
                {
                    string folioPedido = ucChildFormFactura.VMFacturaSae.FacturaSae.Folio;

                    MessageBoxResult result = MessageBox.Show(String.Format("¿Seguro que desea cancelar el documento [{0}]?", folioPedido), "Fenix", MessageBoxButton.YesNo, MessageBoxImage.Exclamation);

                    if (result == MessageBoxResult.Yes)
                    {
                        bool success = ucChildFormFactura.Cancel();

                        if (success)
                        {
                            // The success message only appears when Cancel returns true. A failure
                            // gets no message from this handler.
                            MessageBox.Show("La factura ha sido cancelada con éxito.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            ucChildFacturas.Loading = true;

                        }

                    }
                }
            }
            else
            {
                MessageBox.Show("Opción no disponible", "Fenix", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }

        }

        /// <summary>
        /// Cancela la remision solicitada previa.
        /// </summary>
        /// <param name="sender">Componente que realiza la acción</param>
        /// <param name="e">Argumentos de la acción</param>
        private void cancelarRemision_Click(object sender, RoutedEventArgs e)
        {
            if (ucChildFormRemision.VMFacturaRemisionSae.IsModeUpdate)
            {
                if (isValidPassword())
                {
                    string folioPedido = ucChildFormRemision.VMFacturaRemisionSae.RemisionSae.Folio;

                    MessageBoxResult result = MessageBox.Show(String.Format("¿Seguro que desea cancelar el documento [{0}]?", folioPedido), "Fenix", MessageBoxButton.YesNo, MessageBoxImage.Exclamation);

                    if (result == MessageBoxResult.Yes)
                    {
                        bool success = ucChildFormRemision.Cancel();

                        if (success)
                        {
                            MessageBox.Show("La remisión ha sido cancelada con éxito.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            ucChildRemisiones.Loading = true;

                        }

                    }
                }
            }
            else
            {
                MessageBox.Show("Opcion no disponible", "Fenix", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }

        /// <summary>
        /// Cancela la devolucion solicitada previa.
        /// </summary>
        /// <param name="sender">Componente que realiza la acción</param>
        /// <param name="e">Argumentos de la acción</param>
        private void cancelarDevolucion_Click(object sender, RoutedEventArgs e)
        {
            if (ucChildFormDevolucion.VMFacturaDevolucionSae.IsModeUpdate)
            {
                if (isValidPassword())
                {
                    string folioPedido = ucChildFormDevolucion.VMFacturaDevolucionSae.DevolucionSae.Folio;

                    MessageBoxResult result = MessageBox.Show(String.Format("¿Seguro que desea cancelar el documento [{0}]?", folioPedido), "Fenix", MessageBoxButton.YesNo, MessageBoxImage.Exclamation);

                    if (result == MessageBoxResult.Yes)
                    {
                        bool success = ucChildFormDevolucion.Cancel();

                        if (success)
                        {
                            MessageBox.Show("La devolución de compra ha sido cancelada con éxito.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            ucChildDevoluciones.Loading = true;

                        }

                    }
                }
            }
            else
            {
                MessageBox.Show("Opcion no disponible", "Fenix", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }

        /// <summary>
        /// Pregunta por la contrasenia para autorizar la cancelacion de documentos
        /// </summary>
        /// <returns>true si contraseña es valida, false ce contrario</returns>
        bool isValidPassword()
        {
            DialogPasswordCancelacion dlg = new DialogPasswordCancelacion();
            dlg.Owner = Window.GetWindow(this);
            // A null or false result from the dialog counts as an invalid password.
            return dlg.ShowDialog() == true;
        }

        /// <summary>
        /// Cargar la facturaa seleccionade en el grid para visualizarla
        /// </summary>
        /// <param name="sender">Componente que realiza la acción</param>
        /// <param name="e">Argumentos de la acción</param>
        void datagridFacturas_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                DataGrid grid = sender as DataGrid;

                // The handler does nothing when no row is selected, for example after a
                // double-click on a header or an empty area.
                if (grid.SelectedItem != null)
                {
                    // The selected item is expected to be FACTF. If it is another type, the cast
                    // gives null, the next line throws, and the catch below shows the exception.
                    FACTF objSelected = grid.SelectedItem as FACTF;
                    // The seller and the client are looked up by their codes from the selected row
                    // before the view model is built.
                    Model.Entities.VEND vendedor = dashboardController.getVendedor(objSelected.CVE_VEND);
                    ClienteSae cliente = dashboardController.getCliente(objSelected.CVE_CLPV);

                    // A view model built from an existing row puts the form into update mode,
                    // which enables reprint and cancel.
                    ucChildFormFactura.VMFacturaSae = new ViewModel.VMFacturaSae(objSelected, cliente, vendedor);
                    addChildToMainGrid(ucChildFormFactura);
                    this.IsModeForm = true;
                }

            }
            catch (Exception ex)
            {
                // Any failure while loading, including lookups, is shown in a dialog and the
                // current view stays as it was.
                MessageBox.Show(String.Format("Error: {0}", ex), "Fenix", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }

        /// <summary>
        /// Cargar la remision seleccionada en el grid para visualizarla
        /// </summary>
        /// <param name="sender">Componente que realiza la acción</param>
        /// <param name="e">Argumentos de la acción</param>
        void datagridRemisiones_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                DataGrid grid = sender as DataGrid;

                if (grid.SelectedItem != null)
                {
                    FACTR objSelected = grid.SelectedItem as FACTR;
                    Model.Entities.VEND vendedor = dashboardController.getVendedor(objSelected.CVE_VEND);
                    ClienteSae cliente = dashboardController.getCliente(objSelected.CVE_CLPV);

                    ucChildFormRemision.VMFacturaRemisionSae = new ViewModel.VMFacturaRemisionSae(objSelected, cliente, vendedor);
                    addChildToMainGrid(ucChildFormRemision);
                    this.IsModeForm = true;
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(String.Format("Error: {0}", ex), "Fenix", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }

        /// <summary>
        /// Cargar la devolucion seleccionada en el grid para visualizarla
        /// </summary>
        /// <param name="sender">Componente que realiza la acción</param>
        /// <param name="e">Argumentos de la acción</param>
        void datagridDevoluciones_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                DataGrid grid = sender as DataGrid;

                if (grid.SelectedItem != null)
                {
                    FACTD objSelected = grid.SelectedItem as FACTD;
                    Model.Entities.VEND vendedor = dashboardController.getVendedor(objSelected.CVE_VEND);
                    ClienteSae cliente = dashboardController.getCliente(objSelected.CVE_CLPV);

                    ucChildFormDevolucion.VMFacturaDevolucionSae = new ViewModel.VMFacturaDevolucionSae(objSelected, cliente, vendedor);
                    addChildToMainGrid(ucChildFormDevolucion);
                    this.IsModeForm = true;
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(String.Format("Error: {0}", ex), "Fenix", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }


        /// <summary>
        /// Cargar la cotizacion seleccionada en el grid para visualizarla
        /// </summary>
        /// <param name="sender">Componente que realiza la acción</param>
        /// <param name="e">Argumentos de la acción</param>
        void datagridCotizaciones_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {

            try
            {
                DataGrid grid = sender as DataGrid;

                if (grid.SelectedItem != null)
                {
                    FACTC objSelected = grid.SelectedItem as FACTC;
                    Model.Entities.VEND vendedor = dashboardController.getVendedor(objSelected.CVE_VEND);
                    ClienteSae cliente = dashboardController.getCliente(objSelected.CVE_CLPV);

                    ucChildFormCotizacion.VMCotizacionSae = new ViewModel.VMCotizacionSae(objSelected, cliente, vendedor);
                    addChildToMainGrid(ucChildFormCotizacion);
                    this.IsModeForm = true;
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(String.Format("Error: {0}", ex), "Fenix", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }

        /// <summary>
        /// Evitar que el ribbon se oculte cuando se usan los tab secundarios.
        /// </summary>
        /// <param name="sender">Componente que realiza la acción</param>
        /// <param name="e">Argumentos de la acción</param>
        private void RibbonContextualTabGroup_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Marking the click handled stops it from reaching the Ribbon, so the ribbon stays
            // expanded when a contextual tab group header is clicked.
            e.Handled = true;
        }

        /// <summary>
        /// Ejecuta el guardado del documento del tab seleccionado desde la tecla rapida.
        /// </summary>
        /// <param name="sender">Componente que realiza la acción</param>
        /// <param name="e">Argumentos de la acción</param>
        void CommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // INDEX_FACTURACION through INDEX_COTIZACION follow the order of the tabs in the XAML.
            // When no tab is selected (-1), nothing runs.
            if (Ribbon.SelectedIndex == INDEX_FACTURACION)
                guardarFactura_Click(sender, e);

            if (Ribbon.SelectedIndex == INDEX_REMISION)
                guardarRemision_Click(sender, e);

            if (Ribbon.SelectedIndex == INDEX_DEVOLUCION)
                guardarDevolucion_Click(sender, e);

            // Ctrl+S on the quotes tab only shows the "not available" message, because
            // guardarCotizacion_Click never saves.
            if (Ribbon.SelectedIndex == INDEX_COTIZACION)
                guardarCotizacion_Click(sender, e);

            return;
        }

        /// <summary>
        /// Agrega los usercontrols de facutras o remisiones
        /// dependiendo el tab seleccionado en el ribbon.
        /// </summary>
        /// <param name="ucChild">Objeto que representa un usercontrol</param>
        private void addChildToMainGrid(UserControl ucChild)
        {

            
            // Only one child is shown at a time: the grid is cleared first, so whatever list or
            // form was showing is removed before the new one is added. Passing null leaves the
            // area empty. The user controls are created once in the constructor and reused, so
            // their state survives being removed and added again.
            mainGrid.Children.Clear();

            if (ucChild != null)
            {
                mainGrid.Children.Add(ucChild);
            }

             
        }

        /// <summary>
        /// Propiedad para definir los modos de la aplicacion
        /// Lista
        /// Forma
        /// </summary>
        public bool IsModeForm
        {
            get { return this.isModeForm; }
            set { 
                // The setter only acts on a real change. IsFormEnabled and IsFormDisabled are
                // always set to opposite values, Visible when in form mode and Collapsed
                // otherwise, so bindings can show either the form or the list controls.
                if(value != this.isModeForm) {
                    this.isModeForm = value;
                    this.notify("IsModeForm");
                    this.IsFormEnabled = this.isModeForm?Visibility.Visible:Visibility.Collapsed;
                    this.IsFormDisabled = !this.isModeForm?Visibility.Visible:Visibility.Collapsed; 
                }
            }
        }

        public Visibility IsFormEnabled
        {
            get { return this.isFormEnabled; }
            set { 
                if(value != this.isFormEnabled)
                {
                    this.isFormEnabled = value;
                    this.notify("IsFormEnabled");
                }
            }
        }

        public Visibility IsFormDisabled
        {
            get { return this.isFormDisabled; }
            set
            {
                if (value != this.isFormDisabled)
                {
                    this.isFormDisabled = value;
                    this.notify("IsFormDisabled");
                }
            }
        }

        /// <summary>
        /// Events to notify that a property has changed
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Method to dispatch the change event
        /// </summary>
        /// <param name="propName">Name of the property that has changed</param>
        public void notify(string propName)
        {
            // The handler is read before being invoked, so with no subscribers nothing is raised.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }

    }
}
