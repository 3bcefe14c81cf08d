/*
 * Profile window for the logged-in user. On load it fetches that user by the session's id, wraps
 * it in a VMUser and hosts a UCFormPerfil bound to it inside mainGrid. The save button reads both
 * password boxes from the hosted form, then runs the profile update and the password change as two
 * separate steps, each with its own confirmation. The controller comes from
 * UsersController.getInstance and is passed to the hosted form, so both use the same instance.
 */
using Controller.FaseII;
using Sylania.ViewModel;
using Model.Entities;
using System;
using System.Security;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Sylania.Users
{
    /// <summary>
    /// Interaction logic for DialogPerfil.xaml
    /// </summary>
    public partial class DialogPerfil : Window
    {
        /// <summary>
        /// Created in the Loaded handler, so the save button must not be used before the window has
        /// loaded.
        /// </summary>
        UCFormPerfil ucFormPerfil;
        private UsersController controller;
        public DialogPerfil()
        {
            InitializeComponent();
            this.Loaded+=DialogPerfil_Loaded;
        }

        private void DialogPerfil_Loaded(object sender, RoutedEventArgs e)
        {
            controller = UsersController.getInstance();
            VMUser vmUser = VMUser.create();
            vmUser.User = controller.getUser(SingletonSession.Usuario.Id);
            // VMUser is assigned before the control is added to the grid, because the control's
            // own Loaded handler reads VMUser.User.
            ucFormPerfil = new UCFormPerfil(controller);
            ucFormPerfil.VMUser = vmUser;
            mainGrid.Children.Add(ucFormPerfil);
        }
        private void guardarUser_Click(object sender, RoutedEventArgs e)
        {
            string password = ucFormPerfil.passwordBox.Password;
            string passwordConfirmacion = ucFormPerfil.passwordBoxConfirmacion.Password;
            Usuario user = ucFormPerfil.VMUser.User;
            trySave(user);
            // The password step runs whether the profile update was confirmed, declined or failed.
            trySavePassword(user, password,passwordConfirmacion);
        }
        private void trySave(Usuario user) {
            // Declining the prompt skips the update and shows no message.
            if (System.Windows.MessageBox.Show("¿Desea guardar los cambios del perfil?", "Sylania", MessageBoxButton.YesNo, MessageBoxImage.Warning).Equals(System.Windows.MessageBoxResult.Yes)) {
                bool resultUpdate = controller.update(user);
                // A false result is reported as no change being made, not as an error.
                if (resultUpdate)
                {
                    System.Windows.MessageBox.Show("Cambios guardados con éxito", "Sylania", MessageBoxButton.OK, MessageBoxImage.Information);
                }
                else
                {
                    System.Windows.MessageBox.Show("No se realizo ningun cambio.", "Sylania", MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
        }
        private void trySavePassword(Usuario user,string password,string passwordConfirmacion)
        {
            // An empty password means no password change is attempted, and nothing is shown.
            if (!String.IsNullOrEmpty(password)) {
                // Needs at least 5 characters and an exact match. For example, "abcd" or two
                // different entries are skipped with no message.
                if (password.Length >= 5 && password == passwordConfirmacion)
                {
                    // The password is written onto the user object before the prompt, so it stays
                    // set on that object even if the user answers No.
                    user.Password = password;
                    if (System.Windows.MessageBox.Show("¿Desea cambiar la contraseña?", "Sylania", MessageBoxButton.YesNo, MessageBoxImage.Warning).Equals(System.Windows.MessageBoxResult.Yes))
                    {
                        bool result = controller.updatePassword(user);
                        if (result)
                        {
                            System.Windows.MessageBox.Show("Contraseña cambiada con éxito", "Sylania", MessageBoxButton.OK, MessageBoxImage.Warning);
                        }
                        else
                        {
                            System.Windows.MessageBox.Show("Error al guardar contraseña", "Sylania", MessageBoxButton.OK, MessageBoxImage.Warning);
                        }
                    }
                }
            }
        }

    }
}
