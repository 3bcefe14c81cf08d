/*
 * Profile form control. On load it clears both password boxes, fills the position combo box from
 * the controller, selects the first entry and binds the form to VMUser.User. Save copies the
 * password and the selected position name into the user and validates them through VMUser.isValid
 * with the confirmation box. If valid, it joins the selected modules into a comma list, stores the
 * user through the controller and reports the outcome in a message box. VMUser must be assigned
 * before the control loads.
 */
using Controller.FaseII;
using Sylania.ViewModel;
using Model.Entities;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Sylania.Users
{
    /// <summary>
    /// Interaction logic for ucformperfil.xaml
    /// </summary>
    public partial class UCFormPerfil : UserControl
    {
        private UsersController controller;
        public bool IsModePreview
        {
            get;
            set;
        }
        public bool IsSave
        {
            get;
            set;
        }
        public VMUser VMUser
        {
            get;
            set;
        }

        public UCFormPerfil(UsersController controller)
        {
            this.InitializeComponent();
            this.controller = controller;
            // Each Loaded reloads the form, which clears any typed passwords.
            this.Loaded += (sender, e) => this.reloadeForm();
        }


        public bool Save()
        {
            bool result = false;
            Puesto puesto = cbPuestos.SelectedItem as Puesto;
            VMUser.User.Password = passwordBox.Password;
            // With no selected position, the name is stored as an empty string.
            VMUser.User.Puesto = puesto?.Nombre ?? "";
            if (VMUser.isValid(passwordBoxConfirmacion.Password))
            {
                // For example, selected modules A and B are stored as "A,B".
                VMUser.User.Modulos = string.Join(",",VMUser.ModulosSeleccionados);
                result = controller.save(VMUser.User);
                if (result)
                {
                    System.Windows.MessageBox.Show("Usuario guardado con éxito.", "Sylania", MessageBoxButton.OK, MessageBoxImage.Information);
                }
                else
                {
                    System.Windows.MessageBox.Show(string.Format("Error al guardar usuario: {0}", controller.getLogErrores()), "Sylania", MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
            else
            {
                System.Windows.MessageBox.Show("Rellene los campos correctamente. \n* La longitud de nombre y la contraseña deben ser mayor a cinco caracteres.\n* Las contraseñas deben coincidir.", "Sylania", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            // False both when validation fails and when the controller rejects the save.
            return result;
        }
        public void reloadeForm() {
            passwordBox.Password = "";
            passwordBoxConfirmacion.Password = "";
            cbPuestos.SelectionChanged += CbPuestos_SelectionChanged;
            cbPuestos.ItemsSource = controller.getPuestos();
            // Selecting index 0 after attaching the handler runs changePuesto for the first
            // position whenever the list is not empty.
            cbPuestos.SelectedIndex = 0;
            // Bindings resolve against the user entity itself, not against the view model.
            DataContext = VMUser.User;
        }

        private void CbPuestos_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cbPuestos.SelectedItem != null) {
                Puesto puesto = cbPuestos.SelectedItem as Puesto;
                VMUser.changePuesto(puesto);
            }
        }
    }
}
