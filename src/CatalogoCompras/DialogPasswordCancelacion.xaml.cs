using System.Windows;
using System.Windows.Input;

namespace Sylania.CatalogoCompras
{
    /// <summary>
    /// Interaction logic for DialogPasswordCancelacion.xaml
    /// </summary>
    public partial class DialogPasswordCancelacion : Window
    {
        /// <summary>
        /// Compared with String.Equals, so case and spaces must match exactly. It is the application
        /// setting PasswordCancelacion, so it can be changed in Sylania.exe.config.
        /// </summary>
        private string PASS = Settings.Default.PasswordCancelacion;

        public DialogPasswordCancelacion()
        {
            InitializeComponent();
            this.Loaded += DialogPasswordCancelacion_Loaded;
        }

        private void DialogPasswordCancelacion_Loaded(object sender, RoutedEventArgs e)
        {
            txtPassword.Focus();
        }

        private void txtPassword_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Return in the password box acts as Aceptar.
            if (e.Key == Key.Return)
                btnSuccess_Click(this, e);
        }

        private void btnSuccess_Click(object sender, RoutedEventArgs e)
        {
            // A wrong password keeps the dialog open for another try. Only Cancelar returns false.
            if (txtPassword.Password.Equals(PASS))
                DialogResult = true;
            else
                MessageBox.Show("La contraseña que ingreso no es válida.", "Sylania", MessageBoxButton.OK, MessageBoxImage.Error);
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
