/*
 * Edits one purchase document in WPF. Reset either starts a new document, taking the next folio
 * and the warehouse from the controller, or, when VMCompraSae was assigned beforehand, loads its
 * line items and observations and locks the form. In both cases it rebuilds the line-item grid,
 * which shares the same view model and calls back into addProduct. Save runs a chain of modal
 * steps (unassigned-line cleanup, observations, totals) before the controller persists and the PDF
 * is printed. The supplier comes from a typed key or from the second purchase type's
 * linked-documents dialog, and isSelectedProveedor records whether one was applied so that
 * LostFocus does not reopen the search.
 */
using Sylania.Helpers;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Model.Entities;
using Sylania.Orden;
using Controller.FaseII;
using Sylania.ViewModel;
using System.Linq;

namespace Sylania.CatalogoCompras {
    public partial class UCFormCompra : UserControl {

        UCDataGridPartidasDocumentoCompra ucPartidas;
        ComprasController controller;
        /// <summary>
        /// Set once the host window starts closing, so TextBoxProveedor_LostFocus skips validation
        /// and does not show message boxes during shutdown.
        /// </summary>
        bool IsClosing { get; set; }
        /// <summary>
        /// Cleared on every key press in the supplier box and set only when a supplier is applied;
        /// LostFocus opens the search dialog while it is still false.
        /// </summary>
        public bool isSelectedProveedor { get; set; }
        /// <summary>
        /// When this is assigned before the control loads, Reset treats the document as an existing
        /// one and shows it read-only.
        /// </summary>
        public VMCompraSae VMCompraSae { get; set; }

        /// <summary>
        /// Column positions in the line-item grid, handed to it on every Reset.
        /// </summary>
        int INDEX_COLUMN_CANT = 0;
        int INDEX_COLUMN_PRODUCT = 1;
        int INDEX_COLUMN_DESCUENTO = 3;
        int INDEX_COLUMN_END = 6;

        public UCFormCompra(ComprasController controller) {
            InitializeComponent();
            this.controller = controller;

            // Reset waits for Loaded because Window.GetWindow needs the control to be inside a
            // window. Loaded fires again whenever the control re-enters a visual tree, so Reset
            // and the Closing subscription run again then.
            Loaded += UCFormCompra_Loaded;
        }

        void UCFormCompra_Loaded(object sender, RoutedEventArgs e) {
            Reset();
            Window window = Window.GetWindow(this);
            window.Closing += Window_Closing;
        }

        void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
            IsClosing = true;
        }

        public void Reset() {

            // A null view model means a new document; otherwise its existing data is loaded and
            // editing is disabled.
            if(VMCompraSae == null) {
                VMCompraSae = new ViewModel.VMCompraSae();
                VMCompraSae.CompraSae.Folio = controller.getFolioConsecutivo();
                VMCompraSae.CompraSae.NumeroAlmacen = controller.getNumeroAlmacen();
                mainGrid.IsEnabled = true;
            } else {
                setPartidas();
                setObservaciones();
                mainGrid.IsEnabled = false;
                // The warehouse is taken from the first line item, and is 0 when there are no
                // items or the document is missing.
                VMCompraSae.CompraSae.NumeroAlmacen =  VMCompraSae?.DocumentoSae?.Partidas?.FirstOrDefault()?.NumeroAlmacen ?? 0;

            }

            DataContext = VMCompraSae.CompraSae;
            DataContext = VMCompraSae.CompraSae;

            // A fresh grid is built on each Reset over the same view model, so the grid's edits
            // land directly in VMCompraSae.
            ucPartidas = new UCDataGridPartidasDocumentoCompra {
                TipoPartida = TipoPartidaCompra.C,
                VmDocumentoSae = VMCompraSae,
                INDEX_COLUMN_CANT = INDEX_COLUMN_CANT,
                INDEX_COLUMN_PRODUCT = INDEX_COLUMN_PRODUCT,
                INDEX_COLUMN_DESCUENTO = INDEX_COLUMN_DESCUENTO,
                INDEX_COLUMN_END = INDEX_COLUMN_END,
                ActionNuevoProducto = addProduct,
            };

            // The grid of the previous document is replaced.
            gridPartidas.Children.Clear();
            gridPartidas.Children.Add(ucPartidas);
        }

        /// <summary>
        /// Returns true only when the controller saved the document. Declining any intermediate
        /// dialog returns false with nothing saved. Documents in update mode are never saved and
        /// only get a warning.
        /// </summary>
        public bool Save() {
            var result = false;
            if(canSave()) {
                // The grid handles line items without a product and reports whether to go on;
                // false aborts the save.
                if(!ucPartidas.quitarPartidasNoAsignadasYContinuar()) {
                    return false;
                }

                // The observation dialog edits CompraSae.Observacion in place, and a false result
                // aborts the save.
                var result_obs = DialogObservaciones.showDialogObservacion(VMCompraSae.CompraSae.Observacion, Window.GetWindow(this));
                if(result_obs) {

                    DialogTotalCompra dialog = new DialogTotalCompra(VMCompraSae.CompraSae);
                    dialog.Owner = Window.GetWindow(this);
                    bool? resultDialog = dialog.ShowDialog();
                    if(resultDialog == true) {
                        var docSae = VMCompraSae.CompraSae;
                        result = controller.save(docSae);
                        if(result) {

                            // Printing runs only after a successful save, and its own errors are
                            // caught inside imprimirCompra, so Save still returns true.
                            imprimirCompra();

                        } else {
                            var log = controller.getLog();
                            MessageBox.Show(string.Format("No se pudo guardar la compra. Error: {0}", log), "Fenix", MessageBoxButton.OK, MessageBoxImage.Warning);
                        }
                    }
                }
            }
            else
                MessageBox.Show("Opcion deshabilitada. No se pueden realizar cambios.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Warning);
            return result;
        }

        /// <summary>
        /// Delegates to the controller with the session user and reads the controller log to
        /// explain a failure.
        /// </summary>
        public bool Cancel() {
            var result = false;
            var compraSae = VMCompraSae.CompraSae;
            var usuario = SingletonSession.Usuario;

            result = controller.cancel(compraSae, usuario);
            var log = controller.getLog();

            if(!result) {
                MessageBox.Show(string.Format("Error: {0}",log), "Fenix", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            return result;
        }

        /// <summary>
        /// Documents opened in update mode are read-only, so saving is refused for them.
        /// </summary>
        private bool canSave() {
            return !VMCompraSae.IsModeUpdate;
        }

        /// <summary>
        /// Purchase type index 0 picks a supplier from the catalog dialog. Index 1 opens the linked
        /// purchase-order dialog for the supplier key in the DataContext. Any other index does
        /// nothing.
        /// </summary>
        private void btnSearchProveedor_Click(object sender, RoutedEventArgs e) {

            if(cbTipoCompra.SelectedIndex == 0) {
                Proveedor.DialogProveedor dialog = new Proveedor.DialogProveedor();
                dialog.Owner = Window.GetWindow(this);
                bool? resultDialog = dialog.ShowDialog();
                if(resultDialog == true) {
                    VMCompraSae.addProveedor(dialog.ItemSeleccionado);
                    isSelectedProveedor = true;
                }
            }

            if(cbTipoCompra.SelectedIndex == 1) {

                var sender_as_button = sender as Button;
                var sender_as_uc = sender as UserControl;
                // The sender is the button when clicked, or the control itself when called from
                // the key and focus handlers. Either way the supplier key is read from its
                // DataContext, the CompraSae set by Reset, taken as AltaCompraSae.
                var vm = (sender_as_button ?? (FrameworkElement)sender_as_uc).DataContext as AltaCompraSae;

                DialogEnlaceDocumentosCompra dialog = new DialogEnlaceDocumentosCompra(vm.ClaveProveedor);
                dialog.Owner = Window.GetWindow(this);
                bool? resultDialog = dialog.ShowDialog();
                if(resultDialog == true) {
                    VMCompraSae.addProveedor(dialog.Proveedor);
                    // Besides the supplier, the chosen purchase orders are added to the document.
                    VMCompraSae.addCompras(dialog.OrdenesCompra);
                    isSelectedProveedor = true;

                }

            }

            // The key handler passes its own KeyEventArgs here, so this leaves that key event
            // unhandled.
            e.Handled = false;
        }

        private void btnSearchEsquema_Click(object sender, RoutedEventArgs e) {
            Esquema.DialogEsquema dialog = new Esquema.DialogEsquema();
            dialog.Owner = Window.GetWindow(this);
            bool? resultDialog = dialog.ShowDialog();
            if(resultDialog == true) {
                Model.Entities.Esquema esquema = dialog.ItemSeleccionado;
                int esqTemp = 0;
                // A scheme whose key is not numeric leaves Esquema unchanged; a key of "12" sets
                // it to 12.
                if(int.TryParse(esquema.Clave, out esqTemp))
                    VMCompraSae.CompraSae.Esquema = esqTemp;
            }
        }

        /// <summary>
        /// Writes the PDF through the controller and, on success, shows it in a modal viewer. Its
        /// error message still says the document was generated, because it is called after a
        /// successful save.
        /// </summary>
        public void imprimirCompra() {
            try {
                var path = getPath();
                var res = controller.printPdf(VMCompraSae.CompraSae, path);
                if(res) {
                    var windowPdf = new Reports.HostPdf(path);
                    windowPdf.Owner = Window.GetWindow(this);

                    windowPdf.ShowDialog();
                }
            } catch(Exception ex) {
                MessageBox.Show($"Documento generado con éxito. Pero hubo un error al imprimir. Detalles del error: {ex}");
            }
        }

        /// <summary>
        /// Only saved documents (update mode) can be reprinted, using the same path formula as the
        /// first print.
        /// </summary>
        public void reimprimir() {
            try {

                if(VMCompraSae.IsModeUpdate) {
                    var path = getPath();
                    var resl = controller.printPdf(VMCompraSae.CompraSae, path);
                    if(resl) {
                        var windowPdf = new Reports.HostPdf(path);
                        windowPdf.Owner = Window.GetWindow(this);

                        windowPdf.ShowDialog();
                    }
                }
                else
                    MessageBox.Show("Opción no disponible.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Warning);
            } catch(Exception ex) {
                MessageBox.Show(string.Format("Error al generar pdf. {0}", ex), "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }


        private void setPartidas() {
            // Line items are looked up by the document's folio.
            var partidas = controller.getPartidasBy(VMCompraSae.CompraSae.Folio);
            VMCompraSae.addPartidas(partidas.ToList());
        }

        private void setObservaciones() {
            controller.setObservaciones(VMCompraSae.CompraSae);
        }

        private string getPath() {
            var rutas = SettingsModuloCompra.getPathCompras();
            // The folio is trimmed so that padding spaces do not reach the file name: the prefix
            // followed by " 42" gives prefix42.pdf.
            var nombre = String.Format("{0}{1}.pdf", SettingsModuloCompra.getNombreArchivoCompras(), VMCompraSae.CompraSae.Folio.Trim());
            var path = System.IO.Path.Combine(rutas, nombre);
            return path;
        }

        /// <summary>
        /// Any key clears isSelectedProveedor, so changing the text forces the supplier to be
        /// applied again.
        /// </summary>
        private void txtProveedor_KeyDown(object sender, KeyEventArgs e) {
            var txtBox = sender as TextBox;
            var text = txtBox.Text;
            isSelectedProveedor = false;

            // Once the box holds more than 10 characters, further keys are marked handled so the
            // box ignores them. Return and Tab are still processed below.
            if(text.Count() > 10) {
                e.Handled = true;
            }

            if(e.Key == Key.Return || e.Key == Key.Tab) {
                // For "Directa" the key is validated immediately: an invalid key clears the box,
                // and a valid one loads the supplier and flags it as selected.
                if(cbTipoCompra.Text.Equals("Directa")) {
                    var result = controller.existProveedor(text);
                    if(!result) {
                        MessageBox.Show(string.Format("La Clave del proveedor '{0}' no es válida.", text),"Fenix",MessageBoxButton.OK, MessageBoxImage.Warning);
                        txtBox.Text = "";
                        e.Handled = false;
                    } else {
                        var proveedor = controller.getProveedor(text);
                        VMCompraSae.addProveedor(proveedor);
                        isSelectedProveedor = true;
                    }
                } else {
                    e.Handled = false;
                    // In linked mode Enter or Tab opens the linked-document dialog instead of
                    // validating the key here, with the key just typed.
                    VMCompraSae.CompraSae.ClaveProveedor = text;
                    btnSearchProveedor_Click(this, e);
                }
            }

        }

        /// <summary>
        /// Validates the typed key whenever the box loses focus. An invalid key, including empty
        /// text, clears the box and pulls focus back. A valid key that was never applied opens the
        /// search dialog.
        /// </summary>
        private void TextBoxProveedor_LostFocus(object sender, RoutedEventArgs e) {
            if(IsClosing) return;
            var textbox = sender as TextBox;
            var text = textbox.Text;


            var result = controller.existProveedor(text);
            if(!result) {
                MessageBox.Show(string.Format("La Clave del proveedor '{0}' no es válida.", text),"Fenix",MessageBoxButton.OK,MessageBoxImage.Warning);
                textbox.Text = "";
                // Focus is queued on the dispatcher because a Focus call made inside LostFocus
                // would be overridden by the focus change still in progress.
                textbox.Dispatcher.BeginInvoke(new Action(() => textbox.Focus()));
            } else {
                if(!isSelectedProveedor)
                    btnSearchProveedor_Click(this, e);
            }
        }

        private void setObservacionePartida(Observacion observacion) {
            if(observacion != null) {
                DialogObservaciones.showDialogObservacion(observacion, Window.GetWindow(this));
            }
        }

        private void btnAddProduct_Click(object sender, RoutedEventArgs e) {
            addProduct();
        }

        /// <summary>
        /// Runs from the button and from the grid's ActionNuevoProducto. The current last line must
        /// hold a valid product; its observation dialog is shown before a new blank line is
        /// appended.
        /// </summary>
        private void addProduct() {
            if(VMCompraSae.ValidLastProduct()) {
                IDocumentoBaseCompra_Partida last = VMCompraSae.CompraSae.Partidas.LastOrDefault();
                setObservacionePartida(last?.Observacion);

                VMCompraSae.addProducto();
            } else {
                MessageBox.Show("Debe asignar un producto valido al ultimo registro", "Fenix", MessageBoxButton.OK, MessageBoxImage.Warning);
                // Selects the invalid last line so the user can correct it.
                ucPartidas.SelectLastPartida();
            }
        }
    }
}
