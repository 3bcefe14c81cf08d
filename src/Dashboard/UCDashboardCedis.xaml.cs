/*
 * Hosts a dashboard whose buttons and menu items mostly open other windows through
 * HelperDashboard.show; the accounting host is opened through HelperDashboard.showDialog instead.
 * A nullable login flag, exposed through IsLogin, gates some of the buttons: when it is false they
 * call showLogin instead of opening their window, and the user must click again after signing in.
 * Setting IsLogin toggles the start-session and end-session menu items. Ending a session clears
 * SingletonSession.Usuario and then asks the hosting DashboardMultiScreen window to refresh.
 * Handlers wrapped in try blocks show any exception's full text in a message box.
 */
namespace Sylania.Dashboard
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using Sylania.Catalogos;
    using Sylania.Zentedor;
    using Sylania.Login;
    using Sylania.Mayoristas;
    using Sylania.Multialmacen;
    using Sylania.Traspasos;
    using Sylania.ViewModel;

    /// <summary>
    /// Interaction logic for UCDashboardCedis.xaml
    /// </summary>
    public partial class UCDashboardCedis : UserControl
    {
        /// <summary>
        /// Three-state field: null until the first assignment through IsLogin, then true or false.
        /// The IsLogin getter reads its Value, so a value must be assigned before the getter is
        /// used.
        /// </summary>
        private bool? isLogin = null;
        public UCDashboardCedis()
        {
            InitializeComponent();

            // The login check runs each time WPF raises Loaded, once the control is in a window,
            // because showLogin needs Window.GetWindow(this) to set the owner of the login dialog.
            Loaded += DashboardCedis_Loaded;
        }

        /// <summary>
        /// Carga del dialog 
        /// </summary>
        /// <param name="sender">El objeto que envia la peticion</param>
        /// <param name="e">Evento enviado</param>
        private void DashboardCedis_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                showLogin();
            }
            catch (Exception ex)
            {
                // A failure in the login flow is reported with the exception's full ToString text,
                // including its stack trace, instead of propagating out of the event handler.
                MessageBox.Show(string.Format("Ex: {0}", ex), "Sylania", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        private void btnAltaProducto_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Only a signed-in user gets the dialog. Otherwise the login prompt opens, and the
                // button must be clicked again after it succeeds, because the handler does not
                // retry.
                if (IsLogin)
                {
                    Historial.HistorialAltaProducto dialog = new Historial.HistorialAltaProducto();
                    HelperDashboard.show(this, dialog, sender as Button);
                }
                else
                {
                    showLogin();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Ex: {0}", ex), "Sylania", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Same login gate and error handling as btnAltaProducto_Click, but it opens
        /// HistorialOrdenCompra.
        /// </summary>
        private void btnOrdenCompra_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (IsLogin)
                {
                    Sylania.Historial.HistorialOrdenCompra dialog = new Historial.HistorialOrdenCompra();
                    HelperDashboard.show(this, dialog, sender as Button);
                }
                else
                {
                    showLogin();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Ex: {0}", ex), "Sylania", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnCambioPrecio_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (IsLogin)
                {
                    Sylania.Historial.HistorialCambioPrecio dialog = new Sylania.Historial.HistorialCambioPrecio();
                    HelperDashboard.show(this, dialog, sender as Button);
                }
                else
                {
                    showLogin();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Ex: {0}", ex), "Sylania", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// The Bitacora menu entries have no login check and no try block. They pass the matching
        /// toolbar button (here btnAltaProducto) instead of the menu item that raised the event, so
        /// the helper receives the same button as the related Historial action.
        /// </summary>
        private void MenuItemBitacoraAltaProductos_Click(object sender, RoutedEventArgs e)
        {
            HelperDashboard.show(this, new Bitacora.BitacoraAltaProductos(), btnAltaProducto);
        }

        private void MenuItemBitacoraOrdenCompra_Click(object sender, RoutedEventArgs e)
        {
            HelperDashboard.show(this, new Bitacora.BitacoraOrdenCompra(), btnOrdenCompra);
        }

        private void MenuItemBitacoraCambioPrecio_Click(object sender, RoutedEventArgs e)
        {
            HelperDashboard.show(this, new Bitacora.BitacoraCambioPrecio(), btnCambioPrecio);
        }

        private void btnLineaProducto_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (IsLogin)
                {
                    Sylania.Linea.CrudLineaProducto dialog = new Sylania.Linea.CrudLineaProducto();
                    HelperDashboard.show(this, dialog, sender as Button);
                }
                else
                {
                    showLogin();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Ex: {0}", ex), "Sylania", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnContabilidad_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (IsLogin)
                {
                    // Unlike the other buttons, this window is configured here before it is opened
                    // through showDialog: it is owned by the hosting window, kept out of the
                    // taskbar, styled as a tool window and maximized.
                    Sylania.Porys.HostPorys dialog = new Sylania.Porys.HostPorys();
                    dialog.Owner = Window.GetWindow(this);
                    dialog.ShowInTaskbar = false;
                    dialog.WindowStyle = WindowStyle.ToolWindow;
                    dialog.WindowState = WindowState.Maximized;
                    dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                    // Width and Height are set to the primary screen size, which WPF uses as the
                    // restore size when the window leaves the maximized state.
                    dialog.Width = SystemParameters.PrimaryScreenWidth;
                    dialog.Height = SystemParameters.PrimaryScreenHeight;

                    HelperDashboard.showDialog(this, dialog, sender as Button);
                }
                else
                {
                    showLogin();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Ex: {0}", ex), "Sylania", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// From here through btnConfiguracion_Click, the buttons open their windows with no login
        /// check. Only btnReparticion_Click and btnConfiguracion_Click catch exceptions; the others
        /// let exceptions propagate out of the handler.
        /// </summary>
        private void btnProvAndClientes_Click(object sender, RoutedEventArgs e)
        {
            DashboardCatalogos dialog = new DashboardCatalogos();
            HelperDashboard.show(this, dialog, sender as Button);
        }

        private void MenuItemClientes_Click(object sender, RoutedEventArgs e)
        {
            // The Clientes and Proveedores menu entries pass btnProvAndClientes as the button
            // argument, as the Bitacora entries do with their toolbar buttons.
            HelperDashboard.show(this, new Clientes(), btnProvAndClientes);
        }

        private void MenuItemProveedores_Click(object sender, RoutedEventArgs e)
        {
            HelperDashboard.show(this, new Proveedores(), btnProvAndClientes);
        }

        private void btnBoletines_Click(object sender, RoutedEventArgs e)
        {
            Sylania.Bup.DashboardBUP dialog = new Sylania.Bup.DashboardBUP();
            HelperDashboard.show(this, dialog, sender as Button);
        }

        private void btnMultialmacen_Click(object sender, RoutedEventArgs e)
        {
            DashboardReporteMultialmacen dialog = new DashboardReporteMultialmacen();
            HelperDashboard.show(this, dialog, sender as Button);
        }

        private void dashboardTraspasos_Click(object sender, RoutedEventArgs e)
        {
            DashboardTraspasos dialog= new DashboardTraspasos();
            HelperDashboard.show(this, dialog, sender as Button);

        }

        private void dashboardCompras_Click(object sender, RoutedEventArgs e)
        {
            Sylania.CatalogoCompras.DashboardCompras dialog = new Sylania.CatalogoCompras.DashboardCompras();
            HelperDashboard.show(this, dialog, sender as Button);
        }

        private void dashboardVentas_Click(object sender, RoutedEventArgs e)
        {
            Sylania.CatalogoFacturacion.DashboardFacturacion dialog = new Sylania.CatalogoFacturacion.DashboardFacturacion();
            HelperDashboard.show(this, dialog, sender as Button);
        }

        private void btnReparticion_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Sylania.ReparticionMercancia.DashboardReparticionMercancia dialog = new Sylania.ReparticionMercancia.DashboardReparticionMercancia();
                HelperDashboard.show(this, dialog, sender as Button);
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Ex: {0}", ex), "Sylania", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnReporteComprasSae_Click(object sender, RoutedEventArgs e)
        {
            ComprasSAE dialog = new ComprasSAE();
            HelperDashboard.show(this, dialog, sender as Button);
        }

        private void btnRVUConsolidado_Click(object sender, RoutedEventArgs e)
        {
            Sylania.RVUConsolidado.RVUConsolidado dialog = new Sylania.RVUConsolidado.RVUConsolidado();
            HelperDashboard.show(this, dialog, sender as Button);
        }

        private void btnCatalogoMayoristas_Click(object sender, RoutedEventArgs e)
        {
            Sylania.Mayoristas.Dashboard dialog = new Sylania.Mayoristas.Dashboard();
            HelperDashboard.show(this, dialog, sender as Button);
        }

        private void btnConfiguracion_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Sylania.Configuracion.Configuracion dialog = new Sylania.Configuracion.Configuracion();
                HelperDashboard.show(this, dialog, sender as Button);
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Ex: {0}", ex), "Sylania", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Aplicacion del menu Archivo
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItemSalir_Click(object sender, RoutedEventArgs e)
        {
            // Ends the whole WPF application, not just this dashboard.
            Application.Current.Shutdown();
        }

        private void MenuItemSessionStart_Click(object sender, RoutedEventArgs e)
        {
            // Starting a session from the menu hands control to the hosting window through
            // showMasterLogin, rather than opening the Login dialog here as the gated buttons do.
            if (!IsLogin)
            {
                showMasterLogin();
            }
        }
        private void MenuItemSessionEnd_Click(object sender, RoutedEventArgs e)
        {
            if (IsLogin)
            {
                // Clears the shared session user first, then flips the flag so the session menu
                // items update, and finally lets the hosting window refresh its content.
                SingletonSession.Usuario = null;
                IsLogin = false;
                showMasterLogin();
            }
        }

        private void MenuItemPerfil_Click(object sender, RoutedEventArgs e)
        {
            if (IsLogin)
            {
                Users.DialogPerfil dialog = new Users.DialogPerfil();
                // The fourth argument true is passed here and in btnFacturacion_Click only. sender
                // as Button is null when the event comes from a control that is not a Button.
                HelperDashboard.show(this, dialog, sender as Button, true);
            }
        }

        private void btnFacturacion_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (IsLogin)
                {
                    Facturacion.Facturacion dialog = new Facturacion.Facturacion();
                    HelperDashboard.show(this, dialog, sender as Button, true);
                }
                else
                {
                    showLogin();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Ex: {0}", ex), "Sylania", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Opens the Login window modally, owned by the window that hosts this control. Only a
        /// dialog result of true marks the user as signed in; false or null leave the flag
        /// unchanged. Nothing is shown if the user is already signed in.
        /// </summary>
        private void showLogin()
        {
            if (!IsLogin)
            {
                Login dialog = new Login();
                dialog.Owner = Window.GetWindow(this);
                bool? dialogResult = dialog.ShowDialog();
                if (dialogResult != null && dialogResult == true)
                {
                    IsLogin = true;
                }
            }
        }

        private void showMasterLogin()
        {
            // Finds the window hosting this control as a DashboardMultiScreen and asks it to
            // refresh its content, so this control expects to be hosted in that window type.
            DashboardMultiScreen dashboard = Window.GetWindow(this) as DashboardMultiScreen;
            dashboard.refreshContent();
        }

        /// <summary>
        /// The setter compares the new bool with the nullable field, so the first assignment always
        /// applies (true != null) and later ones apply only on a change. For example, setting true
        /// twice updates the menu items once: end-session is enabled and start-session disabled
        /// when true, and the reverse when false.
        /// </summary>
        public bool IsLogin
        {
            get { return isLogin.Value; }
            set
            {
                if (value != isLogin)
                {
                    isLogin = value;
                    miEndSession.IsEnabled = isLogin.Value;
                    miStartSession.IsEnabled = !isLogin.Value;
                }
            }
        }

       
    }
}
