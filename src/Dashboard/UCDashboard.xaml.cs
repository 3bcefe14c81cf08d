using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

using Sylania.CatalogoCompras;
using Sylania.CatalogoFacturacion;
using Sylania.Traspasos;
using Sylania.Configuracion;
using Sylania.Bup;
using Sylania.Catalogos;
using Sylania.Facturacion;
using Sylania.Historial;
using Sylania.Linea;
using Sylania.Porys;
using Sylania.Zentedor;
using Sylania.Replica;
using Sylania.Multialmacen;
using Sylania.ViewModel;

namespace Sylania.Dashboard
{
    /// <summary>
    /// Interaction logic for UCDashboard.xaml
    /// </summary>
    public partial class UCDashboard : UserControl
    {
        /// <summary>
        ///  True si se inició session.
        /// </summary>
        private bool? isLogin = null;
        
        /// <summary>
        /// Constructor de la clase.
        /// </summary>
        public UCDashboard()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Muestra el control de login.
        /// </summary>
        void showLogin()
        {
            // A new Login window is created on every call and shown modally over the window
            // hosting this control. It blocks until the dialog closes.
            Login.Login login = new Login.Login();
            login.Owner = Window.GetWindow(this);
            bool? result = login.ShowDialog();
            // Only an explicit DialogResult of true marks the session as started. Closing the
            // dialog or a false result leaves IsLogin unchanged, so nothing is reopened.
            if (result.HasValue && result.Value)
                IsLogin = true;
        }

        void launchDaemonToaster() 
        {
 	        // uiScheduler is captured but never passed to StartNew, so the loop body runs on a
 	        // thread-pool thread. UI work inside it has to go through Dispatcher.Invoke.
 	        TaskScheduler uiScheduler = TaskScheduler.FromCurrentSynchronizationContext();
            // The returned task is held in a local and never observed. Any fault that escapes the
            // loop is not reported anywhere.
            Task t = Task.Factory.StartNew(() =>
                {
                    // The loop exits only when a check finds the control hidden. IsVisible belongs
                    // to the UI thread, so it is read through the Dispatcher.
                    while (this.Dispatcher.Invoke(() => this.IsVisible))
                    {
                        try
                        {                            
                            // Invoke blocks the worker until the toast check finishes on the UI
                            // thread. A Toaster window must be created there, because WPF windows
                            // belong to the thread that builds them.
                            this.Dispatcher.Invoke(new Action(
                                () =>
                                {
                                    // A new Toaster is built on every pass, whether or not it is
                                    // shown. Only ExistenNotificaciones decides whether it
                                    // appears.
                                    Toaster toast = new Toaster("Notificaciones!", "Usted tiene nuevos traspaso.");
                                    if (toast.ExistenNotificaciones())
                                    {
                                        toast.Topmost = true;
                                        toast.Show();
                                    }                                    
                                }
                             ));

                            // The sleep sits inside the try after the Invoke, so a pass that
                            // throws skips it. The loop then retries at once instead of waiting
                            // seven minutes.
                            System.Threading.Thread.Sleep(TimeSpan.FromMinutes(7));
                        }
                        catch (Exception ex) { Console.WriteLine("Error: " + ex); }
                    }
                });
        }
        /// <summary>
        /// Abre el control del historial de alta producto.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAltaProducto_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                // The pattern repeats in each guarded handler: with no session, the click only
                // prompts for a login. The user has to click again after signing in to open the
                // window.
                if (IsLogin)
                {
                    HistorialAltaProducto historial = new Sylania.Historial.HistorialAltaProducto();
                    show(historial);
                }
                else
                {
                    showLogin();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Ex: {0}", ex), "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Abre el control del historial de cambio de precio.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCambioPrecio_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                if (IsLogin)
                {
                    HistorialCambioPrecio historial = new Sylania.Historial.HistorialCambioPrecio();
                    show(historial);
                }
                else
                {
                    showLogin();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Ex: {0}", ex), "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
       /// <summary>
        /// Abre el control del historial de orden de compra.
       /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOrdenCompra_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                if (IsLogin)
                {
                    Sylania.Historial.HistorialOrdenCompra historial = new Sylania.Historial.HistorialOrdenCompra();
                    show(historial);
                }
                else
                {
                    showLogin();
                }
               
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Ex: {0}", ex), "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
       
      
        /// <summary>
        /// Abre el control de la contabilidad.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnContabilidad_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try {
                if (IsLogin)
                {
                    // This window is shown modally with a ToolWindow style and no taskbar entry.
                    // It blocks the dashboard until it closes, unlike the modeless windows opened
                    // through show.
                    HostPorys porys = new HostPorys();
                    
                    porys.Owner = Window.GetWindow(this);
                    porys.ShowInTaskbar = false; 
                    porys.WindowStyle = WindowStyle.ToolWindow;
                    porys.WindowState = System.Windows.WindowState.Maximized;
                    porys.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
                    // Width and Height are set to the primary screen size. They take effect only
                    // if the window leaves the Maximized state, since a maximized window ignores
                    // them.
                    porys.Width = SystemParameters.PrimaryScreenWidth;
                    porys.Height = SystemParameters.PrimaryScreenHeight;                    
                    porys.ShowDialog();
                }
                else
                {
                    showLogin();
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Ex: {0}", ex), "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        
        /// <summary>
        /// Abre el control de configuraciones.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnConfiguracion_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try {
                // Configuration opens without checking IsLogin, so it is reachable before any
                // session exists.
                Configuracion.Configuracion configuracion = new Sylania.Configuracion.Configuracion();
                show(configuracion);
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Ex: {0}", ex), "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
            }

        }
        /// <summary>
        /// Abre el control de la facturacion.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnFacturacion_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                if (IsLogin)
                {
                    Facturacion.Facturacion fac = new Sylania.Facturacion.Facturacion();
                    show(fac);
                }
                else
                {
                    showLogin();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Ex: {0}", ex), "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// Abre el control de linea de productos.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnLineaProduccion_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                if (IsLogin)
                {
                    CrudLineaProducto linea = new Linea.CrudLineaProducto();
                    show(linea);
                }
                else
                {
                    showLogin();
                }
            }

            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Ex: {0}", ex), "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// Abre el control del subDashboard de zentedor.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnZentedor_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                if (IsLogin)
                {
                    SubDashboard dashboard = new SubDashboard();                    
                    show(dashboard);
                }
                else
                {
                    showLogin();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Ex: {0}", ex), "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        
        /// <summary>
        /// Abre el control del comprass sae.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItemCompras_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                if (IsLogin)
                {
                    ComprasSAE compras = new ComprasSAE();
                    show(compras);
                }
                else
                {
                    showLogin();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Ex: {0}", ex), "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// Abre el control de Rvu.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItemRVP_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                if (IsLogin)
                {
                    Rvu rvu = new Rvu();
                    show(rvu);
                }
                else
                {
                    showLogin();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Ex: {0}", ex), "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// Abre el control de exportación de inventario.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItemVentas_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                if (IsLogin)
                {
                    ExportarInventarioSAE exportar = new ExportarInventarioSAE();
                    show(exportar);
                }
                else
                {
                    showLogin();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Ex: {0}", ex), "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// Abre el control de arsis.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItemArsis_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                if (IsLogin)
                {
                    Arsis arsis = new Arsis();                    
                    show(arsis);
                }
                else
                {
                    showLogin();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Ex: {0}", ex), "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }      
        
        /// <summary>
        /// Bandera para indicar si existe una session iniciada.
        /// </summary>
        public bool IsLogin {
            get {
                // Before any assignment there is no session.
                return isLogin ?? false;
            }
            set
            {
                // Comparing the bool to the bool? means the first assignment, true or false,
                // always differs from null and so always runs the block. Repeated assignments of
                // the same value leave the menu items untouched.
                if (value != isLogin)
                {
                    isLogin = value;
                    // Exactly one of the two session menu items is enabled at a time once a value
                    // has been set. Before that both keep their XAML default, which is enabled.
                    miEndSession.IsEnabled = isLogin.Value;
                    miStartSession.IsEnabled = !isLogin.Value;
                }
            }
        }

        /// <summary>
        /// Cuando el cliente hace click en la opcion Replica > Cambio de precios, este carga dicho componente.
        /// </summary>
        /// <param name="sender">Especifica el evento que lo desencadena.</param>
        /// <param name="e">Argumentos de evento.</param>
        private void mReplicaArsis_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                if (IsLogin)
                {
                    ReplicaCambioPrecio replica = new ReplicaCambioPrecio();                    
                    show(replica);
                }
                else
                {
                    showLogin();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Ex: {0}", ex), "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Despliega el context menu en el boton de catalogo.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCatalogos_Click(object sender, RoutedEventArgs e)
        {
            // With the as cast, a sender other than a Button becomes null and the next line
            // throws. Nothing catches that exception here. The Catalogos button is the only one
            // wired to this handler.
            Button sourceb = sender as Button;
            ContextMenu source = sourceb.ContextMenu;
            // The placement target is set before IsOpen, so the menu opens anchored to the button.
            // A left click therefore shows the same menu a right click would.
            source.PlacementTarget = sourceb;
            source.IsOpen = true;
        }
        /// <summary>
        /// Despliega un dialogo tipo window.
        /// </summary>
        /// <param name="dialog">WINDOW que se desea hacer visible.</param>
        void show(Window dialog)
        {
            // Owner ties each window to the dashboard's window, so they minimize and close along
            // with it. Show is modeless, so the same window type can be opened several times.
            dialog.Owner = Window.GetWindow(this);
            dialog.ShowInTaskbar = true;
            // Because the window starts Maximized, CenterOwner only affects where it appears if it
            // is later restored.
            dialog.WindowState = System.Windows.WindowState.Maximized;
            dialog.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            dialog.Show();
        }
        /// <summary>
        /// Cierra fenix.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItemSalir_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Shutdown ends the application regardless of open windows or a running notification
            // loop.
            Application.Current.Shutdown();
        }
        /// <summary>
        /// Inicia la sesión.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItemSessionStart_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // The menu item is disabled while a session is active, but this check still guards
            // against a direct call.
            if (!IsLogin)
                showLogin();
        }
        /// <summary>
        /// Finaliza la sesión.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItemSessionEnd_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (IsLogin)
            {
                //Clean the previous user
                SingletonSession.Usuario = null;
                IsLogin = false;
                MessageBox.Show("Sesión finalizada con éxito.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Information);
                //show login
                showLogin();
            }
        }

        /// <summary>
        /// Abre el control de catalogos de proveedores y clientes.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItemCatalogoProvClie_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // The Catalogos submenu handlers show the login while not signed in; none catches
            // exceptions, so a constructor failure propagates out of the click handler.
            if (!IsLogin) { showLogin(); return; }
            Sylania.Catalogos.DashboardCatalogos dash = new DashboardCatalogos();
            show(dash);
        }
        /// <summary>
        /// Abre el control de catalogos compras.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItemCatalogoCompras_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (!IsLogin) { showLogin(); return; }
            Sylania.CatalogoCompras.DashboardCompras catComp = new DashboardCompras();
            show(catComp);
        }
        /// <summary>
        /// Abre el control de catalogos de facturacion.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItemCatalogoFacturacion_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (!IsLogin) { showLogin(); return; }
            Sylania.CatalogoFacturacion.DashboardFacturacion catfac = new DashboardFacturacion();
            show(catfac);
        }
        /// <summary>
        /// Abre el control de traspasos.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItemTraspasos_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (!IsLogin) { showLogin(); return; }
            Sylania.Traspasos.DashboardTraspasos traspaso = new DashboardTraspasos();
            show(traspaso);
        }
        /// <summary>
        /// Abre el control del historial de los bup.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItemBUP_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (!IsLogin) { showLogin(); return; }
            Sylania.Bup.DashboardBUP dashBup = new DashboardBUP();
            show(dashBup);
        }
        /// <summary>
        /// Abre el control del reporte de multialmacen.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItemReportMultialmacen_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (!IsLogin) { showLogin(); return; }
            Sylania.Multialmacen.DashboardReporteMultialmacen multi = new DashboardReporteMultialmacen();
            show(multi);
        }
    }
}
