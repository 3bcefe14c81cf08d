/*
 * Hosts a UCFormOrdenCompra, built over the controller from OrdenComprasController.getInstance, as
 * the only child of mainGrid, and saves purchase orders through it. If the purchase module paths
 * are empty, the constructor first shows DialogConfigPath modally. Saving requires at least one
 * line item and a passing IsValidForSave. On success it stores the saved folio in OrdenSae and
 * resets the form for a new order.
 */
using Controller.FaseII;
using System.Windows;

namespace Sylania.CatalogoCompras
{
    /// <summary>
    /// Interaction logic for DialogOrdenCompra.xaml
    /// </summary>
    public partial class DialogOrdenCompra : Window
    {
        private OrdenComprasController ordenesController;

        public UCFormOrdenCompra UCChildFormOrden { get; set; }
        public string OrdenSae { get; set; }

        public DialogOrdenCompra()
        {
            ordenesController = OrdenComprasController.getInstance();
            UCChildFormOrden = new UCFormOrdenCompra(ordenesController,false);

            // This runs before InitializeComponent, so the configuration dialog opens before this
            // window is built. Its result is not checked, so this window opens even if the paths
            // are still empty.
            if (SettingsModuloCompra.IsEmptyPaths())
            {
                DialogConfigPath dialogConfig = new DialogConfigPath();
                var result = dialogConfig.ShowDialog();
            }

            InitializeComponent();

            this.Loaded += DialogOrdenCompra_Loaded;
        }


        private void DialogOrdenCompra_Loaded(object sender, RoutedEventArgs e)
        {
            this.DataContext = this;
            UCChildFormOrden.VMOrdenCompraSae = null;
            addChildToMainGrid(UCChildFormOrden);
        }

        private void addChildToMainGrid(System.Windows.Controls.UserControl ucChild)
        {
            mainGrid.Children.Clear(); //Siempre limpiamos antes de agregar algún UserControl, para que no se encime con otros que ya esten alli.
            if (ucChild != null)
                mainGrid.Children.Add(ucChild);
        }
         
        private void guardarOrden_Click(object sender, RoutedEventArgs e)
        {
            if(UCChildFormOrden.VMOrdenCompraSae.OrdenSae.Partidas.Count == 0)
            {
                MessageBox.Show("Seleccione un producto para realizar esta acción.", "Sylania", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            if (UCChildFormOrden.VMOrdenCompraSae.IsValidForSave())
            {
                var folio = UCChildFormOrden.Save();
                // Save returns a bool here. On true, the folio must be read before
                // VMOrdenCompraSae is set to null, since the folio comes from it.
                if(folio)
                {
                    OrdenSae = UCChildFormOrden.VMOrdenCompraSae.OrdenSae.Folio;
                    UCChildFormOrden.VMOrdenCompraSae = null;
                    UCChildFormOrden.PartidasOrdenDefault = null;
                    UCChildFormOrden.Reset();
                }
            }
            else
                MessageBox.Show("Seleccione un proveedor e ingrese las cantidades validas.", "Sylania", MessageBoxButton.OK, MessageBoxImage.Warning);

        }

        private void openConfig_Click(object sender, RoutedEventArgs e)
        {
            DialogConfigPath dialogConfig = new DialogConfigPath();

            Window window = Window.GetWindow(this);
            
            // With this dialog as Owner, the configuration window stays in front of it.
            dialogConfig.Owner = this;
            var result = dialogConfig.ShowDialog();
        }
    }
}
