/*
 * Edits one purchase-return document and follows the purchase form's structure. Reset either
 * starts a new return with the next folio and warehouse, or loads the lines of a pre-assigned view
 * model and locks the form, and then rebuilds the line grid as type D. Save runs line cleanup,
 * observations and the totals dialog, copies the return type from the combo box, persists the
 * return and prints it. A "Directa" return takes its supplier by key. The other type links
 * purchases through a dialog and then locks the type combo. addNuevoProducto adds lines only when
 * the view model reports a direct return.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Model.Entities;
using Sylania.Helpers;
using Sylania.Orden;
using Controller.FaseII;
using Sylania.ViewModel;
using System.Linq;

namespace Sylania.CatalogoCompras {
    public partial class UCFormDevoluciones : UserControl {

        UCDataGridPartidasDocumentoCompra ucPartidas;
        ComprasDevolucionesController controller;

        /// <summary>
        /// Assigning this before the control loads makes Reset open the return as an existing,
        /// read-only document.
        /// </summary>
        public VMCompraDevolucionSae VMDevolucionSae { get; set; }
        /// <summary>
        /// Column positions in the line-item grid, passed to it on every Reset.
        /// </summary>
        int INDEX_COLUMN_CANT = 0;
        int INDEX_COLUMN_PRODUCT = 1;
        int INDEX_COLUMN_DESCUENTO = 3;
        int INDEX_COLUMN_END = 6;

        public UCFormDevoluciones(ComprasDevolucionesController controller) {
            InitializeComponent();
            this.controller = controller;

            Loaded += UCFormCompra_Loaded;
        }

        void UCFormCompra_Loaded(object sender, RoutedEventArgs e) {
            Reset();
        }

        public void Reset() {

            if(VMDevolucionSae == null) {
                VMDevolucionSae = new VMCompraDevolucionSae();
                VMDevolucionSae.DevolucionSae.FolioDevolucion = controller.getFolioConsecutivo();
                VMDevolucionSae.DevolucionSae.NumeroAlmacen = controller.getNumeroAlmacen();
                // A new return leaves the type combo enabled, so the user can choose direct or
                // linked before picking a supplier.
                cbTipoDevolucion.IsEnabled = true;
                mainGrid.IsEnabled = true;
            } else {
                setPartidas();
                mainGrid.IsEnabled = false;
                // Maps the stored type text back to the combo: "Directa" gives index 0, and any
                // other value gives 1.
                cbTipoDevolucion.SelectedIndex = VMDevolucionSae.DevolucionSae.TipoDevolucion == "Directa" ? 0 : 1;
            }

            DataContext = VMDevolucionSae.DevolucionSae;
            DataContext = VMDevolucionSae.DevolucionSae;

            // The grid is rebuilt over the same view model with TipoPartida D, and it calls
            // addNuevoProducto to add lines.
            ucPartidas = new UCDataGridPartidasDocumentoCompra {
                TipoPartida = TipoPartidaCompra.D,
                VmDocumentoSae = VMDevolucionSae,
                INDEX_COLUMN_CANT = INDEX_COLUMN_CANT,
                INDEX_COLUMN_PRODUCT = INDEX_COLUMN_PRODUCT,
                INDEX_COLUMN_DESCUENTO = INDEX_COLUMN_DESCUENTO,
                INDEX_COLUMN_END = INDEX_COLUMN_END,
                ActionNuevoProducto = addNuevoProducto,
            };
            gridPartidas.Children.Clear();
            gridPartidas.Children.Add(ucPartidas);
        }

        /// <summary>
        /// Returns true only when the controller saved the return. Declining any dialog returns
        /// false with nothing saved, and update mode only shows a warning.
        /// </summary>
        public bool Save() {
            var result = false;
            if(canSave()) {
                if(!ucPartidas.quitarPartidasNoAsignadasYContinuar()) {
                    return false;
                }

                var result_obs = DialogObservaciones.showDialogObservacion(VMDevolucionSae.DevolucionSae.Observacion, Window.GetWindow(this));
                
                if(result_obs) {
                    DialogTotalDevolucion dialog = new DialogTotalDevolucion(VMDevolucionSae.DevolucionSae);
                    dialog.Owner = Window.GetWindow(this);
                    bool? resultDialog = dialog.ShowDialog();
                    if(resultDialog == true) {
                        // The stored type is the combo's visible text, copied just before saving
                        // so the final selection is what gets persisted.
                        VMDevolucionSae.DevolucionSae.TipoDevolucion = cbTipoDevolucion.Text;
                        result = controller.save(VMDevolucionSae.DevolucionSae);
                        if(result) {

                            // Print errors are caught inside imprimirDevolucion, so a saved return
                            // still yields true.
                            imprimirDevolucion();

                        } else {
                            var log = controller.getLog();
                            MessageBox.Show(string.Format("No se pudo guardar la devolucion. Error: {0}", log), "Fenix",MessageBoxButton.OK,MessageBoxImage.Warning);
                        }
                    }
                }
            }
            else
                MessageBox.Show("Opcion deshabilitada. No se pueden realizar cambios.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Warning);
            return result;
        }

        /// <summary>
        /// A failure shows a message only when the controller log has text; a failure with an empty
        /// log returns false silently.
        /// </summary>
        public bool Cancel() {
            var result=false;
            var devolucionSae = VMDevolucionSae.DevolucionSae;
            var usuario = SingletonSession.Usuario;

            result = controller.cancel(devolucionSae, usuario);
            var log = controller.getLog();

            if(!string.IsNullOrEmpty(log) && !result) {
                MessageBox.Show(string.Format("Error: {0}", log), "Fenix", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            return result;
        }

        /// <summary>
        /// Existing returns opened in update mode cannot be saved.
        /// </summary>
        private bool canSave() {
            return !VMDevolucionSae.IsModeUpdate;
        }

        private void setPartidas() {
            // Line items are loaded by FolioDevolucion.
            var partidas = controller.getPartidasBy(VMDevolucionSae.DevolucionSae.FolioDevolucion);
            VMDevolucionSae.addPartidas(partidas.ToList());
        }

        /// <summary>
        /// Prints right after saving and opens the PDF in a modal viewer when the controller
        /// reports success.
        /// </summary>
        public void imprimirDevolucion() {
            try {
                var path = getPath();
                var res = controller.printPdf(VMDevolucionSae.DevolucionSae, path);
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
        /// Reprinting is offered only for saved returns (update mode) and rebuilds the file at the
        /// same path.
        /// </summary>
        public void reimprimir() {
            try {

                if(VMDevolucionSae.IsModeUpdate) {
                    var path = getPath();
                    var resl = controller.printPdf(VMDevolucionSae.DevolucionSae, path);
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

        private string getPath() {
            var rutas = SettingsModuloCompra.getPathDevoluciones();
            // Trimming the folio keeps padding spaces out of the file name, e.g. the prefix
            // followed by " 7" gives prefix7.pdf.
            var nombre = String.Format("{0}{1}.pdf", SettingsModuloCompra.getNombreArchivoDevoluciones(), VMDevolucionSae.DevolucionSae.FolioDevolucion.Trim());
            var path = System.IO.Path.Combine(rutas, nombre);
            return path;
        }

        /// <summary>
        /// A supplier must be set before lines can be added. Exceptions from adding are shown as a
        /// message instead of propagating.
        /// </summary>
        private void btnAddProduct_Click(object sender, RoutedEventArgs e) {
            try {
                if(VMDevolucionSae.DevolucionSae.Proveedor == null) {
                    MessageBox.Show("Seleccione un proveedor para realizar esta acción. Escriba el proveedor y presione enter", "Fenix", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
                addNuevoProducto();
            } catch(Exception ex) {
                MessageBox.Show("Error: " + ex);
            }

        }

        /// <summary>
        /// The last line must hold a valid product, and its observation dialog is shown through the
        /// grid. A new line is then added only for a direct return; linked returns keep only the
        /// lines that came from the linked purchases.
        /// </summary>
        private void addNuevoProducto() {

            if(VMDevolucionSae.ValidLastProduct()) {
                IDocumentoBaseCompra_Partida last = VMDevolucionSae.DevolucionSae.Partidas.LastOrDefault();
                ucPartidas.setObservacionePartida(last?.Observacion);
                if(esDevolucionDirecta()) {
                    VMDevolucionSae.addProducto();
                } else {
                    MessageBox.Show("No se puede agregar mas partidas a este documento.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Warning);

                }

            } else {
                MessageBox.Show("Debe asignar un producto valido al ultimo registro", "Fenix", MessageBoxButton.OK, MessageBoxImage.Warning);
                ucPartidas.SelectLastPartida();
            }
        }

        private bool esDevolucionDirecta() {
            var esDevolucionDirecta = VMDevolucionSae.esDevolucionDirecta();
            return esDevolucionDirecta;
        }

        /// <summary>
        /// Keys beyond 10 characters are swallowed. Return or Tab in "Directa" mode validates the
        /// key, and for a valid one loads the supplier and moves focus on Return. In the other mode
        /// Return or Tab opens the linked-purchases dialog.
        /// </summary>
        private void txtProveedor_KeyDown(object sender, KeyEventArgs e) {
            var txtBox = sender as TextBox;
            var text = txtBox.Text;
            if(text.Count() > 10) {
                e.Handled = true;
            }

            if(e.Key == Key.Return || e.Key == Key.Tab) {
                if(cbTipoDevolucion.Text.Equals("Directa")) {
                    var result = controller.existProveedor(text);
                    if(!result) {
                        MessageBox.Show(string.Format("La Clave del proveedor '{0}' no es válida.", text),"Fenix",MessageBoxButton.OK, MessageBoxImage.Warning);
                        txtBox.Text = "";
                    } else {
                        var proveedor = controller.getProveedor(text);
                        VMDevolucionSae.addProveedor(proveedor);
                        // Only Return moves focus here, because Tab already moves focus through
                        // normal keyboard navigation.
                        MoveNextToEnter_KeyDown(sender, e);
                    }
                } else {
                    // The typed text is not used in this branch; the linked-purchases dialog
                    // supplies both the supplier and the purchases.
                    btnSearchProveedor_Click(sender, e);
                }
            }
        }

        private void setObservacionePartida(Observacion observacion) {
            if(observacion != null) {
                DialogObservaciones.showDialogObservacion(observacion, Window.GetWindow(this));
            }
        }

        /// <summary>
        /// Index 0 picks a supplier from the catalog. Index 1 links purchases and then locks the
        /// type combo, so the type cannot change while linked purchases are loaded.
        /// </summary>
        private void btnSearchProveedor_Click(object sender, RoutedEventArgs e) {

            if(cbTipoDevolucion.SelectedIndex == 0) {
                Proveedor.DialogProveedor dialog = new Proveedor.DialogProveedor();
                dialog.Owner = Window.GetWindow(this);
                bool? resultDialog = dialog.ShowDialog();
                if(resultDialog == true) {
                    VMDevolucionSae.addProveedor(dialog.ItemSeleccionado);
                }
            }

            if(cbTipoDevolucion.SelectedIndex == 1) {

                DialogEnlaceDocumentosDevolucion dialog = new DialogEnlaceDocumentosDevolucion();
                dialog.Owner = Window.GetWindow(this);
                bool? resultDialog = dialog.ShowDialog();
                if(resultDialog == true) {
                    VMDevolucionSae.addProveedor(dialog.Proveedor);
                    VMDevolucionSae.addCompras(dialog.Compras);
                    cbTipoDevolucion.IsEnabled = false;
                }

            }
        }

        /// <summary>
        /// Moves focus to the next control by tab index on Return. Nothing happens when the sender
        /// is not a Control.
        /// </summary>
        private void MoveNextToEnter_KeyDown(object sender, KeyEventArgs e) {
            if(e.Key == Key.Return) {
                var con = sender as Control;
                if(con == null)
                    return;
                con.MoveNextByTabIndex(e);
            }
        }
    }
}
