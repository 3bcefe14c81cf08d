/*
 * Edits the connection settings held in a shared Configuracion object, one panel per sub-object
 * such as Porys, ERP, SAE, ARSIS, LINKED_ERP, Sucursales and COI. On load, each panel's
 * DataContext is pointed at its sub-object, so ordinary bindings write straight into that
 * instance. PasswordBox.Password cannot be data-bound, so the passwords are copied in by code on
 * load and copied back by the LostFocus handlers. The browse button writes the chosen file path
 * into both the text box and Porys.BaseDeDatos. Nothing is saved here; the caller owns the
 * configuration object and persists it.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;

namespace Sylania.Configuracion
{
    /// <summary>
    /// Interaction logic for UCBasesDeDatos.xaml
    /// </summary>
    public partial class UCBasesDeDatos : UserControl
    {
        private Model.Entities.Configuracion configuracion;

        public UCBasesDeDatos(Model.Entities.Configuracion configuracion)
        {
            InitializeComponent();
            this.configuracion = configuracion;
            this.Loaded += UCBasesDeDatos_Loaded;
        }

        private void UCBasesDeDatos_Loaded(object sender, RoutedEventArgs e)
        {
            // These assignments run on Loaded rather than in the constructor, so the sub-objects
            // are read as they are when the control is first shown.
            panelConfigPorys.DataContext = configuracion.Porys;
            panelDbERP.DataContext = configuracion.ERP;
            panelDbLinkedERP.DataContext = configuracion.LINKED_ERP;
            panelDbSAE.DataContext = configuracion.SAE;
            panelDbArsis.DataContext = configuracion.ARSIS;
            panelSucursales.DataContext = configuracion.Sucursales;
            panelConfigCoi.DataContext = configuracion.COI;
            // Password is not a dependency property, so it has to be pushed into each box by hand.
            passwordERP.Password = configuracion.ERP.Password;
            passwordSAE.Password = configuracion.SAE.Password;
            passwordArsis.Password = configuracion.ARSIS.Password;
            passwordPorys.Password = configuracion.Porys.Password;
            passwordLINKED_ERP.Password = configuracion.LINKED_ERP.Password;
        }

        private void btnSearchBaseDatos_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.DefaultExt = ".FDB";
            openFileDialog.Filter = "Base de datos Firebird (*.FDB)|*.FDB|Todos los archivos (*.*)|*.*";

            // ShowDialog returns a nullable bool; only an explicit true means a file was chosen,
            // and both cancel and null leave the setting unchanged.
            bool? result = openFileDialog.ShowDialog();

            if (result == true)
            {
                string filename = openFileDialog.FileName;
                txtBaseDatos.Text = filename;
                // The model is set directly, so the path is stored even if the text box is not
                // bound to it.
                configuracion.Porys.BaseDeDatos = filename;
            }
        }

        /// <summary>
        /// A typed password reaches the configuration only when its box loses focus, not on each
        /// keystroke.
        /// </summary>
        private void passwordPorys_LostFocus(object sender, RoutedEventArgs e)
        {
            configuracion.Porys.Password = passwordPorys.Password;
        }

        private void passwordERP_LostFocus(object sender, RoutedEventArgs e)
        {
            configuracion.ERP.Password = passwordERP.Password;
        }

        private void passwordArsis_LostFocus(object sender, RoutedEventArgs e)
        {
            configuracion.ARSIS.Password = passwordArsis.Password;
        }

        private void passwordSAE_LostFocus(object sender, RoutedEventArgs e)
        {
            configuracion.SAE.Password = passwordSAE.Password;
        }

        private void passwordLINKED_ERP_LostFocus(object sender, RoutedEventArgs e)
        {
            configuracion.LINKED_ERP.Password = passwordLINKED_ERP.Password;
        }
    }
}
