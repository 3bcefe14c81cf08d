/*
 * Hosts the purchasing dashboard: a ribbon window that shows, one at a time, the list or the edit
 * form for purchases, purchase orders and purchase returns inside mainGrid. All six child controls
 * are built once in the constructor and swapped in and out by addChildToMainGrid, so each keeps
 * its state between tab changes. Ribbon tab changes, double-clicks on a list row and the ribbon
 * buttons decide which child is shown. They also set IsModeForm, whose setter updates the two
 * Visibility properties bound to show either the form groups or the list groups. OpenAsFormOrden
 * must be set before the window loads, because the Loaded handler and the tab-change handler both
 * read it.
 */
using Controller;
using Sylania.Catalogos;
using Sylania.ViewModel;
using Model;
using Model.Entities;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Microsoft.Win32;
using Controller.FaseII;

namespace Sylania.CatalogoCompras
{
    /// <summary>
    /// Lógica de interacción para DashboardCompras.xaml
    /// </summary>
    public partial class DashboardCompras : Window, INotifyPropertyChanged
    {

        #region Internal Properties
     
        /// <summary>
        /// Backing field for IsModeForm; false means a list is showing, true means a form is
        /// showing. It starts false, which matches the initial values of the two Visibility fields.
        /// </summary>
        private bool isModeForm;
        /// <summary>
        /// List controls are created once and reused, so returning to a list does not rebuild it.
        /// </summary>
        private UCListaCompras ucChildCompras;
        private UCListaOrdenes ucChildOrdenes;
        private UCListaDevoluciones ucChildDevoluciones;

        #endregion

        #region External Properties

        /// <summary>
        /// Form controls are public so their view models can be set from outside before the window
        /// is shown, for example when the window opens straight into an order form.
        /// </summary>
        public UCFormOrdenCompra UCChildFormOrden { get; set; }
        public UCFormCompra UCChildFormCompras { get; set; }
        public UCFormDevoluciones UCChildFormDevoluciones { get; set; }
        /// <summary>
        /// When true, the window opens on the order tab showing the order form instead of the order
        /// list. Read in the Loaded handler and on every tab change.
        /// </summary>
        public bool OpenAsFormOrden { get; set; }

        #endregion

        #region Controllers

        /// <summary>
        /// Every controller comes from getInstance, and the same instance goes to both the list and
        /// the form of each document type.
        /// </summary>
        private DashboardComprasController dashboardController;
        private OrdenComprasController ordenesController;
        private ComprasController comprasController;
        private ComprasDevolucionesController devolucionesController; 

        #endregion
               
        // Creating the command and binding it to the 
        // key gesture.
        public static RoutedCommand MyCommand = new RoutedCommand();
        public DashboardCompras()
        {
            // InitializeComponent must run first, because RibbonCompras, which is subscribed to
            // below, is only created by it.
            InitializeComponent();

            //controllers init
            comprasController = ComprasController.getInstance();
            // The order form is built with false as its second argument; what that flag means is
            // decided inside UCFormOrdenCompra.
            ordenesController = OrdenComprasController.getInstance();
            devolucionesController = ComprasDevolucionesController.getInstance();
            dashboardController = DashboardComprasController.getInstance();
            
            //Instancio los controles para ahorrar tiempo de carga de cada uno de ellos
            ucChildCompras = new UCListaCompras(comprasController);
            ucChildOrdenes = new UCListaOrdenes(ordenesController);
            ucChildDevoluciones = new UCListaDevoluciones(devolucionesController);

            UCChildFormCompras = new UCFormCompra(comprasController);            
            UCChildFormDevoluciones = new UCFormDevoluciones(devolucionesController);
            UCChildFormOrden = new UCFormOrdenCompra(ordenesController, false);
                                   
            
            // The ribbon handler is attached here, before Loaded sets SelectedIndex, so that first
            // selection already places a child in mainGrid.
            this.Loaded += DashboardCatalogos_Loaded;
            RibbonCompras.SelectionChanged += Ribbon_SelectionChanged;

        }

        /// <summary>
        /// Runs once the window's visual tree exists. It sets bindings and row handlers, picks the
        /// starting tab, and asks for configuration when paths are missing.
        /// </summary>
        void DashboardCatalogos_Loaded(object sender, RoutedEventArgs e)
        {
            // The window is its own binding source, so XAML bindings to IsModeForm, IsFormEnabled
            // and IsFormDisabled resolve against these properties.
            this.DataContext = this;

            //Eventos del DataGrid de cada ventana [Lista de documentos]
            
            ucChildCompras.datagridCompras.MouseDoubleClick += datagridCompras_MouseDoubleClick;
            // The inner data grids are reached through each list control, so a double-click on a
            // row opens that row's document in the matching form.
            ucChildDevoluciones.datagridDevoluciones.MouseDoubleClick += datagridDevoluciones_MouseDoubleClick;
            ucChildOrdenes.datagridOrdenes.MouseDoubleClick += datagridOrdenes_MouseDoubleClick;

            
            // Choosing the tab here lets Ribbon_SelectionChanged place the right child in
            // mainGrid. For example, with OpenAsFormOrden true the index becomes 1 and the order
            // form is shown.
            RibbonCompras.SelectedIndex = OpenAsFormOrden ? INDEX_ORDEN : INDEX_COMPRA;
            // Set again after the tab change so form mode matches OpenAsFormOrden whether or not
            // the selection event fired.
            this.IsModeForm = OpenAsFormOrden;

            //Key Gestures 
            MyCommand.InputGestures.Add(
                new KeyGesture(System.Windows.Input.Key.S, ModifierKeys.Control));                

            // When the module's paths are not configured, the configuration dialog opens modally,
            // owned by this window, before the user can work.
            if (SettingsModuloCompra.IsEmptyPaths())
            {
                DialogConfigPath dialog = new DialogConfigPath();
                dialog.Owner = this;
                dialog.ShowDialog();
                return;
            }        
        }

        #region Ribbon events

        /// <summary>
        /// Shows the purchase form with its view model cleared, so it holds no previously opened
        /// document, and switches the ribbon to the form groups.
        /// </summary>
        private void nuevaCompra_Click(object sender, RoutedEventArgs e)
        {
            UCChildFormCompras.VMCompraSae = null;
            this.addChildToMainGrid(UCChildFormCompras);
            this.IsModeForm = true;
        }

        private void nuevaOrden_Click(object sender, RoutedEventArgs e)
        {
            UCChildFormOrden.VMOrdenCompraSae = null;
            this.addChildToMainGrid(UCChildFormOrden);
            this.IsModeForm = true;
        }

        private void nuevaDevolucion_Click(object sender, RoutedEventArgs e)
        {
            UCChildFormDevoluciones.VMDevolucionSae = null;
            this.addChildToMainGrid(UCChildFormDevoluciones);
            this.IsModeForm = true;
        }

        /// <summary>
        /// Going back to a list turns off form mode and sets the list's Loading flag before the
        /// list is put back into mainGrid.
        /// </summary>
        private void regresarCompra_Click(object sender, RoutedEventArgs e)
        {
            this.IsModeForm = false;
            this.ucChildCompras.Loading = true;
            this.addChildToMainGrid(ucChildCompras);                        
        }

        private void regresarDevolucion_Click(object sender, RoutedEventArgs e)
        {
            this.IsModeForm = false;
            this.ucChildDevoluciones.Loading = true;
            this.addChildToMainGrid(ucChildDevoluciones);
        }

        private void regresarOrden_Click(object sender, RoutedEventArgs e)
        {
            this.IsModeForm = false;
            this.ucChildOrdenes.Loading = true;
            this.addChildToMainGrid(ucChildOrdenes);
        }

        /// <summary>
        /// Saves the purchase in the form. Empty lines are checked first so that message takes
        /// priority over the general validity message. A successful Save clears the view model and
        /// resets the form for a new document. A failed Save leaves the form as it was.
        /// </summary>
        private void guardarCompra_Click(object sender, RoutedEventArgs e)
        {

            // The check reads the line list through the form's current view model, so a view model
            // must already be set on the form.
            if (UCChildFormCompras.VMCompraSae.CompraSae.Partidas.Count == 0)
            {
                MessageBox.Show("Seleccione un producto para realizar esta acción.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            if (UCChildFormCompras.VMCompraSae.IsValidForSave())
            {
                bool result = UCChildFormCompras.Save();
                if (result)
                {
                    UCChildFormCompras.VMCompraSae = null;                    
                    UCChildFormCompras.Reset();
                }
            }
            else
            {
                MessageBox.Show("Seleccione un proveedor e ingrese las cantidades validas.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

        }

        /// <summary>
        /// Same flow as the purchase save. On success it also clears PartidasOrdenDefault, so lines
        /// used to prefill the order are not carried into the next one.
        /// </summary>
        private void guardarOrden_Click(object sender, RoutedEventArgs e)
        {
            if (UCChildFormOrden.VMOrdenCompraSae.OrdenSae.Partidas.Count == 0)
            {
                MessageBox.Show("Seleccione un producto para realizar esta acción.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            if (UCChildFormOrden.VMOrdenCompraSae.IsValidForSave())
            {
                bool result = UCChildFormOrden.Save();
                if (result)
                {
                    UCChildFormOrden.VMOrdenCompraSae = null;
                    UCChildFormOrden.PartidasOrdenDefault = null;
                    UCChildFormOrden.Reset();
                }
            }
            else
            {
                MessageBox.Show("Seleccione un proveedor e ingrese las cantidades validas.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
        }

        /// <summary>
        /// Same flow as the purchase save, applied to the return form and its view model.
        /// </summary>
        private void guardarDevolucion_Click(object sender, RoutedEventArgs e)
        {

            if (UCChildFormDevoluciones.VMDevolucionSae.DevolucionSae.Partidas.Count == 0)
            {
                MessageBox.Show("Seleccione un producto para realizar esta acción.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Warning);
                return; 
            }
            if (UCChildFormDevoluciones.VMDevolucionSae.IsValidForSave())
            {
                bool result = UCChildFormDevoluciones.Save();
                if (result)
                {
                    UCChildFormDevoluciones.VMDevolucionSae = null;                        
                    UCChildFormDevoluciones.Reset();
                }
            }
            else
            {
                MessageBox.Show("Seleccione un proveedor e ingrese las cantidades validas.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Warning);
                return; 
            }
            
        }

        /// <summary>
        /// Keeps mainGrid in step with the selected tab. Each of the three indexes picks its list;
        /// only the order tab may show the form instead. An index outside 0 to 2 leaves mainGrid
        /// unchanged.
        /// </summary>
        void Ribbon_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int selected = RibbonCompras.SelectedIndex;
            // A tab shows its list, so the form-only groups hide; only the order form opened as
            // such keeps them.
            this.IsModeForm = OpenAsFormOrden && selected == INDEX_ORDEN;
            if (selected == INDEX_COMPRA)
            {
                this.addChildToMainGrid(ucChildCompras);
            }
            if (selected == INDEX_ORDEN)
            {

                // Keeps the order form in place on the order tab when the window was opened as an
                // order form, instead of replacing it with the list.
                if (OpenAsFormOrden)
                    this.addChildToMainGrid(UCChildFormOrden);
                else
                    this.addChildToMainGrid(ucChildOrdenes);
            }
            if (selected == INDEX_DEVOLUCION)
            {
                this.addChildToMainGrid(ucChildDevoluciones);
            }
        }

        /// <summary>
        /// Asks for a document key and passes it to the purchase list's search. The search runs
        /// only when the dialog closed with true; Cancel (false) or no result (null) does nothing.
        /// </summary>
        private void buscarCompra_Click(object sender, RoutedEventArgs e)
        {
            DialogBuscar dialog = new DialogBuscar("Clave Documento:");
            dialog.Owner = Window.GetWindow(this);
            bool? resultDialog = dialog.ShowDialog();
            bool resultOk = true;

            if (resultDialog == resultOk && resultDialog.HasValue)
            {
                string strToSearch = dialog.StringToSearch;
                this.ucChildCompras.search(strToSearch);
            }
        }

        /// <summary>
        /// Same search flow as for purchases, aimed at the order list.
        /// </summary>
        private void buscarOrden_Click(object sender, RoutedEventArgs e)
        {
            DialogBuscar dialog = new DialogBuscar("Clave Documento:");
            dialog.Owner = Window.GetWindow(this);
            bool? resultDialog = dialog.ShowDialog();
            bool resultOk = true;

            if (resultDialog == resultOk && resultDialog.HasValue)
            {
                string strToSearch = dialog.StringToSearch;
                this.ucChildOrdenes.search(strToSearch);
            }
        }

        /// <summary>
        /// Same search flow as for purchases, aimed at the return list.
        /// </summary>
        private void buscarDevolucion_Click(object sender, RoutedEventArgs e)
        {
            DialogBuscar dialog = new DialogBuscar("Clave Documento:");
            dialog.Owner = Window.GetWindow(this);
            bool? resultDialog = dialog.ShowDialog();
            bool resultOk = true;

            if (resultDialog == resultOk && resultDialog.HasValue)
            {
                string strToSearch = dialog.StringToSearch;
                this.ucChildDevoluciones.search(strToSearch);
            }
        }

        /// <summary>
        /// Each refresh button reloads only the list of its own document type; the other lists keep
        /// their current contents.
        /// </summary>
        private void refrescarCompras_Click(object sender, RoutedEventArgs e)
        {
            this.ucChildCompras.refreshDataGrid();
        }

        private void refrescarOrdenes_Click(object sender, RoutedEventArgs e)
        {
            this.ucChildOrdenes.refreshDataGrid();
        }

        private void refrescarDevoluciones_Click(object sender, RoutedEventArgs e)
        {
            this.ucChildDevoluciones.refreshDataGrid();
        }

        /// <summary>
        /// Reprinting is handed to the form control, which works from whatever document its view
        /// model currently holds.
        /// </summary>
        private void imprimirCompra_Click(object sender, RoutedEventArgs e)
        {
            UCChildFormCompras.reimprimir();
        }

        private void imprimirOrden_Click(object sender, RoutedEventArgs e)
        {
            UCChildFormOrden.reimprimir();
        }

        private void imprimirDevolucion_Click(object sender, RoutedEventArgs e)
        {
            UCChildFormDevoluciones.reimprimir();
        }

        /// <summary>
        /// Cancelling is allowed only for a return opened from the list, where IsModeUpdate is
        /// true. It then needs a valid password and a Yes confirmation that names the folio. Both
        /// success and failure are reported to the user.
        /// </summary>
        private void cancelarDevolucion_Click(object sender, RoutedEventArgs e)
        {

            // A new, unsaved return reaches the else branch and is told the option is unavailable.
            if (UCChildFormDevoluciones.VMDevolucionSae.IsModeUpdate)
            {
                if (this.isValidPassword())
                {
                    string folioDev = UCChildFormDevoluciones.VMDevolucionSae.DevolucionSae.FolioDevolucion;
                    MessageBoxResult showConfirm = MessageBox
                        .Show(string.Format("¿Seguro que desea cancelar el documento [{0}]?", folioDev), "Fenix", MessageBoxButton.YesNo, MessageBoxImage.Exclamation);
                    
                    if (showConfirm == MessageBoxResult.Yes)
                    {
                        bool isCanceled = UCChildFormDevoluciones.Cancel();
                        if (isCanceled)
                        {
                            MessageBox.Show("La devolución de compra ha sido cancelada con éxito.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Information);
                            return;
                        }
                        else
                        {
                            MessageBox.Show("Error al cancelar la devolución de compra.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Warning);
                            return;
                        }
                    }
                }
            }
            else
            {
                MessageBox.Show("Opcion no disponible", "Fenix", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            } 
        }

        /// <summary>
        /// Same gate as for returns: update mode, password, then confirmation. Only success shows a
        /// message here; a failed Cancel returns silently.
        /// </summary>
        private void cancelarOrden_Click(object sender, RoutedEventArgs e)
        {
            if (UCChildFormOrden.VMOrdenCompraSae.IsModeUpdate)
            {
                if (this.isValidPassword())
                {
                    string folio = UCChildFormOrden.VMOrdenCompraSae.OrdenSae.Folio;
                    MessageBoxResult showConfirm;
                    showConfirm = MessageBox.Show(string.Format("¿Seguro que desea cancelar el documento [{0}]?", folio), "Fenix", MessageBoxButton.YesNo, MessageBoxImage.Exclamation);
                    if (showConfirm == MessageBoxResult.Yes)
                    {
                        bool isCanceled = UCChildFormOrden.Cancel();
                        if (isCanceled)
                        {
                            MessageBox.Show("La orden de compra ha sido cancelada con éxito.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Information);
                            return;
                        }                        
                    }
                }
            }
            else
            {
                MessageBox.Show("Opcion no disponible", "Fenix", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }          

        }

        /// <summary>
        /// Same flow as cancelling an order, applied to the purchase form. A failed Cancel shows no
        /// message.
        /// </summary>
        private void cancelarCompra_Click(object sender, RoutedEventArgs e)
        {

            if (UCChildFormCompras.VMCompraSae.IsModeUpdate)
            {
                if (this.isValidPassword())
                {
                    string folio = UCChildFormCompras.VMCompraSae.CompraSae.Folio;
                    MessageBoxResult showConfirm;
                    showConfirm = MessageBox.Show(string.Format("¿Seguro que desea cancelar el documento [{0}]?", folio), "Fenix", MessageBoxButton.YesNo, MessageBoxImage.Exclamation);
                    if (showConfirm == MessageBoxResult.Yes)
                    {
                        bool isCanceled = UCChildFormCompras.Cancel();
                        if (isCanceled)
                        {
                            MessageBox.Show("La compra ha sido cancelada con éxito.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Information);
                            return;
                        }                        
                    }
                }
            }
            else
            {
                MessageBox.Show("Opcion no disponible", "Fenix", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            
        }

        /// <summary>
        /// Shows the cancellation password dialog modally and returns true only when it closed with
        /// a true result. A false result or a null result both count as a failed password.
        /// </summary>
        private bool isValidPassword()
        {
            DialogPasswordCancelacion dialog = new DialogPasswordCancelacion();
            dialog.Owner = Window.GetWindow(this);
            bool? showDialog = dialog.ShowDialog();

            if (!showDialog.HasValue)
                return false;

            return showDialog.Value;
        }
        
        #endregion

        #region Events
      
        // event data grid de documentos
        void datagridDevoluciones_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // The sender is the grid whose handler was attached in the Loaded handler, so the
                // cast matches; a double-click with no selected row does nothing.
                DataGrid dataGridDev = sender as DataGrid;
                if (dataGridDev.SelectedItem != null)
                {                  
                    COMPD devolucionSae = dataGridDev.SelectedItem as COMPD;
                    // The supplier is looked up by the row's CVE_CLPV key, and the view model is
                    // built from the row together with that supplier.
                    Model.Entities.Proveedor proveedor = dashboardController.getProveedor(devolucionSae.CVE_CLPV);
                    
                    UCChildFormDevoluciones.VMDevolucionSae = new VMCompraDevolucionSae(devolucionSae, proveedor); 
                    this.addChildToMainGrid(UCChildFormDevoluciones);
                    this.IsModeForm = true;
                    return;
                }
            }
            catch (Exception ex)
            {
                // Any failure while loading the row or the supplier is shown with the full
                // exception text, and the current view stays as it was.
                MessageBox.Show(string.Format("Error: {0}", ex), "Fenix", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
        }
        void datagridOrdenes_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try { 
            DataGrid dataGridOrdenes = sender as DataGrid;
            if (dataGridOrdenes.SelectedItem != null)
            {                 
                // Same flow as for returns: the selected order row and its supplier become a new
                // order view model, and the order form replaces the list.
                COMPO ordenCompraSae = dataGridOrdenes.SelectedItem as COMPO;
                Model.Entities.Proveedor proveedor = dashboardController.getProveedor(ordenCompraSae.CVE_CLPV);

                    UCChildFormOrden.VMOrdenCompraSae = new VMOrdenCompraSae(ordenCompraSae, proveedor);
                    this.addChildToMainGrid(UCChildFormOrden);
                    this.IsModeForm = true;
                    return;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Error: {0}", ex), "Fenix", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;

            }            
        }
      
        void datagridCompras_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                DataGrid dataGridCompras = sender as DataGrid;
                if (dataGridCompras.SelectedItem != null)
                {                 
                    // Same flow for purchases: the header row and its supplier feed a new
                    // VMCompraSae before the purchase form is shown in form mode.
                    COMPC cabeceraSae = dataGridCompras.SelectedItem as COMPC;
                    Model.Entities.Proveedor proveedor = dashboardController.getProveedor(cabeceraSae.CVE_CLPV);
                                    
                    UCChildFormCompras.VMCompraSae = new VMCompraSae(cabeceraSae, proveedor);
                    this.addChildToMainGrid(UCChildFormCompras);
                    this.IsModeForm = true;
                    return;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Error: {0}", ex), "Fenix", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
        }
     
        /// <summary>
        /// Opens the path configuration dialog modally on demand, the same dialog the Loaded
        /// handler shows when paths are empty.
        /// </summary>
        private void openConfig_Click(object sender, RoutedEventArgs e)
        {
            DialogConfigPath dialog = new DialogConfigPath();
            Window window = Window.GetWindow(this);

            dialog.Owner = this;
            dialog.ShowDialog();
        }

        /// <summary>
        /// In form mode, Ctrl+S saves whichever document type matches the selected tab, using the same checks as
        /// the Guardar buttons; any other index does nothing.
        /// </summary>
        private void CommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The save handlers receive this sender and these arguments unchanged; they do not
            // read either one.
            if (!IsModeForm) return;
            if (RibbonCompras.SelectedIndex == INDEX_COMPRA)
                this.guardarCompra_Click(sender, e);

            if (RibbonCompras.SelectedIndex == INDEX_ORDEN)
                this.guardarOrden_Click(sender, e);

            if (RibbonCompras.SelectedIndex == INDEX_DEVOLUCION)
                this.guardarDevolucion_Click(sender, e);
        
        }

        /// <summary>
        /// Marking the preview mouse-up as handled stops the click on the contextual tab group from
        /// reaching the handlers that would normally process it.
        /// </summary>
        private void RibbonContextualTabGroup_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }
        #endregion

        #region Methods
      
        /// <summary>
        /// mainGrid holds at most one child at a time. Clearing it first detaches the previous
        /// control, which allows a reused control to be added again; a null argument leaves the
        /// grid empty.
        /// </summary>
        private void addChildToMainGrid(UserControl ucChild)
        {
            this.mainGrid.Children.Clear();
            if (ucChild != null)
                this.mainGrid.Children.Add(ucChild);            
        }


        #endregion

        #region BindProperties

        /// <summary>
        /// Form mode drives two opposite Visibility values. For example, setting true gives
        /// IsFormEnabled Visible and IsFormDisabled Collapsed. Setting the current value again
        /// raises no notifications.
        /// </summary>
        public bool IsModeForm
        {
            get
            {
                return isModeForm;
            }

            set
            {
                if (value != isModeForm)
                {
                    isModeForm = value;
                    this.notify("IsModeForm");
                    this.IsFormEnabled = this.IsModeForm ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                    this.IsFormDisabled = !this.IsModeForm ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// These defaults match isModeForm being false at start: the list groups are visible and
        /// the form groups are collapsed.
        /// </summary>
        private Visibility isFormDisabled = System.Windows.Visibility.Visible;
        private Visibility isFormEnabled = System.Windows.Visibility.Collapsed;

        /// <summary>
        /// Bound visibility for the ribbon groups that apply only while a form is shown; it changes
        /// only through the IsModeForm setter.
        /// </summary>
        public Visibility IsFormEnabled
        {
            get
            {
                return isFormEnabled;
            }
            set
            {
                if (value != isFormEnabled)
                {
                    isFormEnabled = value;
                    this.notify("IsFormEnabled");
                }
            }
        }

        /// <summary>
        /// Bound visibility for the list-only groups, always the opposite of IsFormEnabled once
        /// IsModeForm has been set.
        /// </summary>
        public Visibility IsFormDisabled
        {
            get
            {
                return isFormDisabled;
            }
            set
            {
                if (value != isFormDisabled)
                {
                    isFormDisabled = value;
                    this.notify("IsFormDisabled");
                }
            }
        }

        /// <summary>
        /// These must stay in the same order as the ribbon tabs.
        /// </summary>
        private int INDEX_COMPRA = 0, INDEX_ORDEN = 1, INDEX_DEVOLUCION = 2;

        #endregion

        #region Property Changed

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged for the named property when a binding is subscribed. The window
        /// is its own DataContext, so its bindings listen here.
        /// </summary>
        public void notify(string propName)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propName));
        }

        #endregion





    }
}
