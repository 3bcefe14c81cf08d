/*
 * Main branch dashboard window that tracks whether a user is signed in and opens feature windows
 * from its buttons. On load it forces the signed-out state and shows the modal login. A successful
 * login sets IsLogin, whose setter keeps the start-session and end-session menu items in step.
 * Most buttons create a fresh window and pass it to HelperDashboard.show with the clicked button.
 * The accounting and price-replica buttons first check IsLogin and show the login instead when
 * signed out.
 */
using Sylania.Login;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Sylania.Dashboard
{
    /// <summary>
    /// Lógica de interacción para DashboardSucursal.xaml
    /// </summary>
    public partial class DashboardSucursal : Window
    {
        /// <summary>
        /// Starts null so the first IsLogin assignment always counts as a change and sets both menu
        /// items. Until that first assignment, the getter throws because Value is read on a null.
        /// </summary>
        bool? isLogin = null;
        public DashboardSucursal()
        {
            InitializeComponent();
            Loaded += Dashboard_Loaded;
        }

        private void Dashboard_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // This must run before anything reads IsLogin, because the getter fails on the
                // still-null field. It also leaves End session disabled and Start session enabled.
                IsLogin = false;
                showLogin();
                LogoutBar l = new LogoutBar();

            }
            catch (Exception ex)
            {
                MessageBox.Show($"Ex: {ex}", "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Each handler of this kind builds a new instance on every click and passes this window,
        /// the clicked button and false to HelperDashboard.show. None of them checks IsLogin.
        /// </summary>
        private void btnComprasSae_Click(object sender, RoutedEventArgs e)
        {
            Sylania.Zentedor.ComprasSAE comprasSAE = new Sylania.Zentedor.ComprasSAE();
            HelperDashboard.show(this, comprasSAE, sender as Button, false);
        }

        private void btnInventarioSae_Click(object sender, RoutedEventArgs e)
        {
            Sylania.Zentedor.ExportarInventarioSAE exportarInventarioSAE = new Sylania.Zentedor.ExportarInventarioSAE();
            HelperDashboard.show(this, exportarInventarioSAE, sender as Button, false);
        }

        private void rvu_Click(object sender, RoutedEventArgs e)
        {
            Sylania.Zentedor.Rvu rvu = new Sylania.Zentedor.Rvu();
            HelperDashboard.show(this, rvu, sender as Button, false);
        }

        private void arsis_Click(object sender, RoutedEventArgs e)
        {
            Sylania.Zentedor.Arsis arsis = new Sylania.Zentedor.Arsis();
            HelperDashboard.show(this, arsis, sender as Button, false);
        }

        private void existencias_Click(object sender, RoutedEventArgs e)
        {
            Sylania.Zentedor.ExistenciasYCostos existenciasYCostos = new Sylania.Zentedor.ExistenciasYCostos();
            HelperDashboard.show(this, existenciasYCostos, sender as Button, false);
        }

        private void dashboardCompras_Click(object sender, RoutedEventArgs e)
        {
            Sylania.CatalogoCompras.DashboardCompras dashboardCompras = new Sylania.CatalogoCompras.DashboardCompras();
            HelperDashboard.show(this, dashboardCompras, sender as Button, false);
        }

        private void dashboardVentas_Click(object sender, RoutedEventArgs e)
        {
            Sylania.CatalogoFacturacion.DashboardFacturacion dashboardFacturacion = new Sylania.CatalogoFacturacion.DashboardFacturacion();
            HelperDashboard.show(this, dashboardFacturacion, sender as Button, false);
        }

        private void dashboardTraspasos_Click(object sender, RoutedEventArgs e)
        {
            Sylania.Traspasos.DashboardTraspasos dashboardTraspasos = new Sylania.Traspasos.DashboardTraspasos();
            HelperDashboard.show(this, dashboardTraspasos, sender as Button, false);
        }

        private void dashboardBUP_Click(object sender, RoutedEventArgs e)
        {
            Sylania.Bup.DashboardBUP dashboardBUP = new Sylania.Bup.DashboardBUP();
            HelperDashboard.show(this, dashboardBUP, sender as Button, false);
        }

        private void ComprasPorDepartamento_Click(object sender, RoutedEventArgs e)
        {
            Sylania.Zentedor.ComprasPorDepartamento comprasPorDepartamento = new Sylania.Zentedor.ComprasPorDepartamento();
            HelperDashboard.show(this, comprasPorDepartamento, sender as Button, false);
        }

        private void btnContabilidad_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // When signed out, this only shows the login. Even after a successful login, the
                // user must click again to open the host window.
                if (IsLogin)
                {
                    Sylania.Porys.HostPorys hostPorys = new Sylania.Porys.HostPorys();
                    hostPorys.Owner = this;
                    hostPorys.ShowInTaskbar = false;
                    hostPorys.WindowStyle = WindowStyle.ToolWindow;
                    hostPorys.WindowState = WindowState.Maximized;
                    hostPorys.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                    // Width and Height are set to the primary screen's size; they apply when the
                    // maximized window is restored.
                    hostPorys.Width = SystemParameters.PrimaryScreenWidth;
                    hostPorys.Height = SystemParameters.PrimaryScreenHeight;
                    // The call is modal, so this handler returns only after the host window
                    // closes.
                    hostPorys.ShowDialog();
                }
                else
                {
                    showLogin();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show($"Ex: {ex}", "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnConfiguracion_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Sylania.Configuracion.Configuracion configuracion = new Sylania.Configuracion.Configuracion();
                // Unlike the other buttons, this passes true as the last argument to
                // HelperDashboard.show, and it is not gated on IsLogin.
                HelperDashboard.show(this, configuracion, sender as Button, true);
            }
            catch (Exception ex)
            {
                MessageBox.Show($"Ex: {ex}", "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnReplicaArsis_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Uses the same gating as accounting: when signed out it shows the login and does
                // not open the replica window in the same click.
                if (IsLogin)
                {
                    Sylania.Replica.ReplicaCambioPrecio replicaCambioPrecio = new Sylania.Replica.ReplicaCambioPrecio();
                    HelperDashboard.show(this, replicaCambioPrecio, sender as Button, false);
                }
                else
                {
                    showLogin();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show($"Ex: {ex}", "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        #region MenuItems techbar
        private void MenuItemSalir_Click(object sender, RoutedEventArgs e)
        {
            // Shutdown ends the WPF application and closes every window.
            Application.Current.Shutdown();
        }

        private void MenuItemSessionStart_Click(object sender, RoutedEventArgs e)
        {
            // Skips the prompt when a session is already active.
            if (!IsLogin)
            {
                showLogin();
            }
        }

        private void MenuItemSessionEnd_Click(object sender, RoutedEventArgs e)
        {
            if (IsLogin)
            {
                // The shared session user is cleared first, so anything reading SingletonSession
                // sees no user even if the following login is cancelled.
                ViewModel.SingletonSession.Usuario = null;
                IsLogin = false;
                MessageBox.Show("Sesión finalizada con éxito.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Information);
                showLogin();
            }
        }
        #endregion

        /// <summary>
        /// Muestra el login, si es correcto hace login
        /// </summary>
        private void showLogin()
        {
            Login.Login login = new Login.Login();
            login.Owner = this;
            // A cancelled or failed login leaves IsLogin unchanged; this method never sets it to
            // false.
            if (login.ShowDialog() == true)
            {
                IsLogin = true;
            }
        }

        /// <summary>
        /// Indica si se ha iniciado sesión, además modifica el estado de los botones de la techbar
        /// </summary>
        public bool IsLogin
        {
            get
            {
                return isLogin.Value;
            }
            set
            {
                // Equal assignments skip the menu updates. Because a null isLogin is unequal to
                // both true and false, the first assignment still applies.
                if (isLogin != value)
                {
                    isLogin = value;
                    // The two menu items are always opposite: signed in enables End session only,
                    // signed out enables Start session only.
                    miEndSession.IsEnabled = (bool)isLogin;
                    miStartSession.IsEnabled = !(bool)isLogin;
                }
            }
        }
    }
}
