/*
 * Edits company data in a shared Configuracion, which becomes the DataContext when the control
 * loads. Three buttons let the user choose the company logo file, the branch logo file and the
 * reports folder, and each writes the chosen path into DatosEmpresa. Cancelling any of these
 * dialogs leaves the stored value unchanged.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;

namespace Sylania.Configuracion
{
    /// <summary>
    /// Interaction logic for UCDatosEmpresa.xaml
    /// </summary>
    public partial class UCDatosEmpresa : UserControl
    {
        private Model.Entities.Configuracion configuracion;

        public UCDatosEmpresa(Model.Entities.Configuracion configuracion)
        {
            InitializeComponent();
            this.configuracion = configuracion;
            this.Loaded += UCDatosEmpresa_Loaded;
        }

        private void UCDatosEmpresa_Loaded(object sender, RoutedEventArgs e)
        {
            this.DataContext = configuracion;
        }

        private void btnLogoEmpresa_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.DefaultExt = ".png";
            // The first filter entry, JPEG, is selected when the dialog opens, so PNG, JPG and GIF
            // files appear only after the user switches the filter.
            openFileDialog.Filter = "JPEG Files (*.jpeg)|*.jpeg|PNG Files (*.png)|*.png|JPG Files (*.jpg)|*.jpg|GIF Files (*.gif)|*.gif";

            bool? result = openFileDialog.ShowDialog();

            if (result == true) {
                // Only the model is updated here; the screen shows the new path only through
                // whatever binding reads RutaLogoEmpresa.
                configuracion.DatosEmpresa.RutaLogoEmpresa = openFileDialog.FileName;
            }
        }

        private void btnLogoSucursal_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.DefaultExt = ".png";
            openFileDialog.Filter = "JPEG Files (*.jpeg)|*.jpeg|PNG Files (*.png)|*.png|JPG Files (*.jpg)|*.jpg|GIF Files (*.gif)|*.gif";

            bool? result = openFileDialog.ShowDialog();

            if (result == true)
            {
                configuracion.DatosEmpresa.RutaLogoSucursal = openFileDialog.FileName;
            }
        }

        private void btnRutaReporte_Click(object sender, RoutedEventArgs e)
        {
            // This is the Windows Forms folder picker, wrapped in using so its native resources
            // are released, and only an OK result stores the selected path.
            using (var fbd = new System.Windows.Forms.FolderBrowserDialog()) {
                var result = fbd.ShowDialog();

                if (result == System.Windows.Forms.DialogResult.OK)
                {
                    string path = fbd.SelectedPath;
                    configuracion.DatosEmpresa.RutaReportes = path;
                }
            }
        }
    }
}
