/*
 * Turns the pre-order rows into a goods-distribution form and saves it. On first load the page
 * builds a UCFormReparticion around the singleton controller and fills its view model with one
 * product line per selected row. It then adds the supplier chosen on the first row and shows the
 * form in mainGrid. Saving is delegated to the form.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using Controller.FaseII;

using Model.Entities;
using System.Collections.ObjectModel;

using Sylania.ReparticionMercancia;
using Sylania.ViewModel;

namespace Sylania.PreOrdenCompra
{
    /// <summary>
    /// Interaction logic for PageReparticionMercancia.xaml
    /// </summary>
    public partial class PageReparticionMercancia : Page {
        private ReparticionMercanciaController controller;
        private UCFormReparticion ucChildFormReparticion;
        private VMReparticionMercancia vmReparticionMercancia;

        public VMAsistentePreOrden Asistente { get; internal set; }

        public PageReparticionMercancia()
        {
            InitializeComponent();
            controller = ReparticionMercanciaController.getInstance();
            Loaded += PageReparticionMercancia_Loaded;
        }

        private void PageReparticionMercancia_Loaded(object sender, RoutedEventArgs e)
        {
           
            DataContext = this;
            // Loaded can fire again, for instance when navigating back to this page; the guard
            // keeps the existing form and its edits instead of rebuilding them.
            if (ucChildFormReparticion == null) {
                ucChildFormReparticion = new UCFormReparticion(controller);

                ucChildFormReparticion.VMReparticionMercancia = VMReparticionMercancia.create();
                ucChildFormReparticion.VMReparticionMercancia.ReparticionMercancia.Partidas = createRegitros(Asistente.PreOrden.RegistrosSeleccionados);
                // The supplier key comes from the first row only; with no rows, or no supplier
                // chosen, an empty key is looked up.
                string claveProveedor = Asistente?.PreOrden?.RegistrosSeleccionados?.FirstOrDefault()?.ProveedorSeleccionado ?? "";

                //de la preorden se extraen los datos del vendor                    
                setProveedor(claveProveedor, ucChildFormReparticion.VMReparticionMercancia);

            }

            addChildToMainGrid(ucChildFormReparticion);
        }

        private ObservableCollection<AltaReparticionMercancia_Producto> createRegitros(ObservableCollection<PreOrdenFenix> registrosSeleccionados)
        {
            vmReparticionMercancia = VMReparticionMercancia.create();
            ObservableCollection<AltaReparticionMercancia_Producto> partidas = new ObservableCollection<AltaReparticionMercancia_Producto>();

            foreach (PreOrdenFenix preOrden in registrosSeleccionados)
            {
                // One product line per pre-order row, in the same order.
                AltaReparticionMercancia_Producto registro = AltaReparticionMercancia_Producto.getFrom(preOrden);
                partidas.Add(registro);
            }
            
            return partidas;
        }

        public void setProveedor(string claveProveedor, VMReparticionMercancia vmReparticionMercancia)
        {
            Model.Entities.Proveedor proveedor = controller.getProveedor(claveProveedor);
            // An unknown key only shows a message, and the form is left without a supplier.
            if (proveedor == null)
            {
                MessageBox.Show(string.Format("El proveedor {0} no existe.", claveProveedor), "Fenix", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
            else
            {
                vmReparticionMercancia.addProveedor(proveedor);
                
            }
        }
       
        private void addChildToMainGrid(UserControl ucChild)
        {
            // Clearing first keeps a single child in the grid across repeated Loaded events.
            mainGrid.Children.Clear();
            if (ucChild != null)
            {
                mainGrid.Children.Add(ucChild);
            }
        }

        private void guardarReparticion_Click(object sender, RoutedEventArgs e)
        {
            bool result = ucChildFormReparticion.Save();
            // The confirmation appears only when Save reports success; a false result shows
            // nothing here.
            if (result)
            {
                MessageBox.Show("El reparto ha sido guardado con éxito.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }
    }
}
