/*
 * A WPF user control that edits the line items (Partidas) of the billing document held by
 * VmDocumentoSae, with the grid bound directly to that collection. The host must set
 * VmDocumentoSae, TipoPartida, the three column indexes and ActionNuevoProducto before the control
 * loads, because the Loaded handler reads the document at once. Keyboard handling drives the
 * editing. Enter on the product column resolves or searches a product and fills the line through
 * convertProducto. Enter on the last column of the last row asks the host for a new line and then
 * focuses that row's quantity cell. Delete/F8 removes a line and F4 previews the subtotal, while
 * lines flagged IsBindingToDocument keep their product and warehouse and cannot be deleted.
 */
namespace Sylania.CatalogoFacturacion
{
    using Controller.FaseII;
    using Sylania.Helpers;
    using Sylania.Multialmacen;
    using Sylania.Orden;
    using Sylania.ViewModel;
    using Model.Entities;
    using System;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    public partial class UCDataGridPartidasDocumentoFactura : UserControl
    {
        /// <summary>
        /// Display index of the quantity column, where a newly added row receives focus and starts
        /// editing; Delete/F8 does nothing here.
        /// </summary>
        public int INDEX_COLUMN_CANT { get; set; }
        /// <summary>
        /// Display index of the product-key column: Enter here resolves the typed key, and on bound
        /// lines every key press here is swallowed.
        /// </summary>
        public int INDEX_COLUMN_PRODUCT { get; set; }
        /// <summary>
        /// Display index of the last column. Enter here on the last row adds a new line.
        /// </summary>
        public int INDEX_COLUMN_END { get; set; }
        /// <summary>
        /// Its DocumentoSae.Partidas is the grid's ItemsSource and the collection every removal and
        /// lookup works on.
        /// </summary>
        public IVMBaseDocumentoFacturaSae VmDocumentoSae { get; set; }
        /// <summary>
        /// Chooses which adapter overload convertProducto uses; a value other than R, F, D or C
        /// leaves a selected product unconverted.
        /// </summary>
        public TipoPartidaFactura TipoPartida { get; set; }
        /// <summary>
        /// Invoked by Enter on the last column of the last row; the host is expected to append a
        /// line, whose row then gets quantity focus.
        /// </summary>
        public Action ActionNuevoProducto { get; set; }

        /// <summary>
        /// Assigned in the Loaded handler, so it is null until the control has loaded.
        /// </summary>
        private PartidasDocumentoFacturaController controller;
        private string tempProducto = string.Empty;

        public UCDataGridPartidasDocumentoFactura()
        {
            InitializeComponent();

            this.Loaded += UCDataGridPartidasDocumentoFactura_Loaded;
        }

        private void UCDataGridPartidasDocumentoFactura_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs on every Loaded, fetching the controller for the current document and rebinding
            // the grid.
            controller = PartidasDocumentoFacturaController.getInstance(VmDocumentoSae.DocumentoSae);
            refreshDatagrid();
        }

        private void btnObservacionPartida_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            IDocumentoBaseFactura_Partida partida = btn.DataContext as IDocumentoBaseFactura_Partida;
            // A line without an Observacion makes setObservacionePartida do nothing.
            setObservacionePartida(partida.Observacion);
        }

        private void btnSearchProducto_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            IDocumentoBaseFactura_Partida partida = btn.DataContext as IDocumentoBaseFactura_Partida;
            showDialogSelectorProducto(partida);
        }

        private void btnSearchAlmacen_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            IDocumentoBaseFactura_Partida partida = btn.DataContext as IDocumentoBaseFactura_Partida;            

            // Lines bound to a document keep their warehouse.
            if (partida.IsBindingToDocument)
            {
                MessageBox.Show("No se puede cambiar el almacén de este producto.", "Sylania", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            else
            {
                DialogSelectedMultialmacen dialog = new DialogSelectedMultialmacen(false, false, null);
                dialog.Owner = Window.GetWindow(this);
                var result = dialog.ShowDialog();
                if (result == true)
                {
                    ALMACENES almacen = dialog.AlmacenSeleccionado;
                    // The chosen warehouse is assigned only when the controller reports the
                    // article exists there; otherwise NumeroAlmacen keeps its previous value.
                    bool isValid = controller.existArticuloEnAlmacen(partida.Producto, almacen.CVE_ALM);
                    if (isValid)
                    {
                        partida.NumeroAlmacen = almacen.CVE_ALM;
                    }
                    else
                    {
                        // For warehouse 1 the rejection is silent, and for any other key a warning
                        // names the product and warehouse.
                        if (almacen.CVE_ALM != 1)
                        {
                            MessageBox.Show(
                                $"El producto {partida.Producto} no existe " +
                                $"en el almacen {almacen.CVE_ALM}. " +
                                "Revise la configuracion de su inventario",
                                "Sylania",
                                MessageBoxButton.OK,
                                MessageBoxImage.Warning);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Collects lines that are unassigned or have Cantidad zero or less into a separate list
        /// first, so removing them does not alter the collection being enumerated. Returns false
        /// only when the user declines, leaving every line in place. Example: three lines, one with
        /// Cantidad 0, answer Yes: that line is removed, the grid is rebound, and the result is
        /// true.
        /// </summary>
        public bool quitarPartidasNoAsignadasYContinuar()
        {
            bool result = true;
            var partidasNoAsignadas = VmDocumentoSae.DocumentoSae.Partidas.Where(p =>
                                                                    !p.IsAssigned || p.Cantidad <= 0).ToList();
            if (partidasNoAsignadas.Count() >= 1)
            {
                var resultMessage = MessageBox.Show("Se eliminaran las partidas en cero.\n¿Desea continuar?", "Si/No", MessageBoxButton.YesNo, MessageBoxImage.Warning);

                if (resultMessage == MessageBoxResult.Yes)
                {
                    foreach (var partida in partidasNoAsignadas)
                    {
                        VmDocumentoSae.DocumentoSae.Partidas.Remove(partida);
                    }
                    refreshDatagrid();
                }
                else
                {
                    return result = false;
                }
            }
            return result;
        }

        public void setObservacionePartida(Observacion observacion)
        {
            // A null observation opens no dialog.
            if (observacion != null)
            {
                DialogObservaciones.showDialogObservacion(observacion, Window.GetWindow(this));
            }
        }

        /// <summary>
        /// One-shot hook: it detaches itself after the first row the grid loads once it was
        /// attached from the Enter handler.
        /// </summary>
        private void dgProductos_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            e.Row.Loaded += Row_Loaded;
            dgProductos.LoadingRow -= dgProductos_LoadingRow;
        }

        /// <summary>
        /// Also detaches itself, so focus moves only once; if GetCell finds no cell, the grid still
        /// begins editing its current cell.
        /// </summary>
        private void Row_Loaded(object sender, RoutedEventArgs e)
        {
            DataGridRow row = (DataGridRow)sender;
            row.Loaded -= Row_Loaded;
            DataGridCell cellCantidad = DataGridHelper.GetCell(dgProductos, row, INDEX_COLUMN_CANT);
            cellCantidad?.Focus();
            dgProductos.BeginEdit();
        }

        /// <summary>
        /// All editing keys pass through here before the grid handles them; a key is marked Handled
        /// only where the grid must not also act on it.
        /// </summary>
        private void dgProductos_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                DataGrid dtg = sender as DataGrid;
                IDocumentoBaseFactura_Partida partida = dtg.CurrentItem as IDocumentoBaseFactura_Partida;
                // CurrentCell.Column is null when no cell is current, and columnIndex is then -1.
                // Every key press goes through this handler, so any exception becomes a message box.
                int columnIndex = dtg.CurrentCell.Column?.DisplayIndex ?? -1;
                // Is -1 when the current cell's item is not one of the Partidas.
                int rowIndex = VmDocumentoSae.DocumentoSae.Partidas.IndexOf(dtg.CurrentCell.Item as IDocumentoBaseFactura_Partida);

                // F4 is not marked handled and still passes through the checks below.
                if (e.Key == Key.F4)
                {
                    DialogPreviewSubtotal dialog = new DialogPreviewSubtotal(VmDocumentoSae.DocumentoSae);
                    dialog.Owner = Window.GetWindow(this);
                    dialog.ShowDialog();
                }

                var deleteCondition = e.Key == Key.Delete || e.Key == Key.F8;
                // Delete/F8 act only when a cell is current and it is not the product, quantity or
                // last column, so those keys keep their editing role there. With the quote form's
                // indexes (quantity 0, product 1, end 9), Delete in column 4 asks to remove the
                // line, and in column 1 it does not.
                bool notIsProducto = (columnIndex >= 0) && (columnIndex != INDEX_COLUMN_PRODUCT) && (columnIndex != INDEX_COLUMN_CANT) && (columnIndex != INDEX_COLUMN_END);
                if (deleteCondition && notIsProducto)
                {
                    if (partida.IsBindingToDocument)
                    {
                        MessageBox.Show("La fila no puede ser eliminada.", "Sylania", MessageBoxButton.OK, MessageBoxImage.Warning);
                        e.Handled = true;
                        return;
                    }
                    var result = MessageBox.Show("¿Desea eliminar este producto?", "Sylania", MessageBoxButton.YesNo, MessageBoxImage.Warning);
                    if (result == MessageBoxResult.Yes)
                    {
                        VmDocumentoSae.DocumentoSae.Partidas.Remove(partida);
                        refreshDatagrid();
                        // Rebinding drops keyboard focus, so it is returned to the grid.
                        dgProductos.Focus();
                    }
                }

                if (columnIndex == INDEX_COLUMN_PRODUCT)
                {
                    // Swallowing every key makes the product key read-only for lines bound to a
                    // document.
                    if (partida.IsBindingToDocument)
                    {
                        e.Handled = true;
                        return;
                    }
                }

                if (e.Key == Key.Enter)
                {
                    if (columnIndex == INDEX_COLUMN_PRODUCT && !partida.IsBindingToDocument)
                    {
                        if (partida != null)
                        {
                            // Cleared before the lookup, it becomes true again only if
                            // addProductoToDataGrid runs, so a cancelled or failed lookup leaves
                            // the line to be removed by quitarPartidasNoAsignadasYContinuar.
                            partida.IsAssigned = false;
                            // A key the controller knows is resolved directly without a dialog,
                            // and any other text opens the search dialog.
                            if (controller.existClaveProducto(partida?.Producto))
                            {
                                showDialogSelectorProducto(partida, partida.Producto);
                            }
                            else
                            {
                                showDialogSelectorProducto(partida);
                            }
                           
                            // Handled so the grid does not also move to the next row.
                            e.Handled = true;
                        }
                    }

                    // The row index test is true only on the last line, e.g. with 5 lines only
                    // rowIndex 4 triggers a new line; Enter is left unhandled here.
                    if (columnIndex == INDEX_COLUMN_END && rowIndex >= (VmDocumentoSae.DocumentoSae.Partidas.Count - 1))
                    {
                        ActionNuevoProducto.Invoke();
                        // Attached after the new line is appended so the next row the grid loads
                        // gets the quantity focus.
                        dgProductos.LoadingRow += dgProductos_LoadingRow;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error: " + ex.Message, "Sylania", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        public void refreshDatagrid()
        {
            // Clearing first makes the grid rebuild its rows even though the same collection
            // instance is assigned again.
            dgProductos.ItemsSource = null;
            dgProductos.ItemsSource = VmDocumentoSae.DocumentoSae.Partidas;
        }

        /// <summary>
        /// With no claveProducto a modal search dialog opens, seeded with the line's current
        /// product, and cancelling leaves the line as it was. With a key, the dialog's
        /// buscarProducto is used without showing the dialog, and a warning appears if nothing
        /// matches.
        /// </summary>
        private void showDialogSelectorProducto(IDocumentoBaseFactura_Partida producto, string claveProducto = "")
        {
            DialogBuscadorProducto dialog = new DialogBuscadorProducto(producto.Producto);

            if (string.IsNullOrEmpty(claveProducto))
            {
                dialog.Owner = Window.GetWindow(this);
                var result = dialog.ShowDialog();
                if (result == true)
                {
                    ProductoOrdenCompra item = dialog.SelectedItem;
                    addProductoToDataGrid(item, producto);
                }
            }
            else
            {
                ProductoOrdenCompra item = dialog.buscarProducto(claveProducto);

                if (item == null)
                {
                    MessageBox.Show(
                        $"El codigo [{claveProducto}] No existe en el inventario.",
                        "Sylania",
                        MessageBoxButton.OK,
                        MessageBoxImage.Warning);
                }
                else
                {
                    addProductoToDataGrid(item, producto);
                }
            }
        }

        /// <summary>
        /// After conversion the line is marked assigned and takes the header's Comision and
        /// Descuento, and selection jumps to the last column so the next Enter can add a line.
        /// </summary>
        private void addProductoToDataGrid(ProductoOrdenCompra item, IDocumentoBaseFactura_Partida producto)
        {
            convertProducto(item, producto);
            producto.IsAssigned = true;
            producto.Comision = VmDocumentoSae.DocumentoSae.Comision;
            producto.Descuento = VmDocumentoSae.DocumentoSae.Descuento;
            int rowIndex = VmDocumentoSae.DocumentoSae.Partidas.IndexOf(producto);
            DataGridHelper.SelectCellByIndex(dgProductos, rowIndex, INDEX_COLUMN_END);
        }

        private void convertProducto(ProductoOrdenCompra item, IDocumentoBaseFactura_Partida producto)
        {
            // Each check is independent; the as cast yields null when the line's type does not
            // match TipoPartida.
            if (TipoPartida == TipoPartidaFactura.R)
            {
                AdapterProductoOrdenCompra.ConvertTo(item, producto as AltaFacturaRemisionSae_Partida);
            }
            if (TipoPartida == TipoPartidaFactura.F)
            {
                AdapterProductoOrdenCompra.ConvertTo(item, producto as AltaFacturaSae_Partida);
            }
            if (TipoPartida == TipoPartidaFactura.D)
            {
                AdapterProductoOrdenCompra.ConvertTo(item, producto as AltaFacturaDevolucionSae_Partida);
            }
            if (TipoPartida == TipoPartidaFactura.C)
            {
                AdapterProductoOrdenCompra.ConvertTo(item, producto as AltaCotizacionSae_Partida);
            }
        }

        public void SelectLastPartida()
        {
            int rowIndex = VmDocumentoSae.DocumentoSae.Partidas.Count - 1;
            // Puts focus in the txtClaveProducto text box of the last line so a missing product
            // can be entered.
            DataGridHelper.SelectTextboxInCellByNameTextBox(dgProductos, rowIndex, "txtClaveProducto");
        }
    }
}
