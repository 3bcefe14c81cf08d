/*
 * A dialog for choosing one or more quotes of a single client for billing. The client is taken
 * from a typed key confirmed with Enter or Tab, which is checked with existCliente, or from the
 * DialogSelectorClientesSae picker. Either way Cliente is set and the grid is reloaded with that
 * client's quotes. The controller is created on Loaded from a client repository and a quote
 * repository. Accept requires at least one selected row, copies the selection into Cotizaciones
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
    /// Interaction logic for DialogEnlaceDocumentosFacturacionTipoC.xaml
    /// </summary>
    public partial class DialogEnlaceDocumentosFacturacionTipoC : Window
    {
        EnlaceDocumentosFacturacionTipoCController controller;
        public DialogEnlaceDocumentosFacturacionTipoC()
        {
            InitializeComponent();
            this.Loaded += DialogEnlaceDocumentos_Loaded;
        }

        void DialogEnlaceDocumentos_Loaded(object sender, RoutedEventArgs e)
        {
            // Created only on the first load; the key and search handlers below rely on it.
            if (controller == null)
            {
                controller = new EnlaceDocumentosFacturacionTipoCController(new
                SqlClienteSaeRepository(null),new SqlAltaCotizacionSaeRepository());
            }
        }
        private void txtClaveCliente_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Tab)
            {
                TextBox txtClave = sender as TextBox;
                string clave = txtClave.Text;
                // If the key is not found, nothing changes: the previous Cliente and grid contents
                // stay.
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
            if (datagridCotizaciones.SelectedItems.Count > 0)
            {
                // Rebuilt on every accept, so Cotizaciones holds exactly the current selection,
                // which may be several rows.
                Cotizaciones = new List<AltaCotizacionSae>();
                foreach (AltaCotizacionSae cotizacion in datagridCotizaciones.SelectedItems)
                {
                    Cotizaciones.Add(cotizacion);
                }
                DialogResult = true;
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
            // Closing the picker without a result counts as a cancel.
            if (result ?? false)
            {
                Cliente = dialog.ItemSeleccionado;
                // Keeps the key box in step with the client that was just chosen.
                txtClaveCliente.Text = Cliente.CLAVE;
                buscarOrdenesPorCliente();
            }
        }
        private void buscarOrdenesPorCliente()
        {
            // Assigning a new source replaces the rows and drops any earlier selection.
            List<AltaCotizacionSae> cotizaciones = controller.getDocumentosPorCliente(Cliente.CLAVE);
            datagridCotizaciones.ItemsSource = cotizaciones;
                
        }
        public ClienteSae Cliente
        {
            get;
            // Read by callers after the dialog closes; only this assembly can assign it.
            internal set;
        }
        public List<AltaCotizacionSae> Cotizaciones
        {
            get;
            internal set;
        }
    }
}
