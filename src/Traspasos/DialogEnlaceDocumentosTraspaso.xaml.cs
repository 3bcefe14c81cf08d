/*
 * Lets the user look up distribution documents by folio and pick one or more of them, returning
 * the picks with their line items loaded. A search runs when the dialog loads with a preset folio,
 * and again whenever Return or Tab is pressed in the folio box. Each search replaces the grid's
 * rows with the controller's results. Accepting fetches each selected document's products by its
 * folio, fills Reparticiones and closes the dialog with true. Cancelling closes it with false and
 * leaves Reparticiones null.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

using Model.Entities;
using Controller.FaseII;

namespace Sylania.Traspasos
{
    /// <summary>
    /// Interaction logic for DialogEnlaceDocumentosTraspaso.xaml
    /// </summary>
    public partial class DialogEnlaceDocumentosTraspaso : Window
    {
        /// <summary>
        /// Obtained on first load, so it is null until the Loaded event has fired; loadDocuments
        /// and the accept handler both depend on it.
        /// </summary>
        private EnlaceDocumentosTraspasoController controller = null;
        private string strToSearch = null;

        public DialogEnlaceDocumentosTraspaso(string strToSearch){
            InitializeComponent();
            this.Loaded += DialogEnlaceDocumentos_Loaded;
            this.strToSearch = strToSearch;
        }

        private void DialogEnlaceDocumentos_Loaded(object sender, RoutedEventArgs e)
        {

            if (controller == null)
            {
                controller = EnlaceDocumentosTraspasoController.getInstance();
            }

            if(!string.IsNullOrEmpty(strToSearch))
            {
                txtFolio.Text = strToSearch;
                loadDocuments(strToSearch);
            }

        }

        private void txtFolio_KeyDown(object sender, KeyEventArgs e)
        {
            if ((e.Key == Key.Return)||(e.Key == Key.Tab))
            {
                TextBox txtBox = sender as TextBox;
                string txtToSearch = txtBox.Text;
                loadDocuments(txtToSearch);
            }

            // Handled stays false, so after the search the key still does its normal work, such as
            // Tab moving focus.
            e.Handled = false;
        }

        private void loadDocuments(string folio)
        {
            List<AltaReparticionMercancia> lstAltaTraspasoSae = controller.getDocumentosBy(folio);
            datagridReparticiones.ItemsSource = lstAltaTraspasoSae;
        }

        public List<AltaReparticionMercancia> Reparticiones { get; internal set; }

        private void btnAceptar_Click(object sender, RoutedEventArgs e)
        {
            if (datagridReparticiones.SelectedItems.Count > 0)
            {
                Reparticiones = new List<AltaReparticionMercancia>();
                foreach (AltaReparticionMercancia reparticion in datagridReparticiones.SelectedItems)
                {
                    // Folio is turned into text by concatenating it with an empty string. The
                    // returned products are set on the same object the grid shows.
                    reparticion.Partidas = controller.getProductosBy(""+reparticion.Folio);
                    Reparticiones.Add(reparticion);
                }

                this.DialogResult = true;
            }
            else
            {
                MessageBox.Show("Debe seleccionar una orden de compra para realizar esta acción", "Sylania", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
            
        }

        private void btnCancelar_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }
    }
}
