/*
 * A page shown after login where each of four buttons stores a choice number in the host window's
 * Tag and closes that window with DialogResult true. The caller reads Tag to decide which
 * dashboard or screen to open. canClose is set to true before closing so that CanClose reports the
 * page as closable.
 */
using System.Windows;
using System.Windows.Controls;
using Sylania.ViewModel;

namespace Sylania.Login {
    /// <summary>
    /// Interaction logic for LoginSelectedDashboard.xaml
    /// </summary>
    public partial class LoginSelectedDashboard : Page, ILogin {
        private bool canClose;
        
        public LoginSelectedDashboard() {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(LoginSelectedDashboard_Loaded);
            canClose = false;
        }

        void LoginSelectedDashboard_Loaded(object sender, RoutedEventArgs e) {
            btnSucursal.Focus();
        }

        private void btnSucursal_Click(object sender, RoutedEventArgs e) {
            canClose = true;
            // GetWindow returns the NavigationWindow hosting this page; setting its DialogResult
            // closes it, which requires that window to have been shown with ShowDialog.
            Window window = Window.GetWindow(this);
            window.Tag = 1; // significa que seleccion dashboard de sucursal
            window.DialogResult = true; 
        }

        private void btnCedis_Click(object sender, RoutedEventArgs e) {
            canClose = true;
            Window window = Window.GetWindow(this);
            window.Tag = 2; // significa que seleccion dashboard de cedis
            window.DialogResult = true;
        }

        private void btnConsolidado_Click(object sender, RoutedEventArgs e) {
            canClose = true;
            Window window = Window.GetWindow(this);
            window.Tag = 3; // significa que seleccion dashboard de sucursal y cedis / consolidado
            window.DialogResult = true;
        }

        private void btnConfiguracion_Click(object sender, RoutedEventArgs e) {
            canClose = true;
            Window window = Window.GetWindow(this);
            window.Tag = 4; // significa que selecciono configuracion
            window.DialogResult = true;
        }

        public bool CanClose {
            get { return canClose; }
            // Any assignment stores false whatever value is passed, so only a button click can
            // make CanClose true.
            set { canClose = false; }
        }       
    }
}
