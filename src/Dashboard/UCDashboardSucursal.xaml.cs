/*
 * A branch dashboard that asks for a login when it loads and then sends each button to a module.
 * Most modules are shown inside the dashboard through HelperDashboard.show; the rest open as
 * dialogs owned by its window. The IsLogin property holds the session state and switches the start
 * and end session menu items. The accounting and price-replica buttons show the login dialog when
 * IsLogin is false, and the profile item does nothing then. Ending a session clears the session
 * user and asks the hosting DashboardMultiScreen to refresh its content. Several handlers catch
 * exceptions and show them in a message box.
 */
using Sylania.Multialmacen;
using Sylania.Orden;
using Sylania.Replica;
using Sylania.ViewModel;
using Model.Entities;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Sylania.Dashboard
{
    /// <summary>
    /// Interaction logic for UCDashboardSucursal.xaml
    /// </summary>
    public partial class UCDashboardSucursal : UserControl
    {
        /// <summary>
        /// Nullable, so that the first assignment of either true or false differs from the stored
        /// null and updates the menu items.
        /// </summary>
        private bool? isLogin = null;
        public UCDashboardSucursal()
        {
            InitializeComponent();
            Loaded += Dashboard_Loaded;
        }

        private void Dashboard_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Login is requested on load; cancelling it leaves IsLogin reading false.
                showLogin();
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Ex: {0}",ex), "Fenix", MessageBoxButton.OK, MessageBoxImage.Hand);
            }

        }

        void showLogin()
        {
            // When a session is already active, the dialog is skipped, so repeated calls from
            // menus or buttons do not stack login windows.
            if (!IsLogin)
            {
                var login = new Login.Login();
                login.Owner = Window.GetWindow(this);
                bool? res = login.ShowDialog();
                // Only an explicit true result logs the user in; closing the dialog gives false or
                // null and leaves the state unchanged.
                if (res == true)
                {
                    IsLogin = true;
                }
            }
        }

        void showMasterLogin()
        {
            // Expects the hosting window to be a DashboardMultiScreen, which rebuilds its content
            // after logout.
            var win = Window.GetWindow(this) as DashboardMultiScreen;
            win.refreshContent();
        }
       
        private void btnComprasSae_Click(object sender, RoutedEventArgs e)
        {
            // A new module instance is created on every click and handed to HelperDashboard
            // together with the clicked button.
            var ucComprasSae = new Sylania.Zentedor.ComprasSAE();
            HelperDashboard.show(this, ucComprasSae, sender as Button, false);
        }

        private void btnExportarInventarioSae_Click(object sender, RoutedEventArgs e)
        {
            var uc = new Sylania.Zentedor.ExportarInventarioSAE();
            HelperDashboard.show(this, uc, sender as Button, false);
        }

        private void rvu_Click(object sender, RoutedEventArgs e)
        {
            var uc = new Sylania.Zentedor.Rvu();
            HelperDashboard.show(this, uc, sender as Button, false);
        }

        private void arsis_Click(object sender, RoutedEventArgs e)
        {
            var uc = new Sylania.Zentedor.Arsis();
            HelperDashboard.show(this, uc, sender as Button, false);
        }

        private void existencias_Click(object sender, RoutedEventArgs e)
        {
            var uc = new Sylania.Zentedor.ExistenciasYCostos();
            HelperDashboard.show(this, uc, sender as Button, false);
        }
        
        private void dashboardVentas_Click(object sender, RoutedEventArgs e)
        {
            var uc = new CatalogoFacturacion.DashboardFacturacion();
            HelperDashboard.show(this, uc, sender as Button, false);
        }

        private void dashboardCompras_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Construction happens inside the try, so errors raised while building the
                // purchases dashboard are shown in a message box and also written to the console.
                var uc = new CatalogoCompras.DashboardCompras();
                HelperDashboard.show(this, uc, sender as Button, false);
            }
            catch (Exception ex) {
                MessageBox.Show(ex.ToString(), "Fenix", MessageBoxButton.OK, MessageBoxImage.Hand);
                Console.WriteLine("Error: " + ex);
            }
        }

        private void dashboardTraspasos_Click(object sender, RoutedEventArgs e)
        {
            var uc = new Sylania.Traspasos.DashboardTraspasos();
            HelperDashboard.show(this, uc, sender as Button, false);
        }

        private void dashboardBUP_Click(object sender, RoutedEventArgs e)
        {
            var uc = new Bup.DashboardBUP();
            HelperDashboard.show(this, uc, sender as Button, false);
        }

        private void ComprasPorDepartamento_Click(object sender, RoutedEventArgs e)
        {
            var uc = new Sylania.Zentedor.ComprasPorDepartamento();
            HelperDashboard.show(this, uc, sender as Button, false);
        }

        private void btnContabilidad_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Accounting requires a session. Without one, the click only shows the login
                // dialog, and the user must click again after logging in.
                if (IsLogin)
                {
                    var dialog = new Sylania.Porys.HostPorys();
                    dialog.Owner = Window.GetWindow(this);
                    dialog.ShowInTaskbar = false;
                    dialog.WindowStyle = WindowStyle.ToolWindow;
                    dialog.WindowState = WindowState.Maximized;
                    dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                    // The window is sized to the full primary screen in addition to being
                    // maximized, unlike the shared show helper, which leaves a margin.
                    dialog.Width = SystemParameters.PrimaryScreenWidth;
                    dialog.Height = SystemParameters.PrimaryScreenHeight;
                    dialog.ShowDialog();
                }
                else
                {
                    showLogin();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Ex: {0}",ex), "Fenix", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        private void btnMultialmacen_Click(object sender, RoutedEventArgs e)
        {
            var uc = new Multialmacen.DashboardReporteMultialmacen();
            HelperDashboard.show(this, uc, sender as Button, false);
        }

        private void btnConfiguracion_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var dialog = new Configuracion.Configuracion();
                // The shared helper sizes the dialog slightly smaller than the primary screen and
                // centers it on the owner window.
                show(dialog);
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Ex: {0}", ex), "Fenix", MessageBoxButton.OK, MessageBoxImage.Hand);
            }

        }
        private void btnReplicaArsis_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (IsLogin)
                {
                    var uc = new Sylania.Replica.ReplicaCambioPrecio();
                    HelperDashboard.show(this, uc, sender as Button, false);
                }
                else
                {
                    showLogin();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Ex: {0}", ex), "Fenix", MessageBoxButton.OK, MessageBoxImage.Hand);
            }

        }
        private void MenuItemSalir_Click(object sender, RoutedEventArgs e)
        {
            // Shutdown ends the whole application, not just this dashboard.
            Application.Current.Shutdown();
        }

        private void MenuItemSessionStart_Click(object sender, RoutedEventArgs e)
        {
            if (!IsLogin)
            {
                showLogin();
            }
        }

        private void MenuItemSessionEnd_Click(object sender, RoutedEventArgs e)
        {
            if (IsLogin)
            {
                // The session user is cleared before the state flips and the content refreshes, so
                // the rebuilt content finds no user.
                SingletonSession.Usuario = null;
                IsLogin = false;
                showMasterLogin();
            }
        }

        private void MenuItemPerfil_Click(object sender, RoutedEventArgs e)
        {
            // The profile dialog opens only during a session; otherwise the click does nothing.
            if (IsLogin)
            {
                var dialog = new Sylania.Users.DialogPerfil();
                show(dialog);
            }
            
        }

        private void show(Window dialog)
        {
            try
            {
                dialog.Owner = Window.GetWindow(this);
                dialog.ShowInTaskbar = false;
                dialog.WindowStyle = WindowStyle.ToolWindow;
                dialog.WindowState = WindowState.Normal;
                dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                // Example: on a 1920×1080 primary screen, the dialog is 1910 wide and 980 high.
                dialog.Width = SystemParameters.PrimaryScreenWidth - 10;
                dialog.Height = SystemParameters.PrimaryScreenHeight - 100;
                dialog.ShowDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Error: {0}", ex), "Fenix", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }
        public bool IsLogin
        {
            set
            {
                // Only a real change touches the menu items, so setting the same value again does
                // nothing.
                if (value != isLogin)
                {
                    isLogin = value;
                    // The two items are kept opposite: logged in enables End Session and disables
                    // Start Session, and logged out does the reverse.
                    miEndSession.IsEnabled = isLogin.Value ? true : false;
                    miStartSession.IsEnabled = isLogin.Value ? false : true;
                }
            }
            // A null state, meaning no login has completed yet, reads as false.
            get { return isLogin.GetValueOrDefault(); }
        }
    }
}
