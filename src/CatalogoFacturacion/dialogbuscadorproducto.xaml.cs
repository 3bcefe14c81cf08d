using Controller.FaseII;
using DiezFenix.Porys.DataAccess;
using Model.Abstract;
using Model.Concrete;
using Model.Entities;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Threading.Tasks;
using System.ComponentModel;

namespace Sylania.CatalogoFacturacion
{
    using ProductoOrdenCompra = Model.Entities.ProductoOrdenCompra;
    /// <summary>
    /// Interaction logic for DialogBuscadorProducto.xaml
    /// </summary>
    public partial class DialogBuscadorProducto : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// The controller comes from a static getInstance call, so the same instance may be reused
        /// across dialogs.
        /// </summary>
        SelectorProductoController controller;
        private bool loading = false;
        public DialogBuscadorProducto(string claveInicial)
        {
            InitializeComponent();
            controller = SelectorProductoController.getInstance();
            txtClaveProducto.Text = claveInicial;
            this.Loaded += DialogBuscadorProducto_Loaded;
        }
        /// <summary>
        /// DataContext is set here rather than in the constructor, and the first search runs with
        /// the key passed to the constructor.
        /// </summary>
        void DialogBuscadorProducto_Loaded(object sender, RoutedEventArgs e)
        {
            this.DataContext = this;
            buscarProductos();
        }
        private void txtClaveProducto_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                buscarProductos();
            }
        }
        /// <summary>
        /// Returns null when the key matches no product; prices are loaded only for a product that
        /// was found.
        /// </summary>
        public ProductoOrdenCompra buscarProducto(string claveProducto)
        {
            ProductoOrdenCompra producto = controller.getProducto(claveProducto);
            if (producto != null)
            {
            producto.Precios = controller.setPrecios(claveProducto);
            }
            return producto;
        }
        private void buscarProductos()
        {
            // Captured on the UI thread so the continuation can touch the grid and Loading; the
            // lookup itself runs on a worker thread.
            TaskScheduler scheduler = TaskScheduler.FromCurrentSynchronizationContext();
            string claveProducto = txtClaveProducto.Text;
            // Stays null if the lookup throws, so the continuation then clears the grid and skips
            // selection.
            List<ProductoOrdenCompra> productos = null;
            Loading = true;
            Task.Factory.StartNew(() => 
            {
                try
                {
                    productos = controller.getProductos(claveProducto);
                }
                catch (Exception ex)
                {
                            MessageBox.Show("Ex: " + ex, "Sylania",MessageBoxButton.OK, MessageBoxImage.Error);
                }
            })
            .ContinueWith((Task prevTask) => 
            {
            // Runs whether or not the lookup failed, so Loading is always reset to false.
            datagridProductos.ItemsSource = productos;
            if (productos != null && productos.Count > 0)
            {
                datagridProductos.SelectedIndex = 0;
                datagridProductos.Focus();
            }
                Loading = false;
            }, scheduler);
        }
        #region Boton_Click
        private void btnSuccess_Click(object sender, RoutedEventArgs e)
        {
            if (datagridProductos.SelectedItem == null)
            {
                MessageBox.Show("Seleccione un producto para realizar esta acción");
                return;
            }
            SelectedItem = datagridProductos.SelectedItem as ProductoOrdenCompra;
            // Prices are reloaded for the chosen row on accept, so the caller gets them even if
            // the listing did not carry them.
            SelectedItem.Precios = controller.setPrecios(SelectedItem.Clave);
            this.DialogResult = true;
        }
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }
        #endregion
        #region Notifers
        public void notify(String propName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }
        public ProductoOrdenCompra SelectedItem
        {
            get;
            set;
        }
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged only when the value actually changes.
        /// </summary>
        public bool Loading
        {
            get { return loading; }
            set
            {
                if (value != loading)
                {
                    loading = value;
                    notify("Loading");
                }
            }
        }
        #endregion
    }
}
