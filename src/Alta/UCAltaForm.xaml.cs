/*
 * Hosts the product-registration screens. UCAltaForm rebuilds four section panels around one
 * Producto and keeps its key locked. AltaFormDataGrid runs a spreadsheet-style grid for entering
 * several new products, with a fresh VMAltaProducto as DataContext that holds lookup lists from
 * the AltaProductoController singleton. Key handling moves the edit cursor cell by cell and checks
 * each new key against the system and the current list before unlocking the rest of the row. It
 * also offers to append a row at the end. Saving validates the whole list, asks for target
 * warehouses, and passes the products, the session user and the warehouses to the controller.
 */
using Controller;
using Controller.FaseII;
using Sylania.Helpers;
using Model;
using Model.Entities;
using System; 
using System.Collections.Generic;
using System.Linq;
using System.Windows; 
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input; 

namespace Sylania.Alta
{
    /// <summary>
    /// Interaction logic for UCAltaForm.xaml
    /// </summary> 

    public partial class UCAltaForm : UserControl
    { 
        public UCAltaForm()
        {
            InitializeComponent(); 
        } 
        /// <summary>
        /// Replaces the contents of the four section grids with new section controls bound to the
        /// given product. Clearing first keeps a second call from stacking these controls on top of
        /// the previous product's.
        /// </summary>
        public void reload(Producto producto)
        {
            gridDatosGenerales.Children.Clear();
            gridPreciosYControl.Children.Clear();
            gridRegistroYAcumulado.Children.Clear();
            gridDatosAdicionales.Children.Clear();
              
            // Held in a variable so that its key text box can be disabled once all sections are
            // built.
            UCDatosGenerales ucGeneral = new UCDatosGenerales(producto);
            gridDatosGenerales.Children.Add(ucGeneral);
            gridPreciosYControl.Children.Add(new UCPreciosYControl(producto));
            gridRegistroYAcumulado.Children.Add(new UCRegistroYAcumulado(producto));
            gridDatosAdicionales.Children.Add(new UCDatosAdicionales(producto));

            // The key cannot be edited here; only the other sections can.
            ucGeneral.txtClave.IsEnabled = false;
        }
    }



    public partial class AltaFormDataGrid : Window
    {
        /// <summary>
        /// Assigned on Loaded from the singleton. Every grid handler below assumes Loaded has
        /// already run.
        /// </summary>
        private AltaProductoController controller;
        public List<CodigoPrecio> CodigosDefault { get; internal set; }
        public Sylania.ViewModel.VMAltaProducto ViewModel { get; internal set; }
        /// <summary>
        /// Set only after a successful save, so the opener can tell whether anything was stored
        /// even if the user then cleared the fields.
        /// </summary>
        public Boolean Success { get; internal set; }


        public AltaFormDataGrid()
        {
            InitializeComponent();
            Loaded += AltaFormDataGrid_Loaded;  
        }

        //Este metodo resuelve un bug de datagrid donde la forma no precargaba
        //las columnas que son un combobox, se resolvió con este metodo 
        private void AltaFormDataGrid_Loaded(object sender, RoutedEventArgs e)
        {
            if (controller == null)
            {
                controller = AltaProductoController.getInstance();
            }
            this.refresh();
        }

        private void refresh()
        { 
            // A new view model on every call, so calling refresh after a save discards the entered
            // products and reloads every lookup list.
            this.ViewModel = new ViewModel.VMAltaProducto(true); 
            this.ViewModel.Lineas = controller.getLineas().ToList();
            this.ViewModel.Clasificaciones = controller.getClasificaciones().ToList();
            this.ViewModel.Unidades = controller.getUnidades().ToList();
            this.ViewModel.CodigosSat = controller.getCodigosSat().ToList();
            this.ViewModel.Costeos = controller.getCosteos().ToList();
            this.ViewModel.Esquemas = controller.getEsquemas().ToList();
            this.ViewModel.Categorias = controller.getCategorias().ToList();
            this.ViewModel.Proveedores = controller.getProveedores().ToList(); 
            this.DataContext = this.ViewModel;
        }

        //Este metodo resuelve un problema que tenia el datagrid para cargar los combobox 
        private void dgProductos_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // Hooked for a single row: the handler detaches itself right away, and addProdduct
            // reattaches it before each new item. This way only the newly generated row gets the
            // lock-and-focus treatment.
            e.Row.Loaded += Row_Loaded;
            dgProductos.LoadingRow -= dgProductos_LoadingRow;
        }

        private void Row_Loaded(object sender, RoutedEventArgs e)
        {
            var row = (DataGridRow)sender;
            // A new row starts with every column except the key (column 0) disabled, until Return
            // on the key accepts it.
            lockUnlockColumns(row, false);

            // Detached so this row is set up only once.
            row.Loaded -= Row_Loaded;
            var cell = Helpers.DataGridHelper.GetCell(dgProductos, row, 0);
            if (cell != null)
            {
                cell.Focus();
                dgProductos.BeginEdit(); 
            }
        }

        private void dgProductos_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                var current = dgProductos.CurrentCell;
                var producto = current.Item as Producto;

                // The row index comes from the view model and is used to look up the row container
                // in the grid.
                int currentRow = ViewModel.getIndex(producto);
                int currentColumn = current.Column.DisplayIndex;
                DataGridRow currentDGRow = (DataGridRow)dgProductos.ItemContainerGenerator.ContainerFromIndex(currentRow);
                DataGridCell currentCell = Helpers.DataGridHelper.GetCell(dgProductos, currentDGRow, currentColumn);

                if (e.Key == Key.Left || e.Key == Key.Right)
                {
                    if (currentCell.IsEditing)
                    {
                        // Arrows move only while a cell is being edited, and only to columns
                        // strictly between the first and the last. With 6 columns, Left from
                        // column 2 goes to 1, but Left from 1 (to 0) and any move into column 5
                        // are ignored.
                        int newColumn = e.Key == Key.Left ? currentColumn - 1 : currentColumn + 1;
                        if (newColumn > 0 && newColumn < dgProductos.Columns.Count - 1)
                        {
                            var seleccionada = Helpers.DataGridHelper.GetCell(dgProductos, currentDGRow, newColumn);
                            moveToCell(seleccionada);
                        }
                    }
                }

                if (e.Key == Key.Delete)
                {
                    // The whole product is removed only when the cell is not being edited, so
                    // Delete inside an editor still acts on its text.
                    if (!currentCell.IsEditing)
                    {
                        MessageBoxResult result = MessageBox.Show("¿Desea eliminar este articulo?", "Fenix", MessageBoxButton.YesNo, MessageBoxImage.Warning);
                        if (result == MessageBoxResult.Yes)
                        {
                            ViewModel.remove(producto);
                        }
                    }
                }

                if (e.Key == Key.Return && currentCell.IsEditing)
                {
                    // On the key column, a key found in the system or already in the list keeps
                    // the other columns disabled and shows a warning. A new key enables them and
                    // presets costing to "P" and accounting classification to "G".
                    if (currentColumn == 0)
                    {
                        bool isValid = controller.existeClave(producto.DatosGenerales.Clave);
                        isValid = isValid || ViewModel.exist(producto);

                        lockUnlockColumns(currentDGRow, !isValid);
                        if (!isValid)
                        {
                            if (producto != null)
                            {
                                producto.PreciosYControl.Costeo = "P";
                                producto.DatosGenerales.ClasificacionContable = "G";
                            }
                        } else
                        {
                            MessageBox.Show(string.Format("El codigo [{0}] ya existe en el sistema o en la lista actual.", producto.DatosGenerales.Clave),"Fenix", MessageBoxButton.OK, MessageBoxImage.Warning);
                        }
                    }
                    // Marked handled so the grid's own Return behavior does not also run.
                    e.Handled = true;
                    bool endColumn = currentColumn >= dgProductos.Columns.Count - 1;
                    bool endItems = currentRow >= dgProductos.Items.Count - 1;
                    // The next column wraps to 0. With 8 columns, leaving column 7 gives (7+1) % 8
                    // = 0, the first column of the next row.
                    int columnIndex = (currentCell.Column.DisplayIndex + 1) % dgProductos.Columns.Count;

                    // A new product is offered only at the last column of the last row.
                    // addProdduct appends it only if the current product passes validation.
                    if (endColumn && endItems)
                    {
                        MessageBoxResult result = MessageBox.Show("¿Desea agregar otro producto?", "Fenix", MessageBoxButton.YesNo, MessageBoxImage.Question);
                        if (result == MessageBoxResult.Yes)
                        { 
                            e.Handled = true;
                            addProdduct(producto);
                        }
                    } 

                    if(endColumn)
                    {
                        // Past the last column, the cursor moves to the next row's container.
                        currentDGRow = (DataGridRow)dgProductos.ItemContainerGenerator.ContainerFromIndex(++currentRow);
                    }
                    
                    var cell = Helpers.DataGridHelper.GetCell(dgProductos, currentDGRow, columnIndex);

                    moveToCell(cell);
                }
            }
            catch (Exception ex)
            {
                // Any exception raised during navigation is reported in a message box instead of
                // propagating.
                MessageBox.Show(ex.Message, "Error");
            }          
        }

        /// <summary>
        /// Selects and focuses the cell and enters edit mode. It then gives focus to the first
        /// ComboBox in the cell's visual tree, if there is one, so dropdown columns receive
        /// keystrokes directly.
        /// </summary>
        private void moveToCell(DataGridCell cell)
        {
            if (cell != null)
            {
                cell.IsSelected = true;
                dgProductos.SelectedCells.Clear();
                cell.Focus();
                dgProductos.BeginEdit();

                VisualChildren<ComboBox> children = new VisualChildren<ComboBox>();
                ComboBox combobox = children.Find(cell).FirstOrDefault();
                combobox?.Focus();
            }
        }


        /// <summary>
        /// Validates the given product, normally the last row, before appending an empty one. On
        /// failure it shows the reasons and returns to the key cell of the last row.
        /// </summary>
        private void addProdduct(Producto producto)
        {
            string message = "";
            bool isValid = ViewModel.IsValid(producto, out message);
            if (isValid)
            {     
                // Must be attached before addProduct so that the row generated for the new item is
                // caught.
                dgProductos.LoadingRow += dgProductos_LoadingRow;  
                ViewModel.addProduct();
            }
            else
            { 
                MessageBox.Show(message, "Fenix", MessageBoxButton.OK, MessageBoxImage.Warning);
                Helpers.DataGridHelper.SelectCellByIndex(dgProductos, dgProductos.Items.Count - 1, 0);
            }
        }


        /// <summary>
        /// Sets IsEnabled on every cell from column 1 to the end. Column 0, the key, is never
        /// touched.
        /// </summary>
        private void lockUnlockColumns(DataGridRow currentRow, bool isEnabled)
        {
            for (int i = 1; i < dgProductos.Columns.Count; i++)
            {
                var cell = Helpers.DataGridHelper.GetCell(dgProductos, currentRow, i);
                cell.IsEnabled = isEnabled;
            }
        }


        private void btnAddProducto_Click(object sender, RoutedEventArgs e)
        {
            // The last row is the one that must be valid before another is appended.
            Producto lastProduct = ViewModel.Productos.LastOrDefault(); 
            addProdduct(lastProduct);
        }


        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            string message;
            if (ViewModel.IsValid(out message))
            {
                Multialmacen.DialogSelectedMultialmacen dialog = new Multialmacen.DialogSelectedMultialmacen(true,true)
                {
                    Owner = Window.GetWindow(this)
                };
                // Nothing is saved unless the warehouse dialog returns true.
                bool? result = dialog.ShowDialog();
                if (result == true) 
                {
                    Usuario usuario = Sylania.ViewModel.SingletonSession.Usuario;
                    List<ALMACENES> almacenes = dialog.AlmacenesSeleccionados;

                    // Sends the whole list, the session user and the chosen warehouses in one
                    // call.
                    bool success = controller.save(ViewModel.Productos.ToList(), usuario, almacenes);
                    if (success)
                    {
                        Success = true;
                        MessageBoxResult result2 = MessageBox.Show("Guardado con éxito.\n¿Desea Limpiar los campos?", "Fenix. SI/NO", MessageBoxButton.YesNo, MessageBoxImage.Asterisk);
                        if (result2 == MessageBoxResult.Yes)
                        {
                            // Starts over with an empty view model. Success stays true.
                            this.refresh();
                        }
                    }else
                    {
                        // On failure, the controller's accumulated error text is added to the
                        // message.
                        string error = controller.getLogErrores();
                        MessageBox.Show(string.Format("Error al guardar productos. {0}", error), "Fenix", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    } 
                }
            } else
            {
                MessageBox.Show(string.Format("Error: \n{0}",message),"Fenix",MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }  
          
   
    }
}
