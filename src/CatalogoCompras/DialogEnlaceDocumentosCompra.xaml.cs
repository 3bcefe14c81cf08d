/*
 * Modal picker that finds a supplier by key, lists that supplier's purchase orders and returns the
 * selected ones with their products loaded. The supplier comes either from the key typed into
 * txtClaveProveedor (Enter or Tab) or from DialogProveedor. In both cases
 * buscarOrdenesPorProveedor fills the grid from the Proveedor property. The controller is built on
 * the first Loaded event, so the key and search handlers depend on Loaded having run. Callers read
 * Proveedor and OrdenesCompra after ShowDialog returns true.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Sylania.CatalogoCompras
{
    /// <summary>
    /// Interaction logic for DialogEnlaceDocumentosCompra.xaml
    /// </summary>
    public partial class DialogEnlaceDocumentosCompra : Window
    {
        /// <summary>
        /// Optional supplier key from the caller. When it is non-empty, Loaded fills the text box
        /// and loads that supplier's orders straight away.
        /// </summary>
        private string claveDefault;
        private Controller.FaseII.EnlaceDocumentosCompraController controller;

        public Model.Entities.Proveedor Proveedor { get; internal set; }
        public List<Model.Entities.OrdenCompra> OrdenesCompra { get; internal set; }

        public DialogEnlaceDocumentosCompra(string claveDefault = "")
        {
            InitializeComponent();
            this.claveDefault = claveDefault;
            this.Loaded += DialogEnlaceDocumentos_Loaded;
        }

        private void DialogEnlaceDocumentos_Loaded(object sender, RoutedEventArgs e)
        {
            // The null check keeps a second Loaded event from replacing an existing controller.
            if (controller == null)
            {
                controller = new Controller.FaseII.EnlaceDocumentosCompraController(
                    new Model.Concrete.SqlProveedorRepository(),
                    new Model.Concrete.SqlOrdenCompraRepository(null));
            }

            if (!string.IsNullOrEmpty(this.claveDefault))
            {
                txtClaveProveedor.Text = this.claveDefault;
                txtClaveProveedor.Focus();
                loadDocuments(this.claveDefault);
            }
        }

        private void txtClaveProveedor_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Tab)
            {
                var textBox = (sender as TextBox);
                string cveProv = textBox.Text;
                loadDocuments(cveProv);
            }
        }

        private void loadDocuments(string claveProveedor)
        {
            // An unknown key does nothing, with no message. Proveedor and the grid keep their
            // previous values.
            var result = controller.existProveedor(claveProveedor);
            if (result)
            {
                this.Proveedor = controller.getProveedor(claveProveedor);
                buscarOrdenesPorProveedor();
            }
        }

        private void btnAceptar_Click(object sender, RoutedEventArgs e)
        {
            if (datagridCompras.SelectedItems.Count > 0)
            {
                // A new list is built on each Accept, so pressing it again does not duplicate
                // earlier orders.
                this.OrdenesCompra = new List<Model.Entities.OrdenCompra>();

                foreach (Model.Entities.OrdenCompra item in datagridCompras.SelectedItems)
                {
                    // Products are fetched only for selected orders, by folio as text. They are
                    // stored on the same objects the grid shows.
                    item.Productos = controller.getProductosBy(item.Folio.ToString());
                    this.OrdenesCompra.Add(item);
                }
                DialogResult = true;
            }
            else
                MessageBox.Show("Debe seleccionar una orden de compra para realizar esta acción", "Sylania", MessageBoxButton.OK, MessageBoxImage.Warning);
        }

        private void btnCancelar_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        private void btnSearchProveedor_Click(object sender, RoutedEventArgs e)
        {
            var dialogProveedor = new Sylania.Proveedor.DialogProveedor();
            var result = dialogProveedor.ShowDialog();

            if (result.HasValue && result.Value)
            {
                this.Proveedor = dialogProveedor.ItemSeleccionado;
                txtClaveProveedor.Text = this.Proveedor.Clave;
                // Proveedor is assigned before this call because buscarOrdenesPorProveedor reads
                // its Clave.
                buscarOrdenesPorProveedor();
            }
        }

        private void buscarOrdenesPorProveedor()
        {
            var compras = controller.getDocumentosPorProveedor(this.Proveedor.Clave);
            datagridCompras.ItemsSource = compras;
        }
    }
}
