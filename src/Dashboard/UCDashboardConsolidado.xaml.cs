/*
 * A smaller dashboard with the same login flag, IsLogin setter and session-end logic as
 * UCDashboardCedis, plus a replica window that it configures and opens itself. Here, starting a
 * session from the menu opens the Login dialog directly, while ending one clears
 * SingletonSession.Usuario and asks the hosting DashboardMultiScreen window to refresh.
 */
namespace Sylania.Dashboard
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using Sylania.ViewModel;

    /// <summary>
    /// Interaction logic for UCDashboardConsolidado.xaml
    /// </summary>
    public partial class UCDashboardConsolidado : UserControl
    {
        /// <summary>
        /// Null until IsLogin is first assigned; the getter reads Value, so the field needs an
        /// assignment before the getter is used.
        /// </summary>
        private bool? isLogin = null;

        public UCDashboardConsolidado()
        {
            InitializeComponent();

            Loaded += Dashboard_Loaded;
        }

        private void Dashboard_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Prompts for login when the control loads; any exception is shown in a message
                // box with its full text.
                showLogin();
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Ex: {0}", ex), "Sylania", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Multialmacen and Configuracion open with no login check, and only the Configuracion
        /// handler catches exceptions.
        /// </summary>
        private void btnMultialmacen_Click(object sender, RoutedEventArgs e)
        {
            Multialmacen.DashboardReporteMultialmacen dialog = new Multialmacen.DashboardReporteMultialmacen();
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
        private void mReplicaArsis_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // A signed-out user gets the Login dialog instead and must trigger the replica
                // window again after signing in.
                if (IsLogin)
                {
                    Sylania.Replica.ReplicaCambioPrecio dialog = new Replica.ReplicaCambioPrecio();
                    // Uses the local show method rather than HelperDashboard, so no button is
                    // passed along with the window.
                    show(dialog);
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
        /// Opens the window non-modally with Show, so the call returns at once. The window is owned
        /// by the hosting window, which keeps it above that window; it appears in the taskbar and
        /// starts maximized.
        /// </summary>
        private void show(Window dialog)
        {
            dialog.Owner = Window.GetWindow(this);
            dialog.ShowInTaskbar = true;
            dialog.WindowState = WindowState.Maximized;
            dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            dialog.Show();
        }

        /// <summary>
        /// Aplicacion del menu Archivo
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItemSalir_Click(object sender, RoutedEventArgs e)
        {
            Application.Current.Shutdown();
        }

        private void MenuItemSessionStart_Click(object sender, RoutedEventArgs e)
        {
            if (!IsLogin)
            {
                // Unlike UCDashboardCedis, the menu entry opens the Login dialog directly through
                // showLogin.
                showLogin();
            }
        }

        private void MenuItemSessionEnd_Click(object sender, RoutedEventArgs e)
        {
            if (IsLogin)
            {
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
                HelperDashboard.show(this, dialog, sender as Button, true);
            }
        }
        private void showLogin()
        {
            if (!IsLogin)
            {
                Login.Login dialog = new Login.Login();
                dialog.Owner = Window.GetWindow(this);
                bool? dialogResult = dialog.ShowDialog();
                if (dialogResult != null && dialogResult == true)
                {
                    IsLogin = true;
                }
            }
        }
        /// <summary>
        /// Looks up the hosting window as a DashboardMultiScreen and asks it to refresh its content
        /// after sign-out.
        /// </summary>
        private void showMasterLogin()
        {
            DashboardMultiScreen dashboard = Window.GetWindow(this) as DashboardMultiScreen;
            dashboard.refreshContent();
        }

        /// <summary>
        /// Setting a value that differs from the field, including the first value over null, stores
        /// it and enables miEndSession or miStartSession to match; repeating the same value does
        /// nothing.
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
