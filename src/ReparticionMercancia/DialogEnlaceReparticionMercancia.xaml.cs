/*
 * A modal dialog that picks a supplier and one or more of its purchase orders. The supplier comes
 * from a prefilled key, a key confirmed with Enter or Tab, or the supplier search dialog. Each
 * path sets Proveedor and fills datagridCompras with that supplier's orders from the controller.
 * Accept loads the products of every selected order into OrdenesCompra and closes with
 * DialogResult true, after which the caller reads Proveedor and OrdenesCompra. The controller
 * exists only after Loaded, so key lookups cannot run earlier.
 */
using Controller.FaseII;
using Model.Concrete;
using Model.Entities;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Sylania.ReparticionMercancia
{
    /// <summary>
    /// Interaction logic for DialogEnlaceReparticionMercancia.xaml
    /// </summary>
    public partial class DialogEnlaceReparticionMercancia : Window
    {
        private EnlaceDocumentosReparticionMercanciaController controller;
        private string claveDefault;

        public DialogEnlaceReparticionMercancia(string claveDefault = "")
        {
            InitializeComponent();
            this.claveDefault = claveDefault;
            this.Loaded += DialogEnlaceDocumentos_Loaded;
        }

        private void DialogEnlaceDocumentos_Loaded(object sender, RoutedEventArgs e)
        {
            if (controller == null)
                controller = new EnlaceDocumentosReparticionMercanciaController(new SqlProveedorRepository(), new SqlOrdenCompraRepository(null));

            // With an empty default key the dialog opens blank and waits for input.
            if (!string.IsNullOrEmpty(claveDefault))
            {
                txtClaveProveedor.Text = claveDefault;
                txtClaveProveedor.Focus();
                loadDocuments(claveDefault);
            }
                
        }

        /// <summary>
        /// Busca un proveedor en cuanto se ingresa su clave.
        /// </summary>
        private void txtClaveProveedor_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Tab)
            {
                TextBox txtClaveDepartamento = sender as TextBox;
                string claveProveedor = txtClaveDepartamento.Text;
                loadDocuments(claveProveedor);
            }
        }

        private void loadDocuments(string claveProveedor)
        {
            // An unknown key does nothing, so Proveedor and the grid keep their previous values.
            bool proveedorExiste = controller.existProveedor(claveProveedor);

            if (proveedorExiste)
            {
                Proveedor = controller.getProveedor(claveProveedor);
                buscarOrdenesPorProveedor();
            }
        }

        private void btnAceptar_Click(object sender, RoutedEventArgs e)
        {
            if (datagridCompras.SelectedItems.Count > 0)
            {
                // OrdenesCompra is rebuilt on each accept; before a successful accept it stays
                // null.
                OrdenesCompra = new List<OrdenCompra>();
                foreach (OrdenCompra item in datagridCompras.SelectedItems)
                {
                    // Each selected order gets its products looked up by its Folio as text before
                    // it is added, so every returned order carries its products.
                    item.Productos = controller.getProductosBy(item.Folio.ToString());
                    OrdenesCompra.Add(item);
                }
                // Setting DialogResult on a modal window closes it and makes ShowDialog return
                // true.
                DialogResult = true;
            }
            else
            {
                MessageBox.Show("Debe seleccionar una orden de compra para realizar esta acción", 
                    "Fenix",MessageBoxButton.OK,MessageBoxImage.Exclamation);
            }
        }

        private void btnCancelar_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        private void btnSearchProveedor_Click(object sender, RoutedEventArgs e)
        {
            Sylania.Proveedor.DialogProveedor dialog = new Sylania.Proveedor.DialogProveedor();
            bool? result = dialog.ShowDialog();
            // If the search dialog is dismissed, the current supplier and orders stay as they
            // were.
            if (result.HasValue && result.Value == true)
            {
                Proveedor = dialog.ItemSeleccionado;
                txtClaveProveedor.Text = Proveedor.Clave;
                buscarOrdenesPorProveedor();
            }
        }

        private void buscarOrdenesPorProveedor()
        {
            // Every supplier-selection path ends here, replacing the grid contents with the orders
            // found for Proveedor.Clave.
            List<OrdenCompra> ordenesCompra = controller.getDocumentosPorProveedor(Proveedor.Clave);
            datagridCompras.ItemsSource = ordenesCompra;
        }

        public Model.Entities.Proveedor Proveedor { get; internal set; }

        public List<OrdenCompra> OrdenesCompra { get; internal set; }
    }


}
