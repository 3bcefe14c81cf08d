/*
 * A dialog for choosing one or more invoices of a single client to link to a return. The client
 * comes either from a typed key confirmed with Enter or Tab, which is checked with existCliente,
 * or from the DialogSelectorClientesSae picker. Both paths set Cliente and reload the grid with
 * that client's documents. The controller is built on Loaded from a client repository and an
 * invoice repository. Accept needs at least one selected row, copies the selection into Facturas
 * and returns true.
 */
using Controller.FaseII;
using Model.Abstract;
using Model.Concrete;
using Model.Entities;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Sylania.CatalogoFacturacion
{
    /// <summary>
    /// Interaction logic for DialogEnlaceDocumentosDevolucionFactura.xaml
    /// </summary>
    public partial class DialogEnlaceDocumentosDevolucionFactura : Window
    {
        EnlaceDocumentosDevolucionFacturacionController controller;
        public DialogEnlaceDocumentosDevolucionFactura()
        {
            InitializeComponent();
            this.Loaded += DialogEnlaceDocumentos_Loaded;
        }

        void DialogEnlaceDocumentos_Loaded(object sender, RoutedEventArgs e)
        {
            // Built once, on the first load; the key and search handlers depend on it.
            if (controller == null)
            {
                controller = new EnlaceDocumentosDevolucionFacturacionController(new
                SqlClienteSaeRepository(null),new SqlAltaFacturaSaeRepository());
            }
        }
        private void txtClaveCliente_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Tab)
            {
                TextBox txtClave = sender as TextBox;
                string clave = txtClave.Text;
                // An unknown key is ignored, so Cliente and the grid keep their previous contents.
                bool existe = controller.existCliente(clave);
                if (existe)
                {
                    Cliente = controller.getCliente(clave);
                    buscarOrdenesPorCliente();          
                }
            }
        }
        private void btnAceptar_Click(object sender, RoutedEventArgs e)
        {
            if (datagridFacturas.SelectedItems.Count > 0)
            {
                // A new list on each accept, so Facturas holds only the rows selected at that
                // moment, which may be several.
                Facturas = new List<AltaFacturaSae>();
                foreach (AltaFacturaSae factura in datagridFacturas.SelectedItems)
                {
                    Facturas.Add(factura);
                }
                this.DialogResult = true;
            }
            else
            {
                MessageBox.Show("Debe seleccionar una orden de compra para realizar esta acción", "Sylania",
               MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }
        private void btnCancelar_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }
        private void btnSearchCliente_Click(object sender, RoutedEventArgs e)
        {
            DialogSelectorClientesSae dialog = new DialogSelectorClientesSae();
            bool? result = dialog.ShowDialog();
            // A null result is treated the same as a cancel.
            if (result ?? false)
            {
                Cliente = dialog.ItemSeleccionado;
                // The box is kept showing the key of the client that was just picked.
                txtClaveCliente.Text = Cliente.CLAVE;
                buscarOrdenesPorCliente();
            }
        }
        private void buscarOrdenesPorCliente()
        {
            // Replaces the grid contents, so any earlier selection is dropped.
            List<AltaFacturaSae> facturas = controller.getDocumentosPorCliente(Cliente.CLAVE);
            datagridFacturas.ItemsSource = facturas;
                
        }
        public ClienteSae Cliente
        {
            get;
            // Callers read the outcome after the dialog closes; only code in this assembly can
            // assign it.
            internal set;
        }
        public List<AltaFacturaSae> Facturas
        {
            get;
            internal set;
        }
    }
}
