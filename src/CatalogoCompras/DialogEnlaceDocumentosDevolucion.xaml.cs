/*
 * Modal picker for returns. The user supplies a supplier key by typing it (Enter or Tab) or by
 * choosing through DialogProveedor, the grid fills with that supplier's AltaCompraSae documents,
 * and Accept copies the selected rows into Compras. Unlike the purchase-order picker, it takes no
 * default key and loads no products for the chosen documents. The controller is created on the
 * first Loaded event, which both lookup handlers rely on.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Sylania.CatalogoCompras
{
    /// <summary>
    /// Interaction logic for DialogEnlaceDocumentosDevolucion.xaml
    /// </summary>
    public partial class DialogEnlaceDocumentosDevolucion : Window
    {
        private Controller.FaseII.EnlaceDocumentosDevolucionController controller;

        public Model.Entities.Proveedor Proveedor { get; set; }
        public List<Model.Entities.AltaCompraSae> Compras { get; internal set; }

        public DialogEnlaceDocumentosDevolucion()
        {
            InitializeComponent();
            this.Loaded += DialogEnlaceDocumentos_Loaded;
        }

        private void DialogEnlaceDocumentos_Loaded(object sender, RoutedEventArgs e)
        {
            // The controller is created once, on the first Loaded event; later Loaded events keep
            // the same instance.
            if (controller == null)
            {
                controller = new Controller.FaseII.EnlaceDocumentosDevolucionController(
                    new Model.Concrete.SqlProveedorRepository(),
                    new Model.Concrete.SqlAltaCompraSaeRepository());
            }
        }

        private void txtClaveProveedor_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Tab)
            {
                var textBox = (sender as TextBox);
                string cveProv = textBox.Text;

                // A key that does not exist leaves the current supplier and grid as they were,
                // with no message.
                var result = controller.existProveedor(cveProv);
                if (result)
                {
                    this.Proveedor = controller.getProveedor(cveProv);
                    buscarOrdenesPorProveedor();
                }
            }
        }

        private void btnAceptar_Click(object sender, RoutedEventArgs e)
        {
            if (datagridCompras.SelectedItems.Count > 0)
            {
                // Rebuilt on every Accept from the grid's own item objects, in selection order.
                this.Compras = new List<Model.Entities.AltaCompraSae>();

                foreach (Model.Entities.AltaCompraSae item in datagridCompras.SelectedItems)
                {
                    this.Compras.Add(item);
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
                // Proveedor must be set before buscarOrdenesPorProveedor, which reads its Clave.
                this.Proveedor = dialogProveedor.ItemSeleccionado;
                txtClaveProveedor.Text = this.Proveedor.Clave;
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
