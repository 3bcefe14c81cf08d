/*
 * Hosts the administrator dashboard, whose buttons open the users and configuration windows and
 * whose menu handles session start, session end, profile and exit. On load it shows the login
 * modally and records a successful result in IsLogin, which toggles the session menu items. The
 * module buttons do not check IsLogin. They rely on HelperDashboard, which refuses when the
 * session user is missing or lacks the permission in the button's Tag. The private show repeats
 * HelperDashboard's window setup without any permission check.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using static Sylania.ViewModel.SingletonSession;

namespace Sylania.Dashboard
{
    public partial class UCDashboardAdministrador : UserControl
    {
        #region Variables

        Boolean? isLogin = null;

        #endregion

        #region Constructors

        public UCDashboardAdministrador()
        {
            InitializeComponent();
            this.Loaded += Dashboard_Loaded;
        }

        private void Dashboard_Loaded(Object sender, RoutedEventArgs e)
        {
            try
            {
                showLogin();
            }
            catch (Exception ex) { MessageBox.Show($"Ex: {ex}", "Sylania", MessageBoxButton.OK, MessageBoxImage.Error); }
        }

        #endregion

        #region Events

        private void btnUsers_Click(Object sender, RoutedEventArgs e)
        {
            try
            {
                Users.Dashboard dialog = new Users.Dashboard();
                HelperDashboard.show(this, dialog, (sender as Button));
            }
            catch (Exception ex) { MessageBox.Show($"Ex: {ex}", "Sylania", MessageBoxButton.OK, MessageBoxImage.Error); }
        }

        private void btnConfiguracion_Click(Object sender, RoutedEventArgs e)
        {
            try
            {
                Configuracion.Configuracion dialog = new Configuracion.Configuracion();
                HelperDashboard.show(this, dialog, (sender as Button));
            }
            catch (Exception ex) { MessageBox.Show($"Ex: {ex}", "Sylania", MessageBoxButton.OK, MessageBoxImage.Error); }
        }

        private void MenuItemTestQuery_Click(Object sender, RoutedEventArgs e)
        {
            // The test query window is gated by the configuration button's Tag, so it needs the
            // same permission as configuration.
            HelperDashboard.show(this, new TestLinkedServer.TestQuery(), btnConfiguracion);
        }

        private void show(Window dialog)
        {
            dialog.Owner = Window.GetWindow(this);
            dialog.ShowInTaskbar = true;
            dialog.WindowState = WindowState.Maximized;
            dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            dialog.Show();
        }

        private void MenuItemSalir_Click(Object sender, RoutedEventArgs e)
        {
            Application.Current.Shutdown();
        }

        private void MenuItemSessionStart_Click(Object sender, RoutedEventArgs e)
        {
            // Here starting a session shows the login directly instead of refreshing the hosting
            // window.
            if (!IsLogin) { showLogin(); }
        }

        private void MenuItemSessionEnd_Click(Object sender, RoutedEventArgs e)
        {
            if (IsLogin)
            {
                // Clearing the shared session user makes later permission checks fail until a new
                // login.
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
                // Goes through the local show, so the profile opens for any logged-in user without
                // a permission check.
                show(dialog);
            }
        }

        #endregion

        #region Helper Methods

        private void showLogin()
        {
            if (!IsLogin)
            {
                Login.Login loginModal = new Login.Login();
                loginModal.Owner = Window.GetWindow(this);
                if (loginModal.ShowDialog() == true) { IsLogin = true; }
            }
        }

        private void showMasterLogin()
        {
            DashboardMultiScreen parent = Window.GetWindow(this) as DashboardMultiScreen;
            parent.refreshContent();
        }

        #endregion

        #region Properties

        public Boolean IsLogin
        {
            get { return this.isLogin.Value; }
            set
            {
                // While the field is null the comparison is always unequal, so the first
                // assignment, true or false, sets both menu items.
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
