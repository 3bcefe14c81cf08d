/*
 * A login window that checks a user name and password through a LoginController backed by SQL
 * repositories. On success it loads the full user into SingletonSession and closes with
 * DialogResult true. Usuario, prefilled with the name "sistemas", is the DataContext for the form.
 * Pressing Enter in either text box runs the same handler as the login button. The controller is
 * created in Loaded, so no login can run before the window has loaded.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Model.Entities;
using Controller;
using Model.Concrete;
using Model.Abstract;

using Sylania.ViewModel;

namespace Sylania.Login {
    /// <summary>
    /// Interaction logic for Login.xaml
    /// </summary>
    public partial class Login : Window {
        
        private LoginController controller;

        public Login() {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(Login_Loaded);
        }

        private void Login_Loaded(object sender, RoutedEventArgs e) {
            try {
                controller = new LoginController(new SqlUsuarioRepository(null), new SqlEncryptMethod(), new SqlSessionRepository());
                Usuario = new Usuario() { Name = "sistemas" }; // por defecto admin
                this.DataContext = Usuario;
                // Both text boxes share one handler, so Enter in the user or password box submits
                // the form.
                txtUsuario.KeyDown += new KeyEventHandler(textEnterEvent); // para pasar algun control de texto como enter
                txtPassword.KeyDown += new KeyEventHandler(textEnterEvent);
                FocusManager.SetFocusedElement(this, txtUsuario);
                Keyboard.Focus(txtUsuario);
            } catch (Exception ex) { MessageBox.Show(String.Format("Ex: {0}", ex), "Fenix", MessageBoxButton.OK, MessageBoxImage.Hand); }
        }

        private void textEnterEvent(object sender, KeyEventArgs e) {
            if (e.Key == Key.Return)
                btnLogin_Click(sender, e);
        }

        private void btnLogin_Click(object sender, RoutedEventArgs e) { 
            try{
            
                bool access = false;
                try {
                    // The password comes straight from the PasswordBox, because its Password
                    // property cannot be data-bound.
                    Usuario.Password = txtPassword.Password;
                    // If Exist throws, its message is shown and access stays false, so the
                    // invalid-credential message follows as well.
                    access = controller.Exist(Usuario);
                } catch (Exception ex) { MessageBox.Show(String.Format("Error al iniciar sesión: {0}", ex), "FENIX", MessageBoxButton.OK, MessageBoxImage.Hand);}

                if (access) {
                    // startSession can throw; the outer catch then shows the error and
                    // DialogResult is never set, so the window stays open.
                    startSession();
                    DialogResult = true;
                    
                } else {
                    MessageBox.Show("La credencial de usuario no es válida", "Fenix", MessageBoxButton.OK, MessageBoxImage.Hand);
                }                                 
            } catch (Exception ex) { MessageBox.Show(String.Format("Ex: {0}", ex), "Fenix", MessageBoxButton.OK, MessageBoxImage.Hand); }
        }

        private void startSession() {
            // The id is looked up by name, and the session user is reloaded by that id, so
            // SingletonSession holds the stored record rather than the form's object.
            Usuario.Id = controller.getId(Usuario.Name);
            SingletonSession.Usuario = controller.getById(Usuario.Id);
            if (SingletonSession.Usuario == null)
                throw new Exception("Error al cargar usuario. No se encontro el usuario");
        }

        public Usuario Usuario { get; set; }

        public Window dashboard { get; set; }
    }
}
