/*
 * Edits the module's configuration record: on load it gets the record from controller.getFirst()
 * and binds the dialog to it, so edits change that object directly. Aceptar saves it with
 * saveOrUpdate and closes the dialog with true only on success.
 */
using System.Windows;
using System.Windows.Controls;

namespace Sylania.Traspasos
{
    /// <summary>
    /// Interaction logic for DialogConfigTraspasos.xaml
    /// </summary>
    public partial class DialogConfigTraspasos : Window
    {
        public Model.Entities.ConfiguracionModuloTraspasos Configuracion { get; private set; }

        private Controller.FaseII.ConfiguracionModuloTraspasosController controller;


        public DialogConfigTraspasos()
        {
            InitializeComponent();
            controller = Controller.FaseII.ConfiguracionModuloTraspasosController.getInstance();
            this.Loaded += DialogConfigTraspasos_Loaded;
        }

        void DialogConfigTraspasos_Loaded(object sender, RoutedEventArgs e)
        {
            this.Configuracion = controller.getFirst();
            this.DataContext = this.Configuracion;

            // When Id is 1 or more, both consecutive-folio boxes are locked; an Id of 0 or below
            // leaves them editable.
            if (this.Configuracion.Id >= 1)
            {
                txtConsecutivoFolioCancelacion.IsEnabled = false;
                txtConsecutivoFolio.IsEnabled = false;
            }
        }

        private void btnAceptar_Click(object sender, RoutedEventArgs e)
        {
            bool success = controller.saveOrUpdate(this.Configuracion);
            if (success)
            {
                // Setting DialogResult closes the dialog; on failure it stays open after the error
                // message.
                DialogResult = true;
            }
            else
            {
                MessageBox.Show("Error al guardar la configuracion", "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnCancelar_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

    }
}
