/*
 * User control that hosts the line-item grid dgProductos of the purchase document held by
 * VmDocumentoSae. The host supplies VmDocumentoSae, TipoPartida, the INDEX_COLUMN_* positions and
 * ActionNuevoProducto, and the first two are read as soon as the control loads. On Loaded it takes
 * the controller, binds the grid to the document's Partidas and removes the discount columns that
 * do not apply. Key handling drives data entry: Return on the product column searches for a
 * product, copies it into the row and moves to the discount cell, and Return on the last column
 * asks the host for a new row, whose quantity cell is then focused as it loads. Rows never given a
 * product are pruned by quitarPartidasNoAsignadasYContinuar.
 */
using Model.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Controller.FaseII;
using Sylania.CatalogoFacturacion;
using Sylania.ViewModel;
using Model;
using Sylania.Helpers;
using System.Windows.Media.Animation;

namespace Sylania.CatalogoCompras
{
    using ProductoOrdenCompra = Model.Entities.ProductoOrdenCompra;
    /// <summary>
    /// Interaction logic for UCDataGridPartidasDocumentoCompra.xaml
    /// </summary>
    public partial class UCDataGridPartidasDocumentoCompra : UserControl
    {
        /// <summary>
        /// Assigned in the Loaded handler rather than the constructor, so it is null until the
        /// control has loaded.
        /// </summary>
        private PartidasDocumentoCompraController controller;
        private string tempProducto = string.Empty;
        public UCDataGridPartidasDocumentoCompra()
        {
            InitializeComponent();

            this.Loaded += UCDataGridPartidasDocumentoCompra_Loaded;
        }

        private void UCDataGridPartidasDocumentoCompra_Loaded(object sender, RoutedEventArgs e)
        {
            this.controller = PartidasDocumentoCompraController.getInstance();
            refreshDatagrid();

                // Only a TipoPartida other than TipoPartidaCompra.O makes dgcBindingToOrder
                // visible; for O the column keeps the visibility set in the markup.
                if (!this.TipoPartida.Equals(TipoPartidaCompra.O))
                this.dgcBindingToOrder.Visibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// Refrescar dtagrid
        /// </summary>
        private void refreshDatagrid()
        {
            //refrescamos datagrid
            this.dgProductos.ItemsSource = null;
            // Clearing ItemsSource first makes the grid rebuild its rows even when Partidas is the
            // same collection instance as before.
            this.dgProductos.ItemsSource = VmDocumentoSae.DocumentoSae.Partidas;
            //ocultamos las columnas de descuentos no necesarias            
            if (useDescuentoEnCascada())
            {
                // Cascade mode keeps Descuento1 to Descuento4 and the percentage and amount
                // columns, and drops only the single Descuento column.
                this.dgProductos.Columns.Remove(Descuento);
            }
            else
            {
                // An empty document also takes this branch, because useDescuentoEnCascada returns
                // false when there are no rows.
                this.dgProductos.Columns.Remove(Descuento1);
                this.dgProductos.Columns.Remove(Descuento2);
                this.dgProductos.Columns.Remove(Descuento3);
                this.dgProductos.Columns.Remove(Descuento4);
                this.dgProductos.Columns.Remove(DescuentoEnPorcentaje);
                this.dgProductos.Columns.Remove(DescuentoEnMoneda);
            }
        }

        /// <summary>
        /// Verifica si el documento usa el calculo de descuento en modo cascada
        /// </summary>
        /// <returns></returns>
        private bool useDescuentoEnCascada()
        {
            bool result = false;
            // The mode is read from the first row only, and only when that row is an
            // AltaOrdenCompraSae_Partida; an empty list or any other row type gives false.
            if (this.VmDocumentoSae.DocumentoSae.Partidas.Count > 0)
            {
                AltaOrdenCompraSae_Partida partida = this.VmDocumentoSae.DocumentoSae.Partidas[0] as AltaOrdenCompraSae_Partida;
                if (partida != null)
                {
                    result = partida.UseDescuentoEnCascada;
                }
            }

            return result;
        }

        #region Partida

        private void btnObservacionPartida_Click(object sender, RoutedEventArgs e)
        {
            // The row comes from the button's DataContext, which the grid sets to the row item;
            // setObservacionePartida does nothing when the row has no Observacion.
            var btn = sender as Button;
            var producto = btn.DataContext as IDocumentoBaseCompra_Partida;
            setObservacionePartida(producto.Observacion);
        }

        #endregion

        #region Busqueda de productos

        private void btnSearchProducto_Click(object sender, RoutedEventArgs e)
        {
            var btn = sender as Button;
            var producto = btn.DataContext as IDocumentoBaseCompra_Partida;
            // No key is passed, so the search dialog opens for interactive selection rather than a
            // direct lookup.
            showDialogSelectorProducto(producto);
        }

        #endregion        

        #region Busqueda de almacenes

        private void btnSearchAlmacen_Click(object sender, RoutedEventArgs e)
        {
            var btn = sender as Button;
            var producto = btn.DataContext as IDocumentoBaseCompra_Partida;

            // Rows bound to another document keep their warehouse: the user is warned and no
            // selector opens.
            if (producto.IsBindingToDocument)
            {
                MessageBox.Show("No se puede cambiar el almacén de este producto.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            var dlg = new Sylania.Multialmacen.DialogSelectedMultialmacen(false,false,null) {
                Owner= Window.GetWindow(this),
            };
            var result = dlg.ShowDialog();
            if (result == true)
            {
                ALMACENES selected = dlg.AlmacenSeleccionado;

                //si no existe el articulo en el almacén mostramos un aviso, pero si es el almacén 1 no mostramos el mensaje
                bool existe = false;
                // The warehouse is assigned only when the controller finds the product in it;
                // otherwise NumeroAlmacen keeps its previous value.
                existe = controller.existArticuloEnAlmacen(producto.Producto, selected.CVE_ALM);
                if (existe)
                    producto.NumeroAlmacen = selected.CVE_ALM;
                else
                {
                    // For warehouse 1 a missing product is passed over without a message, and
                    // NumeroAlmacen is still left unchanged.
                    if (selected.CVE_ALM != 1)
                    {
                        MessageBox.Show(string.Format("El producto {0} no existe en el almacen {1}. Revise la configuracion de su inventario", producto.Producto, selected.CVE_ALM), "Fenix", MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Quitar las partidas que no fueron asignadas y continuar
        /// </summary>
        /// <returns></returns>
        public bool quitarPartidasNoAsignadasYContinuar()
        {
            bool esValido = true;
            // ToList takes a snapshot, so rows can be removed from Partidas in the loop below
            // without altering the sequence being enumerated.
            var unassigned = VmDocumentoSae.DocumentoSae.Partidas.Where(p => p.IsAssigned == false)
                .ToList();
            //si hay partidas sin asignar entonces se pregunta si se quitan todas y se continua
            if (unassigned.Count() >= 1)
            {
                var result = MessageBox.Show("Se eliminaran las partidas en cero."+
                    "\n¿Desea continuar?", "Si/No", MessageBoxButton.YesNo, MessageBoxImage.Warning);
                // Yes removes every unassigned row and returns true; No keeps them and returns
                // false so the caller can stop. With no unassigned rows nothing is asked and the
                // result is true.
                if (result == MessageBoxResult.Yes)
                {
                    foreach (var partida in unassigned)
                    {
                        VmDocumentoSae.DocumentoSae.Partidas.Remove(partida);
                    }
                    //refrescamos datagrid
                    refreshDatagrid();
                }
                else
                {
                    esValido = false;
                }
            }

            return esValido;
        }

        public void setObservacionePartida(Observacion observacion)
        {
            if (observacion != null)
            {
                Sylania.Orden.DialogObservaciones.showDialogObservacion(observacion,Window.GetWindow(this));
            }
        }

        #region métodos y propiedades para poder activar la celda en el datagrid
        private void dgProductos_LoadingRow(object sender, System.Windows.Controls.DataGridRowEventArgs e)
        {
            e.Row.Loaded += Row_Loaded;
            // One-shot hook: the next row the grid loads gets Row_Loaded, then this handler
            // detaches itself, and dgProductos_PreviewKeyDown attaches it again just before
            // calling ActionNuevoProducto.
            this.dgProductos.LoadingRow -= this.dgProductos_LoadingRow;
        }
        /// <summary>
        /// Display indexes compared against CurrentCell.Column.DisplayIndex to tell the quantity,
        /// product code, discount and final columns apart; each stays 0 until the host sets it.
        /// </summary>
        public int INDEX_COLUMN_CANT { get; set; }
        public int INDEX_COLUMN_PRODUCT { get; set; }
        public int INDEX_COLUMN_DESCUENTO { get; set; }
        public int INDEX_COLUMN_END { get; set; }

        private void Row_Loaded(object sender, RoutedEventArgs e)
        {
            DataGridRow temp = (DataGridRow)sender;
            //get index
            IDocumentoBaseCompra_Partida partida = temp.Item as IDocumentoBaseCompra_Partida;
            int index = VmDocumentoSae.DocumentoSae.Partidas.IndexOf(partida);
            var count = VmDocumentoSae.DocumentoSae.Partidas.Count;
            // The handler detaches on the row's first load, so later reloads of the same row do
            // not take focus again.
            temp.Loaded -= this.Row_Loaded;
            DataGridCell cell = DataGridHelper.GetCell(this.dgProductos, temp, INDEX_COLUMN_CANT);
            if (cell != null)
            {
                // Only the last row starts editing its quantity cell; with 5 rows only the one at
                // index 4 gets focus, and an earlier row that loads first gets nothing.
                if (index >= count - 1)
                {
                    cell.Focus();
                    this.dgProductos.BeginEdit();
                }
            }
        }

        private void dgProductos_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            var grid = sender as DataGrid;            
            var producto = grid.CurrentItem as IDocumentoBaseCompra_Partida;
            // Without a current cell the index is -1, which matches no column index the host sets
            // to a real position.
            int cIndex = grid.CurrentCell.Column?.DisplayIndex ?? -1;
            if (producto == null)
            {
                // With no current row item every key is swallowed, including navigation and
                // editing keys.
                e.Handled = true;
                return;
            }
            //abrimos el preview del subtotal
            if (e.Key == Key.F4)
            {
                // F4 opens a modal preview of the document's subtotal and leaves the key
                // unhandled.
                var dlg = new DialogPreviewSubtotal(VmDocumentoSae.DocumentoSae) {
                    Owner= Window.GetWindow(this)
                };
                dlg.ShowDialog();
            }
            //Eliminar
            if (e.Key == Key.Delete || e.Key == Key.F8)
            {
                var result = MessageBox.Show("¿Desea eliminar este producto?", "Fenix", MessageBoxButton.YesNo, MessageBoxImage.Warning);
                if (result == MessageBoxResult.Yes)
                {
                    // After removal the grid is rebound and refocused; the key is not marked
                    // handled.
                    VmDocumentoSae.DocumentoSae.Partidas.Remove(producto);
                    //refrescamos datagrid
                    refreshDatagrid();
                    this.dgProductos.Focus();
                }
            }
            //si intentan cambiar el codigo de producto y son documentos ligados entonces abortamos
            if (cIndex == INDEX_COLUMN_PRODUCT)
            {
                // Any key on the product column of a bound row is swallowed, so its code cannot be
                // typed over or edited.
                if (producto.IsBindingToDocument == true)
                {
                    e.Handled = true;
                    return;
                }
            }

            if (e.Key == Key.Return)
            {
                //si la columna activa es el código de producto
                if (cIndex == INDEX_COLUMN_PRODUCT && !producto.IsBindingToDocument)
                {
                    if (producto != null)
                    {
                        // The row stays unassigned until a product is actually copied in, so a
                        // cancelled or failed search leaves it to be pruned by
                        // quitarPartidasNoAsignadasYContinuar.
                        producto.IsAssigned = false;
                        //si ha sido capturada una clave, entonces abrimos el dialogo de busqueda y filtramos los productos por esa clave
                        if (this.controller.existClaveProducto((producto != null ? producto.Producto : null)))
                        {
                            showDialogSelectorProducto(producto,producto.Producto);
                        }
                        else
                        {
                            showDialogSelectorProducto(producto);
                        }
                        e.Handled = true;
                    }
                }
                //si la columna activa es el descuento entonces se selecciona la ultima columna
                bool useCascada = useDescuentoEnCascada();
                // Return on the discount column jumps straight to INDEX_COLUMN_END of the same
                // row, skipping any columns between them.
                if (cIndex == INDEX_COLUMN_DESCUENTO)
                {
                    int rIndex = VmDocumentoSae.DocumentoSae.Partidas.IndexOf(producto);
                    DataGridHelper.SelectCellByIndex(this.dgProductos, rIndex, INDEX_COLUMN_END);
                    e.Handled = true;
                }
                
                //si es la ultma columna inicia la captura
                if (cIndex == INDEX_COLUMN_END)
                {
                    // The one-shot LoadingRow handler is attached before the host adds a row, so
                    // the new last row's quantity cell gets focus once it loads.
                    dgProductos.LoadingRow += dgProductos_LoadingRow;
                    ActionNuevoProducto();
                }
                else if (useCascada)
                {
                    // In cascade mode Return moves one column to the right; e.Handled takes the
                    // helper's result, so if no cell can be selected the grid's default Return
                    // handling still runs.
                    int rIndex = VmDocumentoSae.DocumentoSae.Partidas.IndexOf(producto);
                    cIndex++;
                    e.Handled = DataGridHelper.SelectCellByIndex(this.dgProductos, rIndex, cIndex);
                }
            }
        }

        private void showDialogSelectorProducto(IDocumentoBaseCompra_Partida producto,string claveProducto = "")
        {
          var dlg = new CatalogoFacturacion.DialogBuscadorProducto(producto.Producto);
          // An empty claveProducto means interactive search; a non-empty one uses the dialog only
          // for buscarProducto and closes it without showing it.
          if (string.IsNullOrEmpty(claveProducto))
          {
                dlg.Owner = Window.GetWindow(this);
            var result = dlg.ShowDialog();
            //si se selecciona un producto para ser importado entonces lo agregamos
            if (result == true)
            {
              var item = dlg.SelectedItem;              
              // addProductoToDataGrid copies the product into the row, sets its discount to the
              // document's DescuentoSugerido, marks it assigned and selects its discount cell.
              addProductoToDataGrid(item, producto);
            }
          }
          else
          {
            //busco el producto por su clave, si encuentra algo lo inserta directo
            var item = dlg.buscarProducto(claveProducto);
            dlg.Close();
            // A null result leaves the row unchanged and still unassigned.
            if (item == null)
            {
              MessageBox.Show("Error al buscar producto.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Warning);
              return;
            }
            addProductoToDataGrid(item, producto);
          }
        }

        /// <summary>
        /// Agregar un producto al datagrid
        /// </summary>
        /// <param name="item"></param>
        /// <param name="producto"></param>
        private void addProductoToDataGrid(ProductoOrdenCompra item, IDocumentoBaseCompra_Partida producto )
        {
            //copiamos el producto al item del datagrid
            convertProducto(item, producto);
            //ponemos el total de descuento encontrado en el producto
            producto.Descuento = VmDocumentoSae.DocumentoSae.DescuentoSugerido;
            //ya que tenemos un producto asignado entonces no sera eliminado
            producto.IsAssigned = true;
            //get index
            int rIndex = VmDocumentoSae.DocumentoSae.Partidas.IndexOf(producto);
            //seleccionamos el campo de descuento
            DataGridHelper.SelectCellByIndex(this.dgProductos, rIndex, INDEX_COLUMN_DESCUENTO);
        }

        /// <summary>
        /// Converir el FaseII a DocmentoBaseCompra_Partida
        /// </summary>
        /// <param name="item"></param>
        /// <param name="producto"></param>
        private void convertProducto(ProductoOrdenCompra item, IDocumentoBaseCompra_Partida producto )
        {
            // At most one branch runs for a given TipoPartida, and the row is cast to that type's
            // line class before the adapter copies the product; any other TipoPartida copies
            // nothing.
            if (this.TipoPartida == TipoPartidaCompra.O)
            {
                    AdapterProductoOrdenCompra.ConvertTo(item, producto as AltaOrdenCompraSae_Partida);
            }
            if (this.TipoPartida== TipoPartidaCompra.C)
            {
                AdapterProductoOrdenCompra.ConvertTo(item, producto as AltaCompraSae_Partida);
            }
            if (this.TipoPartida == TipoPartidaCompra.D)
            {
                AdapterProductoOrdenCompra.ConvertTo(item, producto as AltaCompraDevolucionSae_Partida);
            }
        }

        public void SelectLastPartida()
        {
            //get index last producto
            int index = VmDocumentoSae.DocumentoSae.Partidas.Count - 1;            
            // Selects the quantity cell of the last row, for example index 2 when Partidas holds 3
            // rows.
            DataGridHelper.SelectCellByIndex(this.dgProductos, index, INDEX_COLUMN_CANT);
        }
        #endregion

        /// <summary>
        /// Read in the Loaded handler, so it must be set before the control loads; its Partidas
        /// list is both the grid's source and the list this control edits.
        /// </summary>
        public ViewModel.IVMBaseDocumentoCompraSae VmDocumentoSae { get; set; }

        public TipoPartidaCompra TipoPartida { get; set; }

        /// <summary>
        /// Invoked on Return in the INDEX_COLUMN_END column after the one-shot LoadingRow handler
        /// is attached; a row the grid loads next is focused only if it is the last one.
        /// </summary>
        public Action ActionNuevoProducto { get; set; }
    }
}
