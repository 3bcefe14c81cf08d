using Controller;
using Sylania.ViewModel;
using Model.Abstract;
using Model.Concrete;
using Model.Entities;
using Model.Shared;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Sylania.CambioPrecio
{
    /// <summary>
    /// Lógica de interacción para CambioPrecio.xaml
    /// </summary>
    public partial class CambioPrecio : Window
    {
        public Boolean Success { get; set; } = false;

        private CambioPrecioController controller;

        private Sylania.ProductoOrdenCompra.UCBuscadorProductoOrdenCompra ucBuscador;
        private TransactionSqlConnectionDB sharedTransactionConnection;
        public List<ProductoCambioPrecio> Cambios { get; set; }
        public List<CodigoPrecio> ProductosDefault { get; set; }

        /// <summary>
        /// Constructor de la clase
        /// </summary>
        public CambioPrecio()
        {
            InitializeComponent();
            this.Loaded += CambioPrecio_Loaded;
        }

        /// <summary>
        /// Evento que se genera al cargar la ventana
        /// </summary>
        /// <param name="sender">Control usado que ejecuta el evento</param>
        /// <param name="e">Evento en si</param>
        private void CambioPrecio_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                //Creamos una transaccion para las consultas de insercion y actualizacion, de esta forma
                //si no se hace el commit desde este modulo, tambien se puede hacer rollback de las consultas
                //generadas desde el controier y repository; y no solo de este modulo. Se desfase la transaccion
                //de la conexxion.
                sharedTransactionConnection = new TransactionSqlConnectionDB();
                this.ucBuscador = new ProductoOrdenCompra.UCBuscadorProductoOrdenCompra(null);
                this.gridBuscador.Children.Add(this.ucBuscador);
                // A null connection is passed on purpose to the repositories that only read,
                // keeping them outside the shared transaction.
                ISqlConnectionDB sinConexion = null;
                IProductoOrdenCompraRepository productoOrdenCompraRepo = new SqlProductoOrdenCompraRepository(sinConexion);
                //Usa un objeto de conexion de la transaccion
                IRegistroHistorialRepository historialRepo = new SqlRegistroHistorialRepository(sharedTransactionConnection);
                IPrecioRepository precioRepo = new SqlPrecioRepository(sinConexion);
                //Usa un objeto de conexion de la transaccion
                IProductoCambioPrecioRepository productoCambioPrecioRepo = new SqlProductoCambioPrecioRepository(sharedTransactionConnection);
                IFolioCambioPrecioRepository folioRepo = new SqlFolioCambioPrecioRepository();
                IEsquemaRepository esquemaRepo = new SqlEsquemaRepository();
                IProductoOrdenCompraRepository repo = new SqlProductoOrdenCompraRepository(sinConexion);
                //Usa un objeto de conexion de la transaccion
                IInveCPRepository invecpRepository = new SqlInveCPRepository(sharedTransactionConnection);
                ILineaProductoRepository lineaProductoRepo = new SqlLineaProductoRepository();
                IUnidadMedidaRepository unidadMedidaRepo = new SqlUnidadMedidaRepository();
                IProveedorRepository proveedorRepo = new SqlProveedorRepository();
                ICategoriaProveedorRepository categoriaProveedorRepo = new SqlCategoriaProveedorRepository();
                ICodigoProdServRepository codigoProdServRepo = new SqlCodigoProdServRepository();
                controller = new CambioPrecioController(productoOrdenCompraRepo, historialRepo, precioRepo, productoCambioPrecioRepo, folioRepo, esquemaRepo, repo, invecpRepository, lineaProductoRepo, unidadMedidaRepo, proveedorRepo, categoriaProveedorRepo, codigoProdServRepo);
                this.Cambios = new List<ProductoCambioPrecio>();

                // ProductosDefault must be set by the caller before the window loads; it is read
                // only here, and a null or empty list leaves the grid empty.
                if (ProductosDefault?.Count > 0)
                {
                    // This runs after Cambios is created, because reloadFromExternalModule adds to
                    // it.
                    reloadFromExternalModule();
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Ex: {0}", ex), "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Evento que se genera al cerrar la ventana
        /// </summary>
        /// <param name="e">Evento de cancelar</param>
        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            if (!e.Cancel)
            {
                if (this.Owner != null)
                    this.Owner.Focus();
            }
        }

        /// <summary>
        /// Evento generado al querer realizar la busqueda con el uso de la unidad 'Buscar Productos'
        /// </summary>
        /// <param name="sender">Control usado que ejecuta el evento</param>
        /// <param name="e">Evento en si</param>
        private void btnSelectedProducts_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var selectedProducts = ucBuscador.datagridProductos.SelectedItems;
                foreach (Model.Entities.ProductoOrdenCompra producto in selectedProducts)
                {
                    // Prices and tax scheme are filled on the purchase-order product before it is
                    // converted, so the new row starts with the current values.
                    controller.setPreciosYEsquema(producto);
                    Model.Entities.ProductoCambioPrecio pCP = Model.Entities.ProductoCambioPrecio.From(producto);
                    // Duplicates are detected by Clave; a repeated product is skipped with a
                    // warning and the rest of the selection is still added.
                    if (existeEnCambios(pCP))
                    {
                        MessageBox.Show(string.Format("El articulo '{0}' que intenta agregar ya existe.", producto), "Fenix", MessageBoxButton.OK, MessageBoxImage.Warning);
                        continue;
                    }
                    this.Cambios.Add(pCP);
                }
                this.reloadCambios();
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Ex: {0}", ex), "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Metodo que se usa para verificar si un producto esta en los cambios de precio
        /// </summary>
        /// <param name="productoCP">Producto del cumbio de precio</param>
        /// <returns></returns>
        private bool existeEnCambios(ProductoCambioPrecio productoCP)
        {
            bool exist = false;
            // Equals is called on each stored Clave, so a row with a null Clave would throw here.
            int number = (from cp in this.Cambios
                          where cp.Clave.Equals(productoCP.Clave)
                          select cp).Count();
            exist = (number > 0);
            return exist;
        }

        /// <summary>
        /// Se recarga (Se pinta) los cambios de precio
        /// </summary>
        private void reloadCambios()
        {
            // Resetting to null first makes the grid rebind even when the same list instance is
            // assigned again, because List does not raise change notifications.
            this.productosCambioPrecio.ItemsSource = null;
            this.productosCambioPrecio.ItemsSource = this.Cambios;
        }

        /// <summary>
        /// Evento generado al querer llamar a la unidad 'Buscar Linea de Productos'
        /// </summary>
        /// <param name="sender">Control usado que ejecuta el evento</param>
        /// <param name="e">Evento en si</param>
        private void btnChangeLineaProd_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Sylania.Linea.DialogLinea dialog = new Linea.DialogLinea();
                if (dialog.ShowDialog() == true)
                {
                    // The row is the one of the clicked button.
                    ProductoCambioPrecio pCP = ((sender as Button).DataContext as ProductoCambioPrecio);
                    Model.Entities.LineaProducto linea = dialog.ItemSeleccionado;
                    pCP.LineaProduccion = linea.Linea;
                    pCP.IsValidLineaProduccion = true;

                    // Index 0 is the TextBox in the same cell Grid as the "..." button, placed in
                    // column 0 by the XAML template.
                    TextBox textbox = getTextbox(sender, 0);
                    textbox.BorderBrush = Brushes.Black;
                    textbox.Foreground = Brushes.Black;

                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Ex: {0}", ex), "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Evento generado al querer llamar a la unidad 'Buscar Unidad de Medida'
        /// </summary>
        /// <param name="sender">Control usado que ejecuta el evento</param>
        /// <param name="e">Evento en si</param>
        private void btnChangeUnidadMedida_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Sylania.Unidad.DialogUnidades dialog = new Unidad.DialogUnidades();
                if (dialog.ShowDialog() == true)
                {
                    ProductoCambioPrecio pCP = ((sender as Button).DataContext as ProductoCambioPrecio);
                    Model.Entities.UnidadMedida unidad = dialog.ItemSeleccionado;
                    pCP.UnidadMedida = unidad.Clave;
                    pCP.IsValidUnidadMedida = true;

                    TextBox textbox = getTextbox(sender, 0);
                    textbox.BorderBrush = Brushes.Black;
                    textbox.Foreground = Brushes.Black;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Ex: {0}", ex), "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Evento generado al querer llamar a la unidad 'Buscar Unidad de Medida de Alta'
        /// </summary>
        /// <param name="sender">Control usado que ejecuta el evento</param>
        /// <param name="e">Evento en si</param>
        private void btnChangeUnidadAlta_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Sylania.Unidad.DialogUnidades dialog = new Unidad.DialogUnidades();
                if (dialog.ShowDialog() == true)
                {
                    ProductoCambioPrecio pCP = ((sender as Button).DataContext as ProductoCambioPrecio);
                    Model.Entities.UnidadMedida unidad = dialog.ItemSeleccionado;
                    pCP.UnidadAlta = unidad.Clave;
                    pCP.IsValidUnidadAlta = true;

                    TextBox textbox = getTextbox(sender, 0);
                    textbox.BorderBrush = Brushes.Black;
                    textbox.Foreground = Brushes.Black;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Ex: {0}", ex), "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Evento generado al querer llamar a la unidad 'Buscar Esquema'
        /// </summary>
        /// <param name="sender">Control usado que ejecuta el evento</param>
        /// <param name="e">Evento en si</param>
        private void btnClaveEsquemaImpu_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Sylania.Esquema.DialogEsquema dialog = new Sylania.Esquema.DialogEsquema();
                if (dialog.ShowDialog() == true)
                {
                    Model.Entities.Esquema esquema = dialog.ItemSeleccionado;
                    ProductoCambioPrecio pCP = ((sender as Button).DataContext as ProductoCambioPrecio);
                    // A scheme Clave that is not a whole number leaves esquemaID at 0 and is still
                    // marked valid.
                    int esquemaID = 0;
                    int.TryParse(esquema.Clave, out esquemaID);
                    pCP.ClaveEsquemaImpu = esquemaID;
                    // Iva and Ieps are copied only when the scheme is picked from the dialog;
                    // typing a scheme in the cell updates only the key.
                    pCP.Iva = esquema.Iva;
                    pCP.Ieps = esquema.Ieps;
                    pCP.IsValidClaveEsquemaImpu = true;

                    TextBox textbox = getTextbox(sender, 0);
                    textbox.BorderBrush = Brushes.Black;
                    textbox.Foreground = Brushes.Black;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Ex: {0}", ex), "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Evento generado al querer llamar a la unidad 'Buscar Proveedor'
        /// </summary>
        /// <param name="sender">Control usado que ejecuta el evento</param>
        /// <param name="e">Evento en si</param>
        private void btnClvProv_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Sylania.Proveedor.DialogProveedor dialog = new Proveedor.DialogProveedor();
                if (dialog.ShowDialog() == true)
                {
                    Model.Entities.Proveedor proveedor = dialog.ItemSeleccionado;
                    ProductoCambioPrecio pCP = ((sender as Button).DataContext as ProductoCambioPrecio);
                    pCP.ClvProv = proveedor.Clave;
                    pCP.IsValidClvProv = true;

                    TextBox textbox = getTextbox(sender, 0);
                    textbox.BorderBrush = Brushes.Black;
                    textbox.Foreground = Brushes.Black;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Ex: {0}", ex), "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Evento generado al querer llamar a la unidad 'Buscar Categoria de Proveedor'
        /// </summary>
        /// <param name="sender">Control usado que ejecuta el evento</param>
        /// <param name="e">Evento en si</param>
        private void btnClvCatProv_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Sylania.CategoriaProveedor.DialogCategoriaProveedor dialog = new CategoriaProveedor.DialogCategoriaProveedor();
                if (dialog.ShowDialog() == true)
                {
                    Model.Entities.CategoriaProveedor categoriaProveedor = dialog.ItemSeleccionado;
                    ProductoCambioPrecio pCP = ((sender as Button).DataContext as ProductoCambioPrecio);
                    pCP.ClvCatProv = categoriaProveedor.Clave;
                    pCP.IsValidClvCatProv = true;

                    TextBox textbox = getTextbox(sender, 0);
                    textbox.BorderBrush = Brushes.Black;
                    textbox.Foreground = Brushes.Black;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Ex: {0}", ex), "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Evento generado al querer llamar a la unidad 'Buscar Codigo Prod Serv'
        /// </summary>
        /// <param name="sender">Control usado que ejecuta el evento</param>
        /// <param name="e">Evento en si</param>
        private void btnCve_ProdServ_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Sylania.CodigoProdServ.DialogCodigoProdServ dialog = new CodigoProdServ.DialogCodigoProdServ();
                if (dialog.ShowDialog() == true)
                {
                    Model.Entities.CodigoProdServ codigoProdServ = dialog.ItemSeleccionado;
                    ProductoCambioPrecio pCP = ((sender as Button).DataContext as ProductoCambioPrecio);
                    pCP.CVE_PRODSERV = codigoProdServ.Codigo;
                    pCP.IsValidCVE_PRODSERV = true;

                    TextBox textbox = getTextbox(sender, 0);
                    textbox.BorderBrush = Brushes.Black;
                    textbox.Foreground = Brushes.Black;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Ex: {0}", ex), "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Evento generado al hacer click en el boton 'Guardar Cambios'
        /// </summary>
        /// <param name="sender">Control usado que ejecuta el evento</param>
        /// <param name="e">Evento en si</param>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            //El resultado en donde se ejecutan las consultas me manda un resultado, si es exitoso es true, si no es false
            //todas las consultas realizadas pasan por este resultado final.
            bool result = true;
            try
            {
                int numberSuccess = 0;
                Model.Entities.Usuario login = SingletonSession.Usuario;
                // A single invalid row blocks the whole save, even rows that were not modified.
                if (this.isValidProductos())
                {
                    // With no rows, result stays true and an empty transaction is committed
                    // without any message.
                    if (this.Cambios.Count > 0)
                    {
                        foreach (var cambio in Cambios)
                        {
                            // Once one change fails, the remaining rows are not sent, since the
                            // whole transaction will be rolled back anyway and further writes
                            // would only be discarded.
                            if (!result)
                                break;
                            if (cambio.IsModified)
                            {
                                // Only rows marked IsModified are sent; unchanged rows count
                                // neither as success nor failure, so numberSuccess can be lower
                                // than Cambios.Count while result stays true.
                                bool success = this.controller.CambiarPrecio(login, cambio);
                                result &= success;
                                //Se suman los elementos que fueron exitosos, en resumen algo asi
                                //numberSuccess + ( success ? 1 : 0 )
                                numberSuccess += success ? 1 : 0;
                            }
                        }
                        // The rows are committed only when all of them succeeded; after a failure
                        // the finally block rolls back the rows counted here as well.
                        if (result)
                            MessageBox.Show(numberSuccess + " Elementos insertados con éxito", "Fenix", MessageBoxButton.OK, MessageBoxImage.Information);
                        else
                            MessageBox.Show("Error al guardar cambios. No se guardó ningún elemento.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
                else
                {
                    result = false;
                    MessageBox.Show("Revise que las celdas tengan los valores permitidos.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
                    // The window stays open so the cells can be corrected; finally still runs.
                    return;
                }

            }
            catch (Exception ex)
            {
                result = false;
                MessageBox.Show(string.Format("Error al guardar cambios: {0}", ex));
            }
            finally
            {
                //Si el proceso es correcto (result = true) entonces procedemos a hacer el commit de la transaccion, 
                //es decir, confirmar la insersion de datos.
                if (result)
                {
                    // Commit and rollback both act on the one shared transaction, so every write
                    // made through historialRepo, productoCambioPrecioRepo and invecpRepository
                    // during this save is confirmed or discarded together; writes through the
                    // repositories built without it fall outside this decision.
                    this.sharedTransactionConnection.commit();
                }
                else
                {
                    this.sharedTransactionConnection.rollback();
                }
                //Finalmente cerramos la conexion y la abrimos para poder realizar mas acciones.
                this.sharedTransactionConnection.close();
                this.sharedTransactionConnection.open();
                this.Success = result;
            }
            // The window closes after every save attempt but a failed validation; Success tells the
            // caller whether the changes were written.
            this.Close();
        }

        /// <summary>
        /// Metodo que valida que los productos cumplan con sus campos de valores respectivos, si no regresa false,
        /// sino regresa true
        /// </summary>
        /// <returns>True si los productos son validos, falso si no lo son.</returns>
        private bool isValidProductos()
        {
            bool result = true;
            foreach (ProductoCambioPrecio producto in this.Cambios)
            {
                if (!producto.IsValid)
                {
                    result = false;
                    break;
                }
            }
            return result;
        }

        public IEnumerable<DataGridRow> GetDataGridRows(DataGrid grid)
        {
            var itemsSource = grid.ItemsSource as IEnumerable;
            // A grid without ItemsSource yields no rows, and items whose row is not generated,
            // such as those scrolled out of view with virtualization, are left out.
            if (null == itemsSource) yield break;
            foreach (var item in itemsSource)
            {
                var row = grid.ItemContainerGenerator.ContainerFromItem(item) as DataGridRow;
                if (null != row) yield return row;
            }
        }

        /// <summary>
        /// Evento generado al hacer click en el boton '...' (Reemplazar producto)
        /// </summary>
        /// <param name="sender">Control usado que ejecuta el evento</param>
        /// <param name="e">Evento en si</param>
        private void btnReplaceProducto_Click(object sender, RoutedEventArgs e)
        {
            // The row being replaced is the clicked button's, and the new code comes from its TextBox.
            ProductoCambioPrecio productoCPToRemove = ((sender as Button).DataContext as ProductoCambioPrecio);
            // The default index 1 is the Clave TextBox between the "+" and "..." buttons in the
            // Articulo cell template.
            TextBox textbox = getTextbox(sender);
            string textValue = textbox.Text;
            // The lookup uses whatever text the Clave cell holds; its binding is OneWay, so typing
            // there changes only what is looked up, not the row.
            Model.Entities.ProductoOrdenCompra productoToAdd = this.controller.getProductoBy(textValue);
            if (productoToAdd == null)
            {
                MessageBox.Show(string.Format("El producto '{0}' no se encontro en el inventario.", textValue), "Fenix", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            else
            {
                this.controller.setPreciosYEsquema(productoToAdd);
                ProductoCambioPrecio pCP = Model.Entities.ProductoCambioPrecio.From(productoToAdd);
                // Replacing does not check for duplicates; if the new product is already listed it
                // appears twice.
                this.Cambios.Remove(productoCPToRemove);
                this.Cambios.Add(pCP);
                // The list is reassigned to a new sorted copy, so any outside reference to the old
                // Cambios list no longer sees later changes.
                this.Cambios = this.Cambios.OrderBy(p => p.Clave).ToList();
                this.reloadCambios();
            }
        }

        /// <summary>
        /// Evento generado al hacer click en el boton '+' (Añadir producto)
        /// </summary>
        /// <param name="sender">Control usado que ejecuta el evento</param>
        /// <param name="e">Evento en si</param>
        private void btnAddProducto_Click(object sender, RoutedEventArgs e)
        {
            TextBox textbox = getTextbox(sender);
            string textValue = textbox.Text;
            // Unlike the selection button, "+" and the code box add the product without checking
            // existeEnCambios, so the same Clave can be added twice.
            Model.Entities.ProductoOrdenCompra productoToAdd = this.controller.getProductoBy(textValue);
            if (productoToAdd == null)
            {
                MessageBox.Show(string.Format("El producto '{0}' no se encontro en el inventario.", textValue), "Fenix", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            else
            {
                this.controller.setPreciosYEsquema(productoToAdd);
                ProductoCambioPrecio pCP = Model.Entities.ProductoCambioPrecio.From(productoToAdd);
                this.Cambios.Add(pCP);
                this.reloadCambios();
            }
        }

        /// <summary>
        /// Metodo que recibe el sender y en base del padre del mismo (Padre del padre) se busca el textbox y se regresa
        /// </summary>
        /// <param name="sender">Control usado que realiza el evento</param>
        /// <param name="index">Index donde se encuentra el textbox tomando en cuenta del padre del padre usado en un grid</param>
        /// <returns>Regresa el textbox encontrado (si existe)</returns>
        private TextBox getTextbox(object sender, int index = 1)
        {
            Button button = sender as Button;
            Grid gridParent = button.Parent as Grid;
            TextBox textbox = VisualTreeHelper.GetChild(gridParent, index) as TextBox;
            return textbox;
        }

        /// <summary>
        /// Evento usado cuando en el campo de 'Linea de Producto' se realiza alguna interaccion en el grid, esto
        /// es cuando se presiona alguna tecla (Recibe el evento del TextBox)
        /// </summary>
        /// <param name="sender">Control usado que ejecuta el evento</param>
        /// <param name="e">Evento en si</param>
        private void lineaProducto_KeyDown(object sender, KeyEventArgs e)
        {
            // Return and Tab validate without a message box; the later LostFocus validation shows
            // the message, so a bad value is reported once.
            if (e.Key == Key.Return || e.Key == Key.Tab)
            {
                this.validarLinea(sender, false);
            }
        }

        /// <summary>
        /// Evento usado cuando en el campo de 'Linea de Producto' se deja de tener el foco en el campo. es
        /// cuando se clickea en otro control (Recibe el evento del TextBox)
        /// </summary>
        /// <param name="sender">Control usado que ejecuta el evento</param>
        /// <param name="e">Evento en si</param>
        private void lineaProducto_LostFocus(object sender, RoutedEventArgs e)
        {
            this.validarLinea(sender);
        }


        /// <summary>
        /// Metodo que valida en el queryProvider (Que contiene solamente la tabla lineaProducto a consultar) 
        /// la linea del producto
        /// </summary>
        /// <param name="sender">Control usado que ejecuta el evento</param>
        /// <param name="showMessage">Boolean que indica que si se muestra el mensaje (si no es valido) o no</param>
        private void validarLinea(object sender, bool showMessage = true)
        {
            TextBox textbox = sender as TextBox;
            // The row comes from the TextBox DataContext, so typed edits act on their own row
            // whatever is selected.
            ProductoCambioPrecio productoCP = (textbox.DataContext as ProductoCambioPrecio);
            string linea = textbox.Text;
            if (this.controller.existLinea(linea))
            {
                // The stored value is the one the controller returns for the typed text, not the
                // raw text.
                productoCP.LineaProduccion = this.controller.getLinea(linea);
                productoCP.IsValidLineaProduccion = true;
                textbox.BorderBrush = Brushes.Black;
                textbox.Foreground = Brushes.Black;
            }
            else
            {
                productoCP.IsValidLineaProduccion = false;
                if (showMessage)
                    MessageBox.Show("La linea de producto no es válida.", "Error", MessageBoxButton.OK, MessageBoxImage.Error);

                // The red colouring is queued on the dispatcher so it is applied after the current
                // key or focus handling finishes and stays in place.
                this.Dispatcher.BeginInvoke(new ThreadStart(() =>
                {
                    textbox.BorderBrush = Brushes.Red;
                    textbox.Foreground = Brushes.Red;
                }), null);
            }
        }

        /// <summary>
        /// Evento usado cuando en el campo de 'Unidad de Medida' se realiza alguna interaccion en el grid, esto
        /// es cuando se presiona alguna tecla (Recibe el evento del TextBox)
        /// </summary>
        /// <param name="sender">Control usado que ejecuta el evento</param>
        /// <param name="e">Evento en si</param>
        private void unidadMedida_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Tab)
            {
                this.validarUnidadMedida(sender, false);
            }
        }

        /// <summary>
        /// Evento usado cuando en el campo de 'Unidad de Medida' se deja de tener el foco en el campo. es
        /// cuando se clickea en otro control (Recibe el evento del TextBox)
        /// </summary>
        /// <param name="sender">Control usado que ejecuta el evento</param>
        /// <param name="e">Evento en si</param>
        private void unidadMedida_LostFocus(object sender, RoutedEventArgs e)
        {
            this.validarUnidadMedida(sender);
        }

        /// <summary>
        /// Metodo que valida en el queryProvider (Que contiene solamente la tabla lineaProducto a consultar) 
        /// la Unidad de Medida
        /// </summary>
        /// <param name="sender">Control usado que ejecuta el evento</param>
        /// <param name="showMessage">Boolean que indica que si se muestra el mensaje (si no es valido) o no</param>
        private void validarUnidadMedida(object sender, bool showMessage = true)
        {
            TextBox textbox = sender as TextBox;
            ProductoCambioPrecio productoCP = (textbox.DataContext as ProductoCambioPrecio);
            string unidadMedida = textbox.Text;
            if (this.controller.existUnidadMedida(unidadMedida))
            {
                productoCP.IsValidUnidadMedida = true;
                productoCP.UnidadMedida = this.controller.getUnidadMedida(unidadMedida);
                textbox.BorderBrush = Brushes.Black;
                textbox.Foreground = Brushes.Black;
            }
            else
            {
                productoCP.IsValidUnidadMedida = false;
                if (showMessage)
                    MessageBox.Show("La Unidad de medida no es válida.", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                this.Dispatcher.BeginInvoke(new ThreadStart(() =>
                {
                    textbox.BorderBrush = Brushes.Red;
                    textbox.Foreground = Brushes.Red;
                }), null);
            }
        }

        /// <summary>
        /// Evento usado cuando en el campo de 'Unidad de Alta' se realiza alguna interaccion en el grid, esto
        /// es cuando se presiona alguna tecla (Recibe el evento del TextBox)
        /// </summary>
        /// <param name="sender">Control usado que ejecuta el evento</param>
        /// <param name="e">Evento en si</param>
        private void unidadAlta_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Tab)
            {
                this.validarUnidadAlta(sender, false);
            }
        }

        /// <summary>
        /// Evento usado cuando en el campo de 'Unidad de Alta' se deja de tener el foco en el campo. es
        /// cuando se clickea en otro control (Recibe el evento del TextBox)
        /// </summary>
        /// <param name="sender">Control usado que ejecuta el evento</param>
        /// <param name="e">Evento en si</param>
        private void unidadAlta_LostFocus(object sender, RoutedEventArgs e)
        {
            // Passing true is the same as the default; here the message is shown only when focus
            // leaves.
            this.validarUnidadAlta(sender, true);
        }

        /// <summary>
        /// Metodo que valida en el queryProvider (Que contiene solamente la tabla lineaProducto a consultar) 
        /// la Unidad de Alta
        /// </summary>
        /// <param name="sender">Control usado que ejecuta el evento</param>
        /// <param name="showMessage">Boolean que indica que si se muestra el mensaje (si no es valido) o no</param>
        private void validarUnidadAlta(object sender, bool showMessage = true)
        {
            TextBox textbox = sender as TextBox;
            ProductoCambioPrecio productoCP = (textbox.DataContext as ProductoCambioPrecio);
            string unidadMedida = textbox.Text;
            if (this.controller.existUnidadMedida(unidadMedida))
            {
                productoCP.IsValidUnidadAlta = true;
                productoCP.UnidadAlta = this.controller.getUnidadMedida(unidadMedida);
                textbox.BorderBrush = Brushes.Black;
                textbox.Foreground = Brushes.Black;
            }
            else
            {
                productoCP.IsValidUnidadAlta = false;
                if (showMessage)
                    MessageBox.Show("La Unidad de alta no es válida.", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                this.Dispatcher.BeginInvoke(new ThreadStart(() =>
                {
                    textbox.BorderBrush = Brushes.Red;
                    textbox.Foreground = Brushes.Red;
                }), null);
            }
        }

        /// <summary>
        /// Evento usado cuando en el campo de 'Clave Esquemas' se realiza alguna interaccion en el grid, esto
        /// es cuando se presiona alguna tecla (Recibe el evento del TextBox)
        /// </summary>
        /// <param name="sender">Control usado que ejecuta el evento</param>
        /// <param name="e">Evento en si</param>
        private void esquema_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Tab)
            {
                this.validarEsquema(sender, false);
            }
        }

        /// <summary>
        /// Evento usado cuando en el campo de 'Clave Esquemas' se deja de tener el foco en el campo. es
        /// cuando se clickea en otro control (Recibe el evento del TextBox)
        /// </summary>
        /// <param name="sender">Control usado que ejecuta el evento</param>
        /// <param name="e">Evento en si</param>
        private void esquema_LostFocus(object sender, RoutedEventArgs e)
        {
            this.validarEsquema(sender);
        }

        /// <summary>
        /// Metodo que valida en el queryProvider (Que contiene solamente la consulta a la tabla Esquemma, por medio del Precio) 
        /// la clave del esquema
        /// </summary>
        /// <param name="sender">Control usado que ejecuta el evento</param>
        /// <param name="showMessage">Boolean que indica que si se muestra el mensaje (si no es valido) o no</param>
        private void validarEsquema(object sender, bool showMessage = true)
        {
            TextBox textbox = sender as TextBox;
            ProductoCambioPrecio productoCP = (textbox.DataContext as ProductoCambioPrecio);
            string esquema = textbox.Text;
            if (this.controller.existEsquema(esquema))
            {
                productoCP.IsValidClaveEsquemaImpu = true;
                string claveEsquema = this.controller.getEsquema(esquema);
                int claveEsquemaInt = 0;
                // A scheme key that is not numeric is stored as 0 while still marked valid.
                int.TryParse(claveEsquema, out claveEsquemaInt);
                productoCP.ClaveEsquemaImpu = claveEsquemaInt;
                textbox.BorderBrush = Brushes.Black;
                textbox.Foreground = Brushes.Black;
            }
            else
            {
                productoCP.IsValidClaveEsquemaImpu = false;
                // Unlike the other fields, the scheme cell turns red at once, and the queued
                // dispatcher action is empty.
                textbox.BorderBrush = Brushes.Red;
                textbox.Foreground = Brushes.Red;
                if (showMessage)
                    MessageBox.Show("El esquema no es válido.", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                this.Dispatcher.BeginInvoke(new ThreadStart(() =>
                {
                }), null);
            }
        }

        /// <summary>
        /// Evento usado cuando en el campo de 'Clave Proveedor' se realiza alguna interaccion en el grid, esto
        /// es cuando se presiona alguna tecla (Recibe el evento del TextBox)
        /// </summary>
        /// <param name="sender">Control usado que ejecuta el evento</param>
        /// <param name="e">Evento en si</param>
        private void claveProveedor_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Tab)
            {
                this.validarClaveProveedor(sender, false);
                // Leaving Handled false lets Tab and Return keep moving focus after validation.
                e.Handled = false;
            }
        }

        /// <summary>
        /// Evento usado cuando en el campo de 'Clave Proveedor' se deja de tener el foco en el campo. es
        /// cuando se clickea en otro control (Recibe el evento del TextBox)
        /// </summary>
        /// <param name="sender">Control usado que ejecuta el evento</param>
        /// <param name="e">Evento en si</param>
        private void claveProveedor_LostFocus(object sender, RoutedEventArgs e)
        {
            this.validarClaveProveedor(sender, true);
            e.Handled = false;
        }

        /// <summary>
        /// Metodo que valida en el queryProvider (Que contiene solamente la tabla lineaProducto a consultar) 
        /// la clave del proveedor
        /// </summary>
        /// <param name="sender">Control usado que ejecuta el evento</param>
        /// <param name="showMessage">Boolean que indica que si se muestra el mensaje (si no es valido) o no</param>
        private void validarClaveProveedor(object sender, bool showMessage = true)
        {
            TextBox textbox = sender as TextBox;
            ProductoCambioPrecio productoCP = (textbox.DataContext as ProductoCambioPrecio);
            string proveedorClave = textbox.Text;
            if (this.controller.existClaveProveedor(proveedorClave))
            {
                productoCP.IsValidClvProv = true;
                productoCP.ClvProv = this.controller.getClaveProveedor(proveedorClave);
                textbox.BorderBrush = Brushes.Black;
                textbox.Foreground = Brushes.Black;
            }
            else
            {
                productoCP.IsValidClvProv = false;
                if (showMessage)
                    MessageBox.Show("La clave del proveedor no es válida.", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                this.Dispatcher.BeginInvoke(new ThreadStart(() =>
                {
                    textbox.BorderBrush = Brushes.Red;
                    textbox.Foreground = Brushes.Red;
                }), null);
            }
        }

        /// <summary>
        /// Evento usado cuando en el campo de 'Categoria Proveedor' se realiza alguna interaccion en el grid, esto
        /// es cuando se presiona alguna tecla (Recibe el evento del TextBox)
        /// </summary>
        /// <param name="sender">Control usado que ejecuta el evento</param>
        /// <param name="e">Evento en si</param>
        private void categoriaProveedor_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Tab)
            {
                this.validarCategoriaProveedor(sender, false);
            }
        }

        /// <summary>
        /// Evento usado cuando en el campo de 'Categoria Proveedor' se deja de tener el foco en el campo. es
        /// cuando se clickea en otro control (Recibe el evento del TextBox)
        /// </summary>
        /// <param name="sender">Control usado que ejecuta el evento</param>
        /// <param name="e">Evento en si</param>
        private void categoriaProveedor_LostFocus(object sender, RoutedEventArgs e)
        {
            this.validarCategoriaProveedor(sender);
        }

        /// <summary>
        /// Metodo que valida en el queryProvider (Que contiene solamente la tabla lineaProducto a consultar) 
        /// la clave del proveedor
        /// </summary>
        /// <param name="sender">Control usado que ejecuta el evento</param>
        /// <param name="showMessage">Boolean que indica que si se muestra el mensaje (si no es valido) o no</param>
        private void validarCategoriaProveedor(object sender, bool showMessage = true)
        {
            TextBox textbox = sender as TextBox;
            ProductoCambioPrecio productoCP = (textbox.DataContext as ProductoCambioPrecio);
            string categoria = textbox.Text;
            if (this.controller.existCategoriaProveedor(categoria))
            {
                productoCP.IsValidClvCatProv = true;
                productoCP.ClvCatProv = this.controller.getCategoriaProveedor(categoria);
                textbox.BorderBrush = Brushes.Black;
                textbox.Foreground = Brushes.Black;
            }
            else
            {
                productoCP.IsValidClvCatProv = false;
                if (showMessage)
                    MessageBox.Show("La clave del proveedor no es válida.", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                this.Dispatcher.BeginInvoke(new ThreadStart(() =>
                {
                    textbox.BorderBrush = Brushes.Red;
                    textbox.Foreground = Brushes.Red;
                }), null);
            }
        }

        /// <summary>
        /// Evento usado cuando en el campo de 'Clave Prod Serv' se realiza alguna interaccion en el grid, esto
        /// es cuando se presiona alguna tecla (Recibe el evento del TextBox)
        /// </summary>
        /// <param name="sender">Control usado que ejecuta el evento</param>
        /// <param name="e">Evento en si</param>
        private void CodigoProdServ_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Tab)
            {
                this.validarCodigoProdServ(sender, false);
            }
        }

        /// <summary>
        /// Evento usado cuando en el campo de 'Clave Prod Serv' se deja de tener el foco en el campo. es
        /// cuando se clickea en otro control (Recibe el evento del TextBox)
        /// </summary>
        /// <param name="sender">Control usado que ejecuta el evento</param>
        /// <param name="e">Evento en si</param>
        private void CodigoProdServ_LostFocus(object sender, RoutedEventArgs e)
        {
            this.validarCodigoProdServ(sender);
        }

        /// <summary>
        /// Metodo que valida en el queryProvider (Que contiene solamente la tabla lineaProducto a consultar) 
        /// la clave del proveedor
        /// </summary>
        /// <param name="sender">Control usado que ejecuta el evento</param>
        /// <param name="showMessage">Boolean que indica que si se muestra el mensaje (si no es valido) o no</param>
        private void validarCodigoProdServ(object sender, bool showMessage = true)
        {
            TextBox textbox = sender as TextBox;
            ProductoCambioPrecio productoCP = (textbox.DataContext as ProductoCambioPrecio);
            string codigoProdServ = textbox.Text;
            if (this.controller.existCodigoProdServ(codigoProdServ))
            {
                productoCP.IsValidCVE_PRODSERV = true;
                productoCP.CVE_PRODSERV = this.controller.getCodigoProdServ(codigoProdServ);
                textbox.BorderBrush = Brushes.Black;
                textbox.Foreground = Brushes.Black;
            }
            else
            {
                productoCP.IsValidCVE_PRODSERV = false;
                if (showMessage)
                    MessageBox.Show("El código SAT no es válido.", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                this.Dispatcher.BeginInvoke(new ThreadStart(() =>
                {
                    textbox.BorderBrush = Brushes.Red;
                    textbox.Foreground = Brushes.Red;
                }), null);
            }
        }

        /// <summary>
        /// Evento usado cuando en el campo de agregar productos se realiza alguna interaccion en el grid, esto
        /// es cuando se presiona alguna tecla (Recibe el evento del TextBox)
        /// </summary>
        /// <param name="sender">Control usado que ejecuta el evento</param>
        /// <param name="e">Evento en si</param>
        private void txtAddProduct_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                string filter = txtAddProduct.Text;
                // Whitespace-only input is rejected before the inventory lookup; Text of a WPF
                // TextBox is an empty string rather than null when cleared.
                if (string.IsNullOrEmpty(filter.Trim()))
                {
                    MessageBox.Show("Ingrese un articulo para realizar esta acción.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                Model.Entities.ProductoOrdenCompra productoToAdd = this.controller.getProductoBy(filter);
                if (productoToAdd == null)
                {
                    MessageBox.Show(string.Format("El producto '{0}' no se encontro en el inventario.", filter), "Fenix", MessageBoxButton.OK, MessageBoxImage.Warning);
                }
                else
                {
                    this.controller.setPreciosYEsquema(productoToAdd);
                    ProductoCambioPrecio pCP = Model.Entities.ProductoCambioPrecio.From(productoToAdd);
                    this.Cambios.Add(pCP);
                    this.reloadCambios();
                }
            }
        }

        /// <summary>
        /// Metodo que se llama solamente si el modulo es usada desde otro modulo asi de la forma en que se busca
        /// solamente por el id y es algo diferente a la forma en que se usa en el modulo en si se va llenando
        /// un codigoPrecio
        /// </summary>
        private void reloadFromExternalModule()
        {
            foreach (var codigoPrecio in ProductosDefault)
            {
                try
                {
                    // Products are looked up by CVE_ART; codes not found in inventory are skipped
                    // silently.
                    var producto = this.controller.getProductoBy(codigoPrecio.CVE_ART);
                    if (producto != null)
                    {
                        this.controller.setPreciosYEsquema(producto);
                        ProductoCambioPrecio pCP = Model.Entities.ProductoCambioPrecio.From(producto);
                        // The price brought in by the calling module replaces the one loaded by
                        // setPreciosYEsquema.
                        pCP.Precio1 = codigoPrecio.PRECIO;
                        this.Cambios.Add(pCP);
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(string.Format("Error: {0}", ex));
                }
            }
            // The grid is refreshed once after all codes, not per code.
            this.reloadCambios();
        }
    }
}
