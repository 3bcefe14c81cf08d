/*
 * Hosts two report views, a main multi-warehouse list and an EYC list, which share one controller,
 * and swaps them in mainGrid when the ribbon tab changes. Toolbar handlers work on one view or the
 * other: refresh, search, filter, export to xlsx behind a progress dialog, and hand the current
 * list to other module windows through AdaptersProductosToModulos. Filter state for each report is
 * kept in fields between openings of the filter dialog, so earlier choices come back. IsModeForm
 * drives two Visibility properties that raise PropertyChanged, and the window is its own
 * DataContext so bindings can follow them.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

#pragma warning disable 1591

namespace Sylania.Multialmacen {
    
    
    /// <summary>
    /// DashboardReporteMultialmacen
    /// </summary>
    public partial class DashboardReporteMultialmacen : System.Windows.Window, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Backing field for IsModeForm; change it through the property so the two Visibility
        /// values follow.
        /// </summary>
        private bool isModeForm;
        
        /// <summary>
        /// Created once in the constructor and reused on every tab switch, so its cache and applied
        /// filters survive switching tabs.
        /// </summary>
        private UCListaReporte ucChildReporte;

        private UCListaReporteEYC ucChildReporteEYC;
        
        /// <summary>
        /// Single instance from getInstance, also handed to both child views, which work from the
        /// same controller.
        /// </summary>
        private Controller.FaseII.ReporteMultialmacenController controller;

        /// <summary>
        /// Tree selection returned by the filter dialog for the main report, passed back in on the
        /// next opening; refresh sets it to null, while filtros is kept.
        /// </summary>
        private System.Collections.Generic.List<Model.Entities.RootItemSelectable> root;

        /// <summary>
        /// EYC counterpart of root, set by filtrarREYC_Click and cleared by refrescarREYC_Click.
        /// </summary>
        private System.Collections.Generic.List<Model.Entities.RootItemSelectable> rootEYC;

        private System.Collections.ObjectModel.ObservableCollection<Model.Entities.FiltroPropiedadValor> filtros;

        private System.Collections.ObjectModel.ObservableCollection<Model.Entities.FiltroPropiedadValor> filtrosEYC;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Ribbon tab positions compared with RibbonMultialmacen.SelectedIndex.
        /// </summary>
        private int INDEX_REPORTE_MULT = 0;

        private int INDEX_REPORTE_EYC = 1;

        /// <summary>
        /// Initial values match isModeForm being false: the disabled-state content shows and the
        /// form content is collapsed.
        /// </summary>
        private System.Windows.Visibility isFormDisabled = System.Windows.Visibility.Visible;

        private System.Windows.Visibility isFormEnabled = System.Windows.Visibility.Collapsed;


        /// <summary>
        /// DashboardReporteMultialmacen Constructor
        /// </summary>
        public DashboardReporteMultialmacen() {
            // Any exception is written to the console and not rethrown; if it occurs before the
            // Loaded subscription, the window opens without its Loaded handler.
            try
            {
                this.InitializeComponent();
                this.controller = Controller.FaseII.ReporteMultialmacenController.getInstance();
                this.ucChildReporte = new UCListaReporte(this.controller);
                this.ucChildReporteEYC = new UCListaReporteEYC(this.controller);
                // Subscribed only after both child views exist, since the handler places
                // ucChildReporte in the grid.
                this.Loaded += ReporteMultialmacenDashboard_Loaded;
            }
            catch (Exception exc)
            {
                System.Console.WriteLine("Error: " + exc);
            }
        }
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e) {
            base.OnClosing(e);
            // Focus returns to the owner only when neither the base class nor any Closing handler
            // cancelled the close.
            if (!e.Cancel && this.Owner != null) this.Owner.Focus();
        }
        private void ReporteMultialmacenDashboard_Loaded(object sender, RoutedEventArgs e) {
            // Setting the window itself as DataContext lets XAML bind to IsModeForm, IsFormEnabled
            // and IsFormDisabled.
            this.DataContext = this;
            this.RibbonMultialmacen.SelectionChanged += Ribbon_SelectionChanged;
            // No SelectionChanged fires for the initial tab, so the first view is placed by hand.
            addChildToMainGrid(ucChildReporte);
        }
        private void Ribbon_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int selectedIndex = this.RibbonMultialmacen.SelectedIndex;
            // Two separate checks: an index outside 0 and 1, such as -1, leaves the current view
            // in place.
            if (selectedIndex == INDEX_REPORTE_MULT)
            {
                addChildToMainGrid(ucChildReporte);
            }
            if (selectedIndex == INDEX_REPORTE_EYC)
            {
                addChildToMainGrid(ucChildReporteEYC);
            }
        }
        private void refrescar_Click(object sender, RoutedEventArgs e) {
            // Loading is set before refresh so the view shows it is busy, and root is cleared so
            // the next filter dialog starts without the old tree selection.
            ucChildReporte.Loading = true;
            this.root = null;
            ucChildReporte.refresh();
        }
        private void refrescarREYC_Click(object sender, RoutedEventArgs e)
        {
            ucChildReporteEYC.Loading = true;
            this.rootEYC = null;
            ucChildReporteEYC.refresh();
        }
        private void imprimirReporte_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.SaveFileDialog dialogSave = new System.Windows.Forms.SaveFileDialog();
            dialogSave.Filter = "Excel Worksheets 2007(*.xlsx)|*.xlsx";
            if(dialogSave.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                string path = dialogSave.FileName;
                // The export runs only when the view has cached rows; otherwise a warning appears
                // and no file is written.
                if (ucChildReporte.Cache.Count > 0)
                {
                    printByCodigoXls(path, ucChildReporte.Cache);
                }
                else
                {
                    MessageBox.Show("No existen datos para realizar esta acción.", "FENIX", MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
        }
        private void imprimirReporteEYC_Click(object sender, RoutedEventArgs e) {
            System.Windows.Forms.SaveFileDialog dialogSave = new System.Windows.Forms.SaveFileDialog();
            dialogSave.Filter = "Excel Worksheets 2007(*.xlsx)|*.xlsx";
            if (dialogSave.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                string path = dialogSave.FileName;
                // The null-conditional makes a null cache count as empty: null > 0 is false, so
                // the warning branch runs.
                if (ucChildReporteEYC.Cache?.Count > 0) {
                    printByCodigoXls(path, ucChildReporteEYC.Cache);
                }
                else {
                    MessageBox.Show("No existen datos para realizar esta acción.", "FENIX", MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
        }
        /// <summary>
        /// Writes the given rows to an xlsx at path through controller.buildXls, stamped with the
        /// current time. The build runs as the progress dialog's Action; the captured local result
        /// is written there and read by Callback to pick the success or error message.
        /// </summary>
        private void printByCodigoXls(string path, List<Model.Entities.RegistroReporteMultialmacen> registros) {
            Sylania.Zentedor.DialogProgress dialog = new Zentedor.DialogProgress();
            dialog.Owner = Window.GetWindow(this);
            bool result = false;
            dialog.Action = () =>
            {
                result = controller.buildXls(registros, System.DateTime.Now, path);
            };
            dialog.Callback = () =>
            {
                if (result) {
                    MessageBox.Show("Reporte guardado con éxito.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Information);
                }
                else {
                    MessageBox.Show("Error al generar reporte.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            };
            dialog.ShowDialog();
        }
        private void buscar_Click(object sender, RoutedEventArgs e) {
            // Search text comes from DialogBuscar opened with an empty initial string; only a true
            // result, not false or null, starts a search.
            Sylania.Catalogos.DialogBuscar dialog = new Sylania.Catalogos.DialogBuscar("");
            dialog.Owner = Window.GetWindow(this);
            bool? success = dialog.ShowDialog();
            if (success.HasValue && success.Value) {
                string busqueda = dialog.StringToSearch;
                ucChildReporte.search(busqueda);
            }
        }
        private void buscarREYC_Click(object sender, RoutedEventArgs e) {
            Sylania.Catalogos.DialogBuscar dialog = new Sylania.Catalogos.DialogBuscar("");
            dialog.Owner = Window.GetWindow(this);
            bool? success = dialog.ShowDialog();
            if (success.HasValue && success.Value) {
                string busqueda = dialog.StringToSearch;
                ucChildReporteEYC.search(busqueda);
            }
        }
        private void filtrar_Click(object sender, RoutedEventArgs e) {
            if (ucChildReporte.Cache?.Count > 0) {
                // The dialog gets the cached rows plus the last root and filtros, so it reopens
                // with the previous selection.
                Sylania.Filtros.DialogFilterMultialmacen dialog = new Sylania.Filtros.DialogFilterMultialmacen(ucChildReporte.Cache, root, filtros);
                dialog.Owner = Window.GetWindow(this);
                bool? success = dialog.ShowDialog();
                if (success.HasValue && success.Value) {
                    // The filter is applied first, then the dialog's Filtros and Root are stored
                    // for the next opening.
                    ucChildReporte.applyFilters(dialog.Filtro, dialog.Root, dialog.Filtros);
                    this.filtros = dialog.Filtros;
                    this.root = dialog.Root;
                }
            }
            else {
                MessageBox.Show("No existe productos.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }
        private void filtrarREYC_Click(object sender, RoutedEventArgs e) {
            if (ucChildReporteEYC.Cache?.Count > 0) {
                Sylania.Filtros.DialogFilterMultialmacen dialog = new Sylania.Filtros.DialogFilterMultialmacen(ucChildReporteEYC.Cache, rootEYC, filtrosEYC);
                dialog.Owner = Window.GetWindow(this);
                bool? success = dialog.ShowDialog();
                if (success.HasValue && success.Value) {
                    Model.Entities.FiltroInve fltr = dialog.Filtro;
                    this.rootEYC = dialog.Root;
                    // The EYC view's applyFilters takes only the filter and root; filtrosEYC is
                    // not updated here.
                    ucChildReporteEYC.applyFilters(fltr, rootEYC);
                }
            }
            else {
                MessageBox.Show("No existe productos.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }
        private void createBup_Click(object sender, RoutedEventArgs e) {
            try
            {
                // The preview dialog works from ListaActual, the rows currently shown; only the
                // rows it returns in RegistrosSeleccionados go on to the BUP window, together with
                // the branch number.
                Multialmacen.DialogPreviewBup dialog = new Multialmacen.DialogPreviewBup(ucChildReporte.ListaActual);
                dialog.Owner = Window.GetWindow(this);
                bool? success = dialog.ShowDialog();
                if (success.HasValue && success.Value)
                {
                    Sylania.Bup.DashboardBUP dsh = new Sylania.Bup.DashboardBUP();
                    AdaptersProductosToModulos adapterTo = new AdaptersProductosToModulos();
                    dsh.Owner = Window.GetWindow(this);
                    dsh.ProductosDefault = adapterTo.createProducts_BUP(dialog.RegistrosSeleccionados, getNumeroSucursal());
                    // Set before ShowDialog so the BUP window opens in its save-form mode with the
                    // preloaded products.
                    dsh.OpenAsFormSave = true;
                    dsh.ShowDialog();
                }
            }
            catch (Exception exc) {
                System.Console.WriteLine("Error: " + exc);
            }
        }
        private void createPreOrden_Click(object sender, RoutedEventArgs e) {
            try
            {
                Sylania.PreOrdenCompra.NavigationHost dsh = new Sylania.PreOrdenCompra.NavigationHost();
                AdaptersProductosToModulos adapter = new AdaptersProductosToModulos();
                dsh.Owner = Window.GetWindow(this);
                // The pre-order wizard gets the converted current rows, the warehouse number from
                // the controller, and the unconverted list in ListaInicialMultialmacen.
                dsh.Asistente.PreOrden.RegistrosSeleccionados = adapter.createProducts_PreOrdenCompra(ucChildReporte.ListaActual);
                dsh.Asistente.PreOrden.NumeroAlmacen = getNumeroAlmacen();
                dsh.Asistente.ListaInicialMultialmacen = ucChildReporte.ListaActual;
                dsh.ShowDialog();
            }
            catch (Exception exc) {
                // This handler shows its exception in a message box, while the other module
                // launchers only write to the console.
                MessageBox.Show("Error: " + exc, "Fenix", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }
        private void createCambioPrecio_Click(object sender, RoutedEventArgs e) {
            try
            {
                Sylania.CambioPrecio.CambioPrecio dsh = new Sylania.CambioPrecio.CambioPrecio();
                AdaptersProductosToModulos adapter = new AdaptersProductosToModulos();
                dsh.Owner = Window.GetWindow(this);
                dsh.ProductosDefault = adapter.createProducts_CambiosPrecio(ucChildReporte.ListaActual);
                dsh.ShowDialog();
            }
            catch (Exception exc) {
                System.Console.WriteLine("Error: " + exc);
            }
        }
        private void createInventarioRotativo_Click(object sender, RoutedEventArgs e) {
            try
            {
                Sylania.InventarioRotativo.DashboardInventarioRotativo dsh = new Sylania.InventarioRotativo.DashboardInventarioRotativo();
                AdaptersProductosToModulos adapter = new AdaptersProductosToModulos();
                List<Model.Entities.InventarioRotativo> productosDefault = adapter.createProducts_InventarioRotativo(ucChildReporte.ListaActual);
                dsh.ProductosDefault = productosDefault;
                dsh.Owner = Window.GetWindow(this);
                dsh.ShowDialog();
            }
            catch (Exception exc) {
                System.Console.WriteLine("Error: " + exc);
            }
        }
        private void showHistorial_Click(object sender, RoutedEventArgs e) {
            Multialmacen.DialogFiltrosFavoritos dialog = new Multialmacen.DialogFiltrosFavoritos();
            dialog.Owner = Window.GetWindow(this);
            bool? success = dialog.ShowDialog();
            if (success.HasValue && success.Value) {
                // A stored favorite filter is applied to the main view; its returned root replaces
                // the stored one only when not null, and filtros is left unchanged.
                List<Model.Entities.RootItemSelectable> root = ucChildReporte.applyFilters(dialog.FiltroSeleccionado);
                if (root != null) {
                    this.root = root;
                }
            }
        }
        /// <summary>
        /// Branch number from the shared controller, used when building BUP products.
        /// </summary>
        private string getNumeroSucursal()
        {
            string response = controller.getNumeroSucursal();
            return response;
        }
        private int getNumeroAlmacen() {
            int response = controller.getNumeroAlmacen();
            return response;
        }
        private void addChildToMainGrid(UserControl ucChild) {
            // Clearing first means only one view is ever in the grid, and a view is not added a
            // second time while it is still a child.
            this.mainGrid.Children.Clear();
            // A null argument just leaves the grid empty.
            if (ucChild != null) {
                this.mainGrid.Children.Add(ucChild);
            }
        }
        public bool IsModeForm {
            get
            {
                return this.isModeForm;
            }
            set
            {
                // Same-value assignments do nothing, so no redundant notifications. Example:
                // setting true gives IsFormEnabled Visible and IsFormDisabled Collapsed, each
                // raising its own PropertyChanged through its setter.
                if (value != this.isModeForm)
                {
                    this.isModeForm = value;
                    notify("IsModeForm");
                    this.IsFormEnabled = (this.IsModeForm) ? Visibility.Visible : Visibility.Collapsed;
                    this.IsFormDisabled = (!this.IsModeForm) ? Visibility.Visible : Visibility.Collapsed;
                }
            }
        }
        public Visibility IsFormEnabled {
            get {
                return this.isFormEnabled;
            }
            set {
                // Notifies only on a real change.
                if (value != this.isFormEnabled) {
                    this.isFormEnabled = value;
                    notify("IsFormEnabled");
                }
            }
        }
        public Visibility IsFormDisabled
        {
            get
            {
                return this.isFormDisabled;
            }
            set
            {
                if (value != this.isFormDisabled)
                {
                    this.isFormDisabled = value;
                    notify("IsFormDisabled");
                }
            }
        }
        public void notify(string propName) {
            // With no subscribers the event is null and the call does nothing.
            if (this.PropertyChanged != null) {
                this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propName));
            }
        }
    }
}

#pragma warning restore 1591
