/*
 * Edits one merchandise distribution held in VMReparticionMercancia, which is read as soon as the
 * control loads. A record with Id zero or less gets the next folio and an editable form; an
 * existing record has its line items reloaded by folio and the form disabled. In dgProductos,
 * Enter on the product column resolves the product by key or through a search dialog. Enter then
 * walks the three quantity columns and moves to the next row or adds a new one. Save drops
 * unassigned or zero lines after confirmation, asks for observations, saves through the controller
 * and prints the PDF.
 */
using Controller.FaseII;
using Sylania.CatalogoFacturacion;
using Sylania.Helpers;
using Sylania.Proveedor;
using Sylania.Reports;
using Sylania.ViewModel;
using Model.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Sylania.ReparticionMercancia
{
    /// <summary>
    /// Lógica de interacción para UCFormReparticion.xaml
    /// </summary>
    public partial class UCFormReparticion : UserControl
    {
        private ReparticionMercanciaController controller;

        /// <summary>
        /// Display indexes of the grid columns used for navigation: the product key is in column 0,
        /// and the three quantity columns are 5, 6 and 7, visited in that order by Enter.
        /// </summary>
        private int INDEX_COLUMN_PRODUCT = 0;
        private int INDEX_COLUMN_CANTCM = 5;
        private int INDEX_COLUMN_CANTCB = 6;
        private int INDEX_COLUMN_CANTFM = 7;

        public UCFormReparticion(ReparticionMercanciaController controller)
        {
            InitializeComponent();
            this.controller = controller;
            this.Loaded += UCFormRepaticion_Loaded;
        }

        private void UCFormRepaticion_Loaded(object sender, RoutedEventArgs e)
        {
            //SI LA REPARTICION ESTA EN NUEVO, EL FOLIO ES EL SIGUIENTE
            if (VMReparticionMercancia?.ReparticionMercancia?.Id <= 0)
            {
                VMReparticionMercancia.ReparticionMercancia.Folio = controller.nextFolio();
                mainGrid.IsEnabled = true;
            }
            else //SI NO, OBTENER SUS PARTIDAS DESDE LA bd
            {
                setPartidas();
                mainGrid.IsEnabled = false;
            }
            this.DataContext = VMReparticionMercancia.ReparticionMercancia;
            refreshDatagrid();
        }

        private void setPartidas()
        {
            var partidas = controller.getPartidasBy(VMReparticionMercancia.ReparticionMercancia.Folio);
            // Line items are cleared before adding those read from the database, so a reload does
            // not duplicate them.
            VMReparticionMercancia.ReparticionMercancia.Partidas.Clear();
            VMReparticionMercancia.addPartidas(partidas.ToList());
        }

        private void btnSearchProveedor_Click(object sender, RoutedEventArgs e)
        {
            DialogProveedor d = new DialogProveedor();
            d.Owner = Window.GetWindow(this);
            if (d.ShowDialog() == true)
            {
                VMReparticionMercancia.addProveedor(d.ItemSeleccionado);
            }
        }

        private void btnAddProduct_Click(object sender, RoutedEventArgs e)
        {
            if (VMReparticionMercancia.ValidLastProduct())
            {
                // The handler is attached just before the row is added and detaches itself after
                // the next row the grid loads, so the added row gets its product cell focused and
                // put in edit mode.
                dgProductos.LoadingRow += dgProductos_LoadingRow;
                VMReparticionMercancia.addProducto();
            }
            else
            {
                MessageBox.Show("Debe asignar un producto valido al ultimo registro", "Fenix", MessageBoxButton.OK, MessageBoxImage.Warning);
                int lastIndex = VMReparticionMercancia.ReparticionMercancia.Partidas.Count - 1;
                DataGridHelper.SelectCellByIndex(dgProductos, lastIndex, INDEX_COLUMN_PRODUCT);
            }
        }

        private void dgProductos_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            var dg = sender as DataGrid;
            var currentItem = dg.CurrentItem as AltaReparticionMercancia_Producto;

            // CurrentCell.Column is null when the grid has no current cell; -1 then matches no
            // column index.
            var cindex = dg.CurrentCell.Column?.DisplayIndex ?? -1;

            // Without a current line item all keys are swallowed, so the grid does not handle them
            // either.
            if (currentItem == null)
            {
                e.Handled = true;
                return;
            }

            //ELIMINAR UNA PARTIDA
            if (e.Key == Key.Delete)
            {
                // Delete is marked handled only when the user confirms; on No the grid's own
                // Delete handling still runs.
                MessageBoxResult r = MessageBox.Show("¿Desea eliminar este producto?", "Fenix", MessageBoxButton.YesNo, MessageBoxImage.Warning);
                if (r == MessageBoxResult.Yes)
                {
                    VMReparticionMercancia.ReparticionMercancia.Partidas.Remove(currentItem);
                    refreshDatagrid();
                    e.Handled = true;
                }
            }

            if (e.Key == Key.Return)
            {
                if (cindex == INDEX_COLUMN_PRODUCT)
                {
                    if (currentItem != null)
                    {
                        // The item is flagged unassigned before the lookup and set back to
                        // assigned only by addProductoToDatagrid. If the search dialog is
                        // cancelled, the line stays unassigned and is dropped by
                        // quitarPartidasNoAsignadasYContinuar on save.
                        currentItem.IsAssigned = false;
                        // If the controller knows the typed key, the product is fetched by that
                        // key without showing a dialog; otherwise the search dialog opens.
                        if (controller.existClaveProducto(currentItem?.Producto))
                        {
                            showDialogSelectorProducto(currentItem, currentItem.Producto);
                        }
                        else
                        {
                            showDialogSelectorProducto(currentItem);
                        }
                        e.Handled = true;
                    }
                }

                int currentIndex = VMReparticionMercancia.ReparticionMercancia.Partidas.IndexOf(currentItem);

                if (cindex == INDEX_COLUMN_CANTCM)
                {
                    DataGridHelper.SelectCellByIndex(dgProductos, currentIndex, INDEX_COLUMN_CANTCB);
                    e.Handled = true;
                }

                if (cindex == INDEX_COLUMN_CANTCB)
                {
                    DataGridHelper.SelectCellByIndex(dgProductos, currentIndex, INDEX_COLUMN_CANTFM);
                    e.Handled = true;
                }

                if (cindex == INDEX_COLUMN_CANTFM)
                {
                    // With 3 rows, Enter on the last quantity of row 2 (2 >= 3 - 1) goes to
                    // btnAddProduct_Click, which appends a line only if the last one has a valid
                    // product; the key is not marked handled on this path.
                    bool lastRow = currentIndex >= (dgProductos.Items.Count - 1);
                    if (lastRow)
                    {
                        btnAddProduct_Click(this, e);
                    }
                    else
                    {
                        //Mueva el indice hacia abajo
                        DataGridHelper.SelectCellByIndex(dgProductos, ++currentIndex, INDEX_COLUMN_CANTCM);
                        e.Handled = true;
                    }
                }
            }
        }

        /// <summary>
        /// imprimir prints only when this is true or when it is called right after a successful
        /// save.
        /// </summary>
        public bool IsModePreview
        {
            get;
            set;
        }

        public bool IsSave
        {
            get;
            set;
        }

        /// <summary>
        /// Returns the controller's result for cancelling the current record and shows the
        /// controller log text when it fails.
        /// </summary>
        public bool cancel()
        {
            bool acepta = false;
            acepta = controller.cancel(VMReparticionMercancia.ReparticionMercancia);
            if (!acepta)
            {
                string error = controller.getLog();
                MessageBox.Show(String.Format("Error al cancelar repartición: {0}", error), "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
            }

            return acepta;
        }

        public bool Save()
        {
            bool saved = false;

            // When the user declines removing empty lines, this returns false before asking for
            // observations, so nothing is saved.
            if (!quitarPartidasNoAsignadasYContinuar())
            {
                return saved;
            }
            var clientObservations = new Observacion();

            Window owner = Window.GetWindow(this);
            if (Orden.DialogObservaciones.showDialogObservacion(clientObservations, owner))
            {
                VMReparticionMercancia.ReparticionMercancia.Observaciones = clientObservations.Content;
                saved = controller.save(VMReparticionMercancia.ReparticionMercancia);
                if (saved)
                {
                    // Passing true prints even when IsModePreview is false, so each successful
                    // save shows the PDF if printPdf succeeds.
                    imprimir(true);
                }
                else
                {
                    string error = controller.getLog();
                    MessageBox.Show(String.Format("Error al guardar repartición de mercancia: {0}", error), "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }

            return saved;

        }

        public bool quitarPartidasNoAsignadasYContinuar()
        {
            bool r = true;
            // A line is dropped if it never got a product or its CantidadTotal is zero; e.g. of
            // the lines (assigned, 5), (unassigned, 3) and (assigned, 0), the last two go. ToList
            // copies them first so that removal does not change the sequence being iterated.
            List<AltaReparticionMercancia_Producto> productNoAsign = VMReparticionMercancia.ReparticionMercancia.Partidas.Where(p => !p.IsAssigned || p.CantidadTotal == 0).ToList();
            if (productNoAsign.Count() > 0)
            {
                MessageBoxResult d = MessageBox.Show("Se eliminaran las partidas en cero.\n¿Desea continuar?", "Si/No", MessageBoxButton.YesNo, MessageBoxImage.Warning);
                if (d == MessageBoxResult.Yes)
                {
                    foreach (var p in productNoAsign)
                    {
                        VMReparticionMercancia.ReparticionMercancia.Partidas.Remove(p);
                    }
                    refreshDatagrid();
                }
                else
                {
                    return false;
                }
            }

            return r;
        }

        public void imprimir(bool isSaveSuccess = false)
        {
            if (IsModePreview | isSaveSuccess)
            {
                string path = getPath();
                // The PDF goes to one fixed file path on every print, and the viewer opens only if
                // printPdf reports success.
                bool printOk = controller.printPdf(VMReparticionMercancia.ReparticionMercancia, path);
                if (printOk)
                {
                    var host = new HostPdf(path);
                    host.Owner = Window.GetWindow(this);
                    host.ShowDialog();
                }
            }
            else
            {
                MessageBox.Show("No puede realizar esta acción", "Fenix", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        private string getPath()
        {
            //get path 
            string appPath = AppDomain.CurrentDomain.BaseDirectory;
            string prePath = "reparticion.pdf";
            // BaseDirectory normally ends with a directory separator, so plain concatenation
            // yields a file inside the application folder, which GetFullPath then normalises.
            string path = System.IO.Path.GetFullPath(appPath + prePath);

            return path;
        }

        public void refreshDatagrid()
        {
            // Setting null first forces the grid to rebuild its rows, since assigning the same
            // Partidas instance again would not count as a change.
            dgProductos.ItemsSource = null;
            dgProductos.ItemsSource = VMReparticionMercancia.ReparticionMercancia.Partidas;
        }

        private void dgProductos_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            e.Row.Loaded += Row_Loaded;
            dgProductos.LoadingRow -= dgProductos_LoadingRow;
        }

        private void Row_Loaded(object sender, RoutedEventArgs e)
        {
            var dgRow = (DataGridRow)sender;
            dgRow.Loaded -= Row_Loaded;
            DataGridCell cell = DataGridHelper.GetCell(dgProductos, dgRow, INDEX_COLUMN_PRODUCT);
            if (cell != null) cell.Focus();
            dgProductos.BeginEdit();
        }

        private void showDialogSelectorProducto(AltaReparticionMercancia_Producto producto, string claveProducto = "")
        {
            // The dialog is built either way: it is shown modally for an empty key, or used only
            // for its buscarProducto lookup when a key is given.
            DialogBuscadorProducto d = new DialogBuscadorProducto(producto.Producto);

            //si la clave de producto esta vacia abrir dialog de busqueda
            if (String.IsNullOrEmpty(claveProducto))
            {
                d.Owner = Window.GetWindow(this);
                if (d.ShowDialog() == true)
                {
                    Model.Entities.ProductoOrdenCompra p = d.SelectedItem;
                    addProductoToDatagrid(p, producto);
                }
            }
            else
            {
                //si la clave de producto tiene un valor, buscar por ella
                var p = d.buscarProducto(claveProducto);
                addProductoToDatagrid(p, producto);
            }
        }

        private void addProductoToDatagrid(Model.Entities.ProductoOrdenCompra item, AltaReparticionMercancia_Producto producto)
        {
            // The chosen product is converted into the existing line item object, which therefore
            // keeps its position in Partidas; the cursor then moves to that row's first quantity
            // column.
            AdapterProductoOrdenCompra.ConvertTo(item, producto);
            producto.IsAssigned = true;
            var index = VMReparticionMercancia.ReparticionMercancia.Partidas.IndexOf(producto);
            DataGridHelper.SelectCellByIndex(dgProductos, index, INDEX_COLUMN_CANTCM);
        }

        public VMReparticionMercancia VMReparticionMercancia
        {
            get;
            set;
        }
    }
}
