/*
 * Edits a stock transfer document held in VMTraspasoSae and saves, cancels or prints it through
 * the TraspasosController. An outgoing transfer has editable lines, while an incoming one is
 * read-only. On load, a new document gets its local warehouse, folio and branch from the
 * controller, while a preview only displays the existing document. Lines are entered with the
 * keyboard: Return moves from quantity to product, resolves the product by key or search dialog,
 * then moves to the next row or adds one. Saving validates the document, asks for remarks, saves
 * and then prints the PDF.
 */
using Sylania.CatalogoFacturacion;
using Sylania.Helpers;
using Sylania.Multialmacen;
using Sylania.Orden;
using Sylania.Reports;
using Sylania.ViewModel;
using Model.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Shapes;

using Controller.FaseII;

namespace Sylania.Traspasos
{
    /// <summary>
    /// Interaction logic for UCFormTraspasos.xaml
    /// </summary>
    public partial class UCFormTraspasos : UserControl
    {
        /// <summary>
        /// Supplied by the caller; every save, cancel, print and product lookup goes through it.
        /// </summary>
        private TraspasosController controller;

        /// <summary>
        /// When true, the document is only shown: Loaded leaves its data untouched, saving is
        /// refused, and printing is allowed without a save.
        /// </summary>
        public bool IsModePreview { get; set; }

        public bool IsSave { get; set; }

        public bool TipoSalida { set; get; }

        /// <summary>
        /// Must be set before the control loads, since Loaded reads TraspasoSae from it without a
        /// null check.
        /// </summary>
        public VMTraspasoSae VMTraspasoSae { set; get; }

        /// <summary>
        /// Display indexes of the grid columns used by keyboard navigation: quantity, product, and
        /// the last column that Return moves on from.
        /// </summary>
        private int INDEX_COLUMN_CANT = 0;
        private int INDEX_COLUMN_PRODUCT = 1;
        private int INDEX_COLUMN_END = 4; 

        public UCFormTraspasos(TraspasosController controller, bool tipoSalida = true)
        {
            InitializeComponent();
            this.controller = controller;
            this.TipoSalida = tipoSalida;
            this.Loaded += UCFormTraspasos_Loaded;

        }

        private void UCFormTraspasos_Loaded(object sender, RoutedEventArgs e)
        {
            if (!this.IsModePreview)
            {
                // An outgoing transfer takes the local warehouse as origin and enables editing. An
                // incoming one takes it as destination and keeps the grid, the product button and
                // the warehouse button disabled.
                if (TipoSalida)
                {
                    this.VMTraspasoSae.TraspasoSae.NumeroAlmacen = controller.getNumeroAlmacen();
                    lockActions(true);
                }
                else
                {
                    this.VMTraspasoSae.TraspasoSae.NumeroAlmacenDestino = controller.getNumeroAlmacen();
                    lockActions(false);
                }
                
                this.VMTraspasoSae.TraspasoSae.FolioDocumento = controller.getFolioConsecutivo();
                this.VMTraspasoSae.TraspasoSae.Sucursal = controller.getSucursal();
            }
            else
            {
                lockActions(false);
            }

            // TipoDocumento must match "Salida" or "Entrada" exactly to check a toggle; any other
            // value leaves both unchecked, and null throws.
            tbSalida.IsChecked = VMTraspasoSae.TraspasoSae.TipoDocumento.Equals("Salida");
            tbEntrada.IsChecked = VMTraspasoSae.TraspasoSae.TipoDocumento.Equals("Entrada");

            this.DataContext = VMTraspasoSae.TraspasoSae;
            refreshDatagrid();
        }

        public void refreshDatagrid()
        {

            // ItemsSource is cleared first because assigning the same list instance again would
            // not make the grid re-read it. Without this, lines added or removed directly on
            // Partidas would not show.
            dgProductos.ItemsSource = null;
            dgProductos.ItemsSource = VMTraspasoSae.TraspasoSae.Partidas;

        }

        private void lockActions(bool isLock)
        {
            // Passing true enables these controls and false disables them.
            btnSelectedAlmacen.IsEnabled = isLock;
            btnAddProduct.IsEnabled = isLock;
            dgProductos.IsEnabled = isLock;
        }

        public Boolean cancelSalida()
        {
            Boolean salidaCancelada = false;

            salidaCancelada = controller.cancelSalida(this.VMTraspasoSae.TraspasoSae);
            // On failure the controller's log text is shown to the user; the result is returned
            // either way.
            if (!salidaCancelada)
            {
                string log = controller.getLog();
                MessageBox.Show(String.Format("Error al cancelar traspaso: {0}", log), "Sylania", MessageBoxButton.OK, MessageBoxImage.Error);
            }

            return salidaCancelada;
        }
        

        public Boolean SaveSalida()
        {
            Boolean isSave = false;

            if (isValidForSave())
            {

                // Lines without a product must be dropped, with the user's consent, before an
                // outgoing transfer is saved; declining aborts the save.
                if (!quitarPartidasNoAsignadasYContinuar())
                {
                    return isSave;
                }

                Observacion observacion = new Observacion();
                Window owner = Window.GetWindow(this);

                // Cancelling the remarks dialog ends without saving and without a message, so
                // SaveSalida returns false.
                if (DialogObservaciones.showDialogObservacion(observacion, owner))
                {
                    this.VMTraspasoSae.TraspasoSae.Observaciones = observacion.Content;
                    isSave = controller.saveSalida(this.VMTraspasoSae.TraspasoSae);

                    if (isSave)
                    {
                        // A successful save prints straight away; imprimir allows printing only
                        // through this flag or in preview.
                        imprimir(true);
                    }
                    else
                    {
                        String log = controller.getLog();
                        MessageBox.Show(String.Format("Error al guardar traspaso: {0}", log), "Sylania", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
                
            }

            return isSave;
        }

        /// <summary>
        /// Follows the same flow as SaveSalida, except that lines without a product are not removed
        /// first.
        /// </summary>
        public Boolean SaveEntrada()
        {
            Boolean isSave = false;

            if (isValidForSave())
            {

                // Unlike an outgoing transfer, an incoming one offers the existing remarks.
                Observacion observacion = new Observacion() { Content = this.VMTraspasoSae.TraspasoSae.Observaciones};
                Window owner = Window.GetWindow(this);

                if (DialogObservaciones.showDialogObservacion(observacion, owner))
                {
                    this.VMTraspasoSae.TraspasoSae.Observaciones = observacion.Content;
                    isSave = controller.saveEntrada(this.VMTraspasoSae.TraspasoSae);

                    if (isSave)
                    {
                        imprimir(true);
                    }
                    else
                    {
                        String log = controller.getLog();
                        MessageBox.Show(String.Format("Error al guardar traspaso: {0}", log), "Sylania", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }

            }

            return isSave;
        }

        public void imprimir(Boolean isSaveSuccess = false)
        {
            // Printing is allowed in preview or right after a successful save; otherwise only a
            // warning appears.
            if (this.IsModePreview | isSaveSuccess)
            {
                // The PDF is always written to the same file, so each print replaces the previous
                // one. When printPdf reports failure, nothing is shown.
                String filename = getPath();
                bool isPrinted = controller.printPdf(this.VMTraspasoSae.TraspasoSae, filename);

                if (isPrinted)
                {
                    HostPdf hostPdf = new HostPdf(filename);
                    hostPdf.Owner = Window.GetWindow(this);
                    hostPdf.ShowDialog();
                }
            }
            else {
                MessageBox.Show("No puede realizar esta acción", "Sylania", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }

        /// <summary>
        /// Both checks run, so in preview with no destination the user sees two warnings in turn. A
        /// destination of zero or below counts as not selected; for an incoming transfer, Loaded
        /// sets it from the local warehouse.
        /// </summary>
        public Boolean isValidForSave()
        {
            Boolean result = true;


            if (this.VMTraspasoSae.TraspasoSae.NumeroAlmacenDestino <= 0)
            {
                MessageBox.Show("Seleccione el almacén de destino", "Sylania", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                result = false;
            }

            if (this.IsModePreview)
            {
                MessageBox.Show("No puede realizar esta acción.", "Sylania", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                result = false;
            }

            return result;
        }

        private void btnAddProduct_Click(object sender, RoutedEventArgs e)
        {
            // The LoadingRow handler is attached just before the line is added. The row generated
            // next gets focus on its quantity cell and enters edit mode, and the handler then
            // removes itself after that one row.
            if (this.VMTraspasoSae.ValidLastProduct())
            {
                dgProductos.LoadingRow += dgProductos_LoadingRow;
                this.VMTraspasoSae.addProducto();
            }
            else
            {
                MessageBox.Show("Debe asignar un producto valido al ultimo registro", "Sylania", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                // Otherwise the product cell of the last line is selected so the user can correct
                // it.
                int lastIndex = this.VMTraspasoSae.TraspasoSae.Partidas.Count-1;
                DataGridHelper.SelectCellByIndex(dgProductos, lastIndex, INDEX_COLUMN_PRODUCT);
            }
        }

        private void dgProductos_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            var dataGrid = sender as DataGrid;
            var currentItem = dataGrid.CurrentItem as AltaTraspasoSae_Partida;
            var columnIndex = dataGrid.CurrentCell.Column != null ? dataGrid.CurrentCell.Column.DisplayIndex : -1;

            // Keys are swallowed when there is no current row or the current row is not a transfer
            // line.
            if (currentItem == null)
            {
                e.Handled = true;
                return;
            }

            // If the user answers No, the key is not marked handled and the grid processes Delete
            // as usual.
            if (e.Key == Key.Delete)
            {
                MessageBoxResult result = MessageBox.Show("¿Desea eliminar este producto?", "Sylania",MessageBoxButton.YesNo,MessageBoxImage.Exclamation);

                if (result == MessageBoxResult.Yes)
                {
                    this.VMTraspasoSae.TraspasoSae.Partidas.Remove(currentItem);
                    refreshDatagrid();
                    e.Handled = true;
                    return;
                }
                
            }

            // Return walks along a line: from quantity to product, from product to a lookup, and
            // from the last column on to the next row.
            if (e.Key == Key.Return)
            {
                int indexItem = this.VMTraspasoSae.TraspasoSae.Partidas.IndexOf(currentItem);   
                if (columnIndex == INDEX_COLUMN_CANT && currentItem != null)
                {
                    DataGridHelper.SelectCellByIndex(dgProductos, indexItem, INDEX_COLUMN_PRODUCT);
                    e.Handled = true;
                    return;
                }

                if (columnIndex == INDEX_COLUMN_PRODUCT && currentItem != null)
                {
                    // The line counts as unassigned until a product is applied. If the search
                    // dialog is cancelled the line stays unassigned, so an outgoing save will
                    // offer to drop it.
                    currentItem.IsAssigned = false;

                    // A key that already exists is resolved directly without showing the dialog;
                    // otherwise the search dialog opens.
                    if (controller.existClaveProducto(currentItem?.Producto))
                    {
                        showDialogSelectorProducto(currentItem, currentItem.Producto);
                    }
                    else
                    {
                        showDialogSelectorProducto(currentItem);
                    }
                    e.Handled = true;
                    return;
                }

                if(columnIndex == INDEX_COLUMN_END)
                {
                    // For example, with three lines, Return in the last column of index 2 gives 2
                    // >= 2, so a new line is added. On index 1 it moves to the quantity cell of
                    // index 2 instead.
                    Boolean isLast = indexItem >= dgProductos.Items.Count-1;
                    if (isLast)
                    {
                        // Handled is not set here, so the grid still applies its own Return
                        // handling after the add.
                        btnAddProduct_Click(this, e);
                    }
                    else
                    {
                        DataGridHelper.SelectCellByIndex(dgProductos, ++indexItem, INDEX_COLUMN_CANT);
                        e.Handled = true;
                        return;
                    }
                }
            }
        }

        public Boolean quitarPartidasNoAsignadasYContinuar()
        {
            Boolean result = true;
            // ToList takes a copy before any removal, so Partidas is not changed while it is being
            // enumerated.
            List<AltaTraspasoSae_Partida> partidasNoAsignadas = VMTraspasoSae.TraspasoSae.Partidas.Where(p => !p.IsAssigned).ToList();

            // Returns true when there is nothing to remove or the user agrees to remove it, and
            // false when the user declines.
            if (partidasNoAsignadas.Count() > 0)
            {

                MessageBoxResult resultadoMensaje = MessageBox.Show("Se eliminaran las partidas en cero.\n¿Desea continuar?", "Si/No", MessageBoxButton.YesNo, MessageBoxImage.Exclamation);

                if(resultadoMensaje == MessageBoxResult.Yes)
                {
                    foreach (AltaTraspasoSae_Partida partidaNoAsignada in partidasNoAsignadas)
                    {
                        VMTraspasoSae.TraspasoSae.Partidas.Remove(partidaNoAsignada);
                    }

                    refreshDatagrid();
                }
                else
                {
                    result = false;
                }

            }

            return result;
        }

        private void dgProductos_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            e.Row.Loaded += Row_Loaded;
            dgProductos.LoadingRow -= dgProductos_LoadingRow; // Borramos el detonante del evento
        }

        /// <summary>
        /// Detaches itself so only this first loaded row is handled, then focuses its quantity cell
        /// if found and starts editing.
        /// </summary>
        private void Row_Loaded(object sender, RoutedEventArgs e)
        {
            DataGridRow row = (DataGridRow)sender;
            row.Loaded -= Row_Loaded;

            var cell = DataGridHelper.GetCell(dgProductos, row, INDEX_COLUMN_CANT);
            if (cell != null) cell.Focus();
            dgProductos.BeginEdit();
        }

        private void btnSearchProducto_Click(object sender, RoutedEventArgs e)
        {
            var button = sender as Button;
            // The button sits in a grid row, so its DataContext is that row's line.
            AltaTraspasoSae_Partida producto = button.DataContext as AltaTraspasoSae_Partida;   
            showDialogSelectorProducto(producto);
        }

        private void showDialogSelectorProducto(AltaTraspasoSae_Partida producto, string claveProducto = "")
        {

            // The dialog is created in both paths. With a product key, its buscarProducto lookup
            // is used without showing the dialog. With an empty key, the dialog is shown modally
            // and its selection is applied only on true.
            DialogBuscadorProducto dialog = new DialogBuscadorProducto(producto.Producto);
            if (string.IsNullOrEmpty(claveProducto))
            {
                dialog.Owner = Window.GetWindow(this);

                if (dialog.ShowDialog() == true)
                {
                    Model.Entities.ProductoOrdenCompra po = dialog.SelectedItem;
                    addProductoToDatagrid(po, producto);
                }
            }
            else
            {
                Model.Entities.ProductoOrdenCompra po = dialog.buscarProducto(claveProducto);
                addProductoToDatagrid(po, producto);
            }

        }

        private void addProductoToDatagrid(Model.Entities.ProductoOrdenCompra item, AltaTraspasoSae_Partida producto)
        {

            // Copies the chosen product onto the existing line, marks the line assigned, then
            // selects its last column so the next Return moves on.
            AdapterProductoOrdenCompra.ConvertTo(item, producto);
            producto.IsAssigned = true;

            int indexProducto = VMTraspasoSae.TraspasoSae.Partidas.IndexOf(producto);
            DataGridHelper.SelectCellByIndex(dgProductos, indexProducto, INDEX_COLUMN_END);
        }

        private void btnSelectedAlmacen_Click(object sender, RoutedEventArgs e)
        {
            // The origin warehouse number is handed to the selector; the chosen warehouse's key
            // becomes the destination.
            DialogSelectedMultialmacen dsm = new DialogSelectedMultialmacen(false, false, new int[] { VMTraspasoSae.TraspasoSae.NumeroAlmacen });
            dsm.Owner = Window.GetWindow(this);

            if (dsm.ShowDialog() == true)
            {

                ALMACENES almSel = dsm.AlmacenSeleccionado;

                VMTraspasoSae.TraspasoSae.NumeroAlmacenDestino = almSel.CVE_ALM;

            }
        }

        private string getPath()
        {

            String pathApp = AppDomain.CurrentDomain.BaseDirectory;

            // A fixed name under the application's base folder; GetFullPath normalizes the joined
            // path.
            String nombreArchivoTemporal = "traspaso.pdf";


            String path = System.IO.Path.GetFullPath(pathApp + nombreArchivoTemporal);
            return path;
        }
    }
}
