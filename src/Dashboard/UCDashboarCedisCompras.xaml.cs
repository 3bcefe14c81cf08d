/*
 * Hosts a dashboard of purchasing modules that asks for a login before opening any of them. When
 * the control loads it shows the login window modally, and a successful result sets IsLogin, which
 * enables the end-session menu item and disables the start-session one. Each module button checks
 * IsLogin and either opens its window through HelperDashboard, where the button's Tag decides the
 * permission, or asks for the login again. Ending the session clears the shared session user and
 * asks the hosting DashboardMultiScreen to rebuild its content.
 */
using Sylania.Historial;
using Sylania.ViewModel;
using System;
using System.Windows;
using System.Windows.Controls;
using static Sylania.ViewModel.SingletonSession;

namespace Sylania.Dashboard
{
    public partial class UCDashboarCedisCompras : UserControl
    {
        #region Variables

        /// <summary>
        /// Starts null and only becomes true or false through the IsLogin setter. The getter treats
        /// null as not logged in.
        /// </summary>
        Boolean? isLogin = null;

        #endregion

        #region Constructors

        public UCDashboarCedisCompras()
        {
            InitializeComponent();
            this.Loaded += DashboardCedis_Loaded;
        }

        private void DashboardCedis_Loaded(Object sender, RoutedEventArgs e)
        {
            try
            {
                showLogin();
            }
            catch (Exception ex) { MessageBox.Show($"Ex: {ex}", "Sylania", MessageBoxButton.OK, MessageBoxImage.Error); }
        }

        #endregion

        #region Events

        private void btnAltaProducto_Click(Object sender, RoutedEventArgs e)
        {
            try
            {
                // If the login at load was dismissed, IsLogin is still false, so this click shows
                // the login instead of the module. After a successful login the module needs
                // another click.
                if (IsLogin)
                {
                    HistorialAltaProducto dialog = new HistorialAltaProducto();
                    HelperDashboard.show(this, dialog, (sender as Button));
                }
                else { showLogin(); }
            }
            catch (Exception ex) { MessageBox.Show($"Ex: {ex}", "Sylania", MessageBoxButton.OK, MessageBoxImage.Error); }
        }

        private void btnOrdenCompra_Click(Object sender, RoutedEventArgs e)
        {
            try
            {
                if (IsLogin)
                {
                    HistorialOrdenCompra dialog = new HistorialOrdenCompra();
                    HelperDashboard.show(this, dialog, (sender as Button));
                }
                else { showLogin(); }
            }
            catch (Exception ex) { MessageBox.Show($"Ex: {ex}", "Sylania", MessageBoxButton.OK, MessageBoxImage.Error); }
        }

        private void btnCambioPrecio_Click(Object sender, RoutedEventArgs e)
        {
            try
            {
                if (IsLogin)
                {
                    HistorialCambioPrecio dialog = new HistorialCambioPrecio();
                    HelperDashboard.show(this, dialog, (sender as Button));
                }
                else { showLogin(); }
            }
            catch (Exception ex) { MessageBox.Show($"Ex: {ex}", "Sylania", MessageBoxButton.OK, MessageBoxImage.Error); }
        }

        private void MenuItemSalir_Click(Object sender, RoutedEventArgs e)
        {
            Application.Current.Shutdown();
        }

        private void MenuItemSessionStart_Click(Object sender, RoutedEventArgs e)
        {
            // Unlike the administrator dashboard, starting a session here refreshes the hosting
            // window rather than showing the login directly.
            if (!IsLogin) { showMasterLogin(); }
        }

        private void MenuItemSessionEnd_Click(Object sender, RoutedEventArgs e)
        {
            if (IsLogin)
            {
                // Usuario is the shared session user from SingletonSession. Clearing it makes
                // later permission checks in HelperDashboard fail until someone logs in again.
                Usuario = null;
                IsLogin = false;
                showMasterLogin();
            }
        }


        private void MenuItemPerfil_Click(Object sender, RoutedEventArgs e)
        {
            if (IsLogin)
            {
                Users.DialogPerfil dialog = new Users.DialogPerfil();
                // Passing true skips the permission check, so any logged-in user can open the
                // profile.
                HelperDashboard.show(this, dialog, (sender as Button), true);
            }
        }


        private void btnFacturacion_Click(Object sender, RoutedEventArgs e)
        {
            try
            {
                if (IsLogin)
                {
                    Facturacion.Facturacion dialog = new Facturacion.Facturacion();
                    // Billing also skips the Tag permission, so only the IsLogin check above gates
                    // it.
                    HelperDashboard.show(this, dialog, (sender as Button), true);
                }
                else { showLogin(); }
            }
            catch (Exception ex) { MessageBox.Show($"Ex: {ex}", "Sylania", MessageBoxButton.OK, MessageBoxImage.Error); }
        }

        #endregion

        #region Helper Methods

        private void showLogin()
        {
            if (!IsLogin)
            {
                Login.Login loginModal = new Login.Login();
                loginModal.Owner = Window.GetWindow(this);
                // ShowDialog gives null or false when the login window closes without success.
                // Only true counts, and in every other case IsLogin keeps its value.
                if (loginModal.ShowDialog() == true) { IsLogin = true; }
            }
        }

        private void showMasterLogin()
        {
            // The control must be hosted in a DashboardMultiScreen window for refreshContent to be
            // reached.
            DashboardMultiScreen parent = Window.GetWindow(this) as DashboardMultiScreen;
            parent.refreshContent();
        }

        #endregion

        #region Properties

        public Boolean IsLogin
        {
            get { return this.isLogin ?? false; }
            set
            {
                // Because the comparison is with the nullable field, the first assignment always
                // applies. While the field is null, even setting false updates both menu items.
                // After that, setting the same value again changes nothing.
                if (value != this.isLogin)
                {
                    this.isLogin = value;
                    miEndSession.IsEnabled = this.isLogin.Value;
                    miStartSession.IsEnabled = !this.isLogin.Value;
                }
            }
        }


        #endregion
    }
}
