/*
 * A login page that checks a user name and password through a LoginController backed by SQL
 * repositories. On success it loads the full user into SingletonSession and navigates, within the
 * same window, to LoginSelectedDashboard. It does not close the window itself. Usuario, prefilled
 * with the name "sistemas", is the form's DataContext. Enter in either text box runs the login
 * handler, and the controller is created only in Loaded.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;
using System.Windows.Threading;
using System.Data.SqlClient;
using Model.Entities;
using Model.Concrete;
using Model.Abstract;
using Controller;
using Sylania.ViewModel;

namespace Sylania.Login {
    /// <summary>
    /// Interaction logic for Login.xaml
    /// </summary>
    public partial class LoginValidation : Page, ILogin {
        /// <summary>
        /// Nothing on this page sets canClose to true, so CanClose always returns false here.
        /// </summary>
        private bool canClose = false;

        private LoginController controller;

        public LoginValidation() {
            InitializeComponent();
            canClose = false;
            this.Loaded += new RoutedEventHandler(Login_Loaded);
        }

        private void Login_Loaded(object sender, RoutedEventArgs e) {
            try {
                controller = new LoginController(new SqlUsuarioRepository(null), new SqlEncryptMethod(), new SqlSessionRepository());
                Usuario = new Usuario() { Name = "sistemas" }; // por defecto admin
                this.DataContext = Usuario;
                txtUsuario.KeyDown += new KeyEventHandler(textEnterEvent); // para pasar algun control de texto como enter
                txtPassword.KeyDown += new KeyEventHandler(textEnterEvent);
                // Selecting the default name lets the user overwrite it by typing at once.
                txtUsuario.SelectAll();
                Keyboard.Focus(txtUsuario);
            } catch (Exception ex) { MessageBox.Show(String.Format("Ex: {0}", ex), "Fenix", MessageBoxButton.OK, MessageBoxImage.Hand); }
        }

        private void textEnterEvent(object sender, KeyEventArgs e) {
            if (e.Key == Key.Return)
                btnLogin_Click(sender, e);
        }

        /// <summary>
        /// The finally block marks the event handled in every case, so a Return key press that ends
        /// here does not go on to other handlers.
        /// </summary>
        private void btnLogin_Click(object sender, RoutedEventArgs e) { 
            try{
                bool access = false;
                try {
                    Usuario.Password = txtPassword.Password;
                    // If Exist throws, access stays false, so the invalid-credential message is
                    // shown as well.
                    access = controller.Exist(Usuario);
                } catch (Exception ex) { MessageBox.Show(String.Format("Error al iniciar sesión: {0}", ex), "FENIX", MessageBoxButton.OK, MessageBoxImage.Hand);}

                if (access) {
                    startSession();
                    // Navigation happens only after startSession succeeds; if startSession throws,
                    // the outer catch shows the error and the page stays.
                    this.NavigationService.Navigate(new LoginSelectedDashboard());
                } else {
                    MessageBox.Show("La credencial de usuario no es válida", "Fenix", MessageBoxButton.OK, MessageBoxImage.Hand);
                }
            } catch (Exception ex) { MessageBox.Show(String.Format("Ex: {0}", ex), "Fenix", MessageBoxButton.OK, MessageBoxImage.Hand); }
            finally { e.Handled = true; }
        }

        private void startSession() {
            // The id is looked up by name, and the session user is reloaded by that id; a null
            // result is turned into an exception for the caller.
            Usuario.Id = controller.getId(Usuario.Name);
            SingletonSession.Usuario = controller.getById(Usuario.Id);
            if (SingletonSession.Usuario == null)
                throw new Exception("Error al cargar usuario. No se encontro el usuario.");
        }

        public Usuario Usuario { get; set; }

        public Window dashboard { get; set; }

        public bool CanClose {
            get { return canClose; }
            set { canClose = false; }
        }
    }
}
