/*
 * A WPF window that builds one purchase order in memory and saves it to the database. On load it
 * opens one transactional connection, hands it to most of the controller's repositories, sets the
 * order's folio and warehouse number, and binds the window to the order. Suppliers come from a
 * dialog or a typed key. Products come from a search dialog, a typed code, a per-row replace or a
 * spreadsheet import, and each path goes through addProduct and then a grid refresh. Saving passes
 * validation, an observations dialog and a totals dialog, then splits the order into taxed and
 * untaxed parts and commits or rolls back both together. PDF and spreadsheet previews run
 * controller printers behind a progress dialog.
 */
using Controller;
using Sylania.ProductoOrdenCompra;
using Sylania.Proveedor;
using Microsoft.Win32;
using Model.Abstract;
using Model.Concrete;
using Model.Entities;
using Model.Shared;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace Sylania.Orden
{
    /// <summary>
    /// Interaction logic for OrdenCompra.xaml
    /// </summary>
    public partial class OrdenCompra : Window
    {
        /// <summary>
        /// Created in OrdenCompra_Loaded and null until then, so every handler depends on the
        /// window having loaded first.
        /// </summary>
        private OrdenCompraController controller;
        /// <summary>
        /// Null until a supplier is picked by dialog or typed key. It is passed as is, possibly
        /// null, to the product search dialog.
        /// </summary>
        private Model.Entities.Proveedor proveedorSeleccionado;

        /// <summary>
        /// Shared by every repository except the tax-scheme one. saveOrden commits or rolls back
        /// their combined work once, then closes and reopens the connection for further use.
        /// </summary>
        private TransactionSqlConnectionDB sharedTransactionConnection;

        public OrdenCompra()
        {
            InitializeComponent();
            proveedorSeleccionado = null;
            // Setup waits for Loaded, so Orden and controller stay null while the constructor
            // runs.
            this.Loaded += OrdenCompra_Loaded;
            
        }

        private void OrdenCompra_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Each load starts from an empty order, which replaces any earlier one.
                Orden = new Model.Entities.OrdenCompra();

                this.sharedTransactionConnection = new TransactionSqlConnectionDB();
                
                
                // SqlEsquemaRepository is the only repository here built without the shared
                // transactional connection.
                controller = new OrdenCompraController(new SqlFolioOrdenCompraRepository(sharedTransactionConnection),
                    new SqlOrdenCompraRepository(sharedTransactionConnection),
                    new SqlProductoOrdenCompraRepository(sharedTransactionConnection),
                    new SqlObservacionRepository(sharedTransactionConnection),
                    new SqlEsquemaRepository(), 
                    new SqlCampoLibreRepository(sharedTransactionConnection), 
                    new SqlRegistroHistorialRepository(sharedTransactionConnection));
                
                // These two calls write into Orden and read through controller, so both must
                // already be assigned. A failure here is caught below and leaves the window open
                // without a usable order.
                setNumeroOrden();
                setAlmancen();
                cbOriginal.ItemsSource = new List<Model.Entities.ProductoOrdenCompra>();
                // The DataContext is set last, so bindings first read the order after folio and
                // warehouse are filled in.
                this.DataContext = Orden;
            }
            catch (Exception ex)
            {
                // Any setup failure shows the full exception text, including the stack trace.
                MessageBox.Show(string.Format("Ex: {0}", ex), "Fenix", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            // base.OnClosing runs first so that Closing handlers can cancel. Focus goes back to
            // the owner only when the window will really close.
            if (!e.Cancel && Owner  != null) Owner.Focus();
        }

        private void setAlmancen()
        {
            Orden.NumeroAlmacen = controller.getNumeroAlmacen();
        }

        private void setNumeroOrden()
        {
            Model.Entities.FolioOrdenCompra folio = controller.folioActual();
            // The folio shown is one past the current one, so a stored folio of 41 shows 42.
            // saveOrden reads the current folio again rather than reusing this value.
            Orden.Folio = folio.NumeroFolio + 1;
        }

        private void btnSearchProveedor_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                DialogProveedor dialog = new DialogProveedor();
                dialog.Owner = Window.GetWindow(this);
                // ShowDialog returns a nullable bool, so both false and null count as cancel.
                if (dialog.ShowDialog() == true)
                {
                    Model.Entities.Proveedor proveedor = dialog.ItemSeleccionado;
                    this.proveedorSeleccionado = proveedor;
                    // The supplier key and the supplier object are set together. The text boxes
                    // are filled directly rather than through the binding.
                    Orden.ClaveProveedor = proveedor.Clave;
                    Orden.Proveedor = proveedorSeleccionado;
                    txtProveedor.Text = proveedor.Clave;
                    txtNombre.Text = proveedor.Nombre;
                    txtDireccion.Text = proveedor.Calle;
                    txtPoblacion.Text = proveedor.Localidad;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Ex: {0}", ex), "Fenix", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        private void btnAddProduct_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                DialogBuscadorProductoOrdenCompra dialog = new DialogBuscadorProductoOrdenCompra(proveedorSeleccionado);
                dialog.Owner = this;
                if(dialog.ShowDialog() == true)
                {
                    // Every selected product is stamped through addProduct, and the grid is
                    // rebound only once, after the loop.
                    foreach (var producto in dialog.ItemSeleccionados)
                    {
                        addProduct(producto);
                    }

                    refreshDatagrid();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Ex: {0}", ex), "Fenix", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Stamps a product line from the order and controller lookups, then appends it. Tax fields
        /// come from the scheme named by EsquemaImpuesto, and Precio is always overwritten with the
        /// controller price. With aplicarDescuento true, the order's discount replaces Descuento1,
        /// while false keeps the value the product already holds. The same key added twice gives
        /// two separate lines, because nothing merges duplicates.
        /// </summary>
        private void addProduct(Model.Entities.ProductoOrdenCompra producto, bool aplicarDescuento = true)
        {
            Model.Entities.Esquema esquema = controller.getEsquema(producto.EsquemaImpuesto);
            producto.ClaveEsquema = esquema.Clave;
            producto.IVA = esquema.Iva;
            producto.IEPS = esquema.Ieps;
            producto.NumeroAlmacen = Orden.NumeroAlmacen;
            if (aplicarDescuento)
            {
                producto.Descuento1 = Orden.Descuento;
            }
            producto.Precio = controller.getPrecio(producto.Clave);
            producto.Folio = Orden.Folio;

            // The instance itself is appended, so later edits to this object show up in the order.
            Orden.Productos.Add(producto);
        }

        private void btnImportExcel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                OpenFileDialog openFileDialog = new OpenFileDialog();
                if (openFileDialog.ShowDialog() == true)
                {
                   
                    // Import reads the chosen file into product lines. searchInRepository returns
                    // those found and adds the keys it cannot match into productosNotFound.
                    List<Model.Entities.ProductoOrdenCompra> productos = controller.Import(openFileDialog.FileName);
                    List<string> productosNotFound = new List<string>();
                    List<Model.Entities.ProductoOrdenCompra> productosFounds = controller.searchInRepository(productos, productosNotFound);
                    foreach (var producto in productosFounds)
                    {
                        // Imported lines skip the order discount, so the Descuento1 they already
                        // carry is kept.
                        addProduct(producto,false);
                    }

                    refreshDatagrid();

                    if (productosNotFound.Count > 0)
                    {
                        string message = "";
                        // Builds a bullet per missing key; for missing keys A and B the text
                        // becomes "\n* A\n* B".
                        productosNotFound.ForEach(m => message += string.Format("\n* {0}", m));
                        MessageBox.Show(string.Format("Los siguientes productos no se encuentran en el inventario: {0}", message), "Fenix", MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Ex: {0}", ex), "Fenix", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        private void refreshDatagrid()
        {
            // Clearing and resetting ItemsSource forces the grid to re-read the list, whose
            // changes it is not told about.
            dgProductos.ItemsSource = null;
            dgProductos.ItemsSource = Orden.Productos;
        }

        private void btnSaveOrden_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string messages = "";
                // isValid gathers every failed rule into messages before anything is shown.
                if (isValid(out messages))
                {
                    DialogObservaciones dialogObservaciones = new DialogObservaciones();
                    dialogObservaciones.txtObservaciones.Text = Orden?.Observacion?.Content ?? "";
                    dialogObservaciones.Owner = Window.GetWindow(this);
                    // Cancelling either dialog stops the save. The observation text is written
                    // back before the totals dialog, so it stays on the order even if totals are
                    // cancelled.
                    if (dialogObservaciones.ShowDialog() == true)
                    {
                        Orden.Observacion.Content = dialogObservaciones.Observacion;
                        // The totals dialog gets a view model built over the same order instance.
                        DialogTotales dialogTotales = new DialogTotales(new ViewModel.VmTotales(Orden));
                        dialogTotales.Owner = this;
                        if (dialogTotales.ShowDialog() == true)
                        {
                            saveOrden();
                        }
                    }
                }
                else
                {
                    MessageBox.Show(messages, "Fenix", MessageBoxButton.OK, MessageBoxImage.Hand);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Ex: " + ex, "Fenix", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// Saves the split order inside the shared transaction. A false result from Save is turned
        /// into an exception, so any failure takes the catch path and rolls back both parts.
        /// </summary>
        private void saveOrden()
        {
            bool successTransaction = true;
            Model.Entities.OrdenCompra ordenSinIva = null;
            Model.Entities.OrdenCompra ordenConIva = null;

            bool resultConIva = false;
            bool resultSinIva = false;
            string message = "";
            try 
            {
                // The saving user comes from the session singleton.
                Usuario usuario = ViewModel.SingletonSession.Usuario;
                // Both folios are read once and passed to both saves.
                FolioOrdenCompra currentFolio = this.controller.folioActual();
                FolioObservacion folioObservacion = this.controller.folioObservaciones();
                // Either output may come back null. The untaxed part is saved first, then the
                // taxed part.
                this.controller.splitOrden(this.Orden, out ordenConIva, out ordenSinIva);
                
                if (ordenSinIva != null)
                {   
                    resultSinIva = this.controller.Save(usuario, ordenSinIva, currentFolio, folioObservacion);
                    if (!resultSinIva)
                    {
                        throw new Exception("Error al generar orden de sin iva");
                    }

                    // The untaxed line has no leading newline, so when both parts exist the
                    // message reads untaxed line, newline, taxed line.
                    message += resultSinIva ? string.Format("* Orden sin iva generada con éxito. Folio:{0}.", ordenSinIva.Folio) : "* Error al generar orden sin iva.";
                }

                if (ordenConIva != null)
                {
                    resultConIva = this.controller.Save(usuario, ordenConIva, currentFolio, folioObservacion);
                    if (!resultConIva)
                    {
                        throw new Exception("Error al generar orden de con iva");
                    }

                    message += "\n";
                    message += resultConIva ? string.Format("* Orden con iva generada con éxito. Folio:{0}.", ordenConIva.Folio) : "* Error al generar orden con iva.";
                }
            }
            catch(Exception ex) {
                // An exception from either save lands here, so the finally block rolls back the
                // untaxed save as well when the taxed save fails.
                successTransaction = false;
                MessageBox.Show(ex.ToString(), "Fenix", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            finally
            {
                if (successTransaction)
                {
                    sharedTransactionConnection.commit();
                }
                else
                {
                    sharedTransactionConnection.rollback();
                }

                // Closing and reopening leaves the shared connection ready for later work through
                // the same repositories.
                sharedTransactionConnection.close();
                sharedTransactionConnection.open();
            }

            // Only a committed save shows the result dialog and closes the window. After a
            // rollback the window stays open with the order intact for another attempt.
            if (successTransaction)
            {
                DialogResultSaveOrdenCompra dialog = new DialogResultSaveOrdenCompra(this.controller, ordenConIva, ordenSinIva, resultConIva, resultSinIva, message);
                dialog.ShowDialog();
                Close();
            }
        }
         
        /// <summary>
        /// Checks every rule instead of stopping at the first failure. With no supplier and no
        /// products, for example, the message is the header line plus two bullets and the result is
        /// false.
        /// </summary>
        private bool isValid(out string messages)
        {
            bool IsValid = true;
            // The header is always written, even when the result is true.
            messages = "Listas de errores\n";

            if (string.IsNullOrEmpty(Orden.ClaveProveedor))
            {
                IsValid = false;
                messages += "* No ha seleccionado un proveedor.\n";
            }

            if (Orden.Productos.Count == 0)
            {
                IsValid = false;
                messages += "* No ha seleccionado ningun producto.\n";
            }

            if (string.IsNullOrEmpty(Orden.RefProveedor))
            {
                IsValid = false;
                messages += "* El campo Ref. Proveedor es un campo obligatorio.\n";
            }

            return IsValid;
        }

        private void btnAddObservacion_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The hyperlink sits inside a grid row, so its DataContext is that row's product.
                Hyperlink hyperlink = sender as Hyperlink;
                Model.Entities.ProductoOrdenCompra producto = hyperlink.DataContext as Model.Entities.ProductoOrdenCompra;
                DialogObservaciones dialogObservaciones = new DialogObservaciones();
                dialogObservaciones.txtObservaciones.Text = producto?.Observacion?.Content ?? "";
                dialogObservaciones.Owner = Window.GetWindow(this);
                if (dialogObservaciones.ShowDialog() == true)
                {
                    producto.Observacion.Content = dialogObservaciones.Observacion;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Ex: {0}", ex), "Fenix", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// The product being replaced is the row whose button was clicked. After the swap the list
        /// is re-sorted by NumeroPartida so
        /// the new product takes its place in order.
        /// </summary>
        private void btnReplaceProducto_Click(object sender, RoutedEventArgs e)
        {
            // The clicked button's DataContext is the row's current product line.
            Model.Entities.ProductoOrdenCompra productoActual = (sender as Button).DataContext as Model.Entities.ProductoOrdenCompra;
            TextBox textBox = getTextbox(sender);
            string claveProducto = textBox.Text;
            // The replacement is looked up by the key typed into the row. When it is not found,
            // the order is left unchanged.
            Model.Entities.ProductoOrdenCompra productoToReplace = controller.getProductoBy(claveProducto);

            if (productoToReplace == null)
            {
                MessageBox.Show(string.Format("El producto '{0}' no se encontro en el inventario.", claveProducto), "Fenix", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            // controller.replace receives the new line first and the old line second, before the
            // old line leaves the list.
            controller.replace(productoToReplace, productoActual);
            Orden.Productos.Remove(productoActual);
            // The replacement goes through addProduct with the order discount applied, like a
            // manually added product.
            addProduct(productoToReplace);
            // Productos is assigned a new list, and refreshDatagrid then binds the grid to that
            // new list.
            Orden.Productos = Orden.Productos.OrderBy(p => p.NumeroPartida).ToList();
            refreshDatagrid();
        }

        /// <summary>
        /// Adds the product typed into the row's text box at the end of the list, without
        /// re-sorting.
        /// </summary>
        private void btnAddProducto_Click(object sender, RoutedEventArgs e)
        {
            TextBox textBox = getTextbox(sender);
            string claveProducto = textBox.Text;
            Model.Entities.ProductoOrdenCompra productoToReplace = controller.getProductoBy(claveProducto);

            if (productoToReplace == null)
            {
                MessageBox.Show(string.Format("El producto '{0}' no se encontro en el inventario.", claveProducto), "Fenix", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            addProduct(productoToReplace);
            refreshDatagrid();
        }

        /// <summary>
        /// Expects the button to be a direct child of a Grid. It returns the grid's second visual
        /// child as the text box, whatever the button's own position.
        /// </summary>
        private TextBox getTextbox(Object sender)
        {
            var button = sender as Button;
            var parent = button.Parent as Grid;
            var index = parent.Children.IndexOf(button);
            TextBox textBox = VisualTreeHelper.GetChild(parent, 1) as TextBox;
            return textBox;
        }

        private void btnPreviewPdf_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Cancelling the save dialog skips generation entirely.
                System.Windows.Forms.SaveFileDialog saveFile = new System.Windows.Forms.SaveFileDialog();
                saveFile.Filter = "Pdf files (*.pdf)|*.pdf";
                if (saveFile.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    string path = saveFile.FileName;
                    printOrdenCompraPdf(path);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Error al generar pdf: {0}", ex));
            }
        }

        private void btnPreviewXls_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                System.Windows.Forms.SaveFileDialog saveFile = new System.Windows.Forms.SaveFileDialog();
                saveFile.Filter = "Excel files (*.xlsx)|*.xlsx";
                if (saveFile.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    string path = saveFile.FileName;
                    printOrdenCompraXls(path);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Error al generar pdf: {0}", ex));
            }
        }

        private void printOrdenCompraPdf(string path)
        {
            try
            {
                bool result = false;
                string error = "";
                // Action does the generation, and Callback reacts to the result that Action
                // captured through the closure.
                Zentedor.DialogProgress dialogProgress = new Zentedor.DialogProgress();
                dialogProgress.Owner = Window.GetWindow(this);
                dialogProgress.Action = () => {
                    result = controller.printPdf(Orden, path, out error);
                };
                dialogProgress.Callback = () => {
                    if (result)
                    {
                        // On success the generated file opens in a modal viewer owned by this
                        // window.
                        Reports.HostPdf hostPdf = new Reports.HostPdf(path);
                        hostPdf.Owner = this;
                        hostPdf.ShowDialog();
                    }
                    else
                    {
                        MessageBox.Show("Error al generar reporte.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Hand);
                    }
                };
                dialogProgress.ShowDialog();
            }
            catch (Exception ex)
            {
                // Rethrown as plain text, which btnPreviewPdf_Click catches and shows.
                throw new Exception(ex.ToString());
            }
        }

      
        private void printOrdenCompraXls(string path)
        {
            try
            {
                bool result = false;
                string error = "";
                // Same progress-dialog pattern as the PDF path, but success only shows a message
                // box.
                Zentedor.DialogProgress dialogProgress = new Zentedor.DialogProgress();
                dialogProgress.Owner = Window.GetWindow(this);
                dialogProgress.Action = () => {
                    result = controller.printXls(Orden, path, out error);
                };
                dialogProgress.Callback = () => {
                    if (result)
                    {
                        MessageBox.Show("Reporte generado con éxito.", "Error", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    }
                    else
                    {
                        MessageBox.Show("Error al generar reporte.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Hand);
                    }
                };
                dialogProgress.ShowDialog();
            }
            catch (Exception ex)
            {
                // Rethrown as plain text for btnPreviewXls_Click to show.
                throw new Exception(ex.ToString());
            }
        }

        private void btnAddProductByCodigo_Click(object sender, RoutedEventArgs e)
        {
            string productClave = txtProductByCodigo.Text;
            // Only the trimmed text is checked for emptiness, so whitespace-only input is rejected
            // while the untrimmed text goes to the lookup.
            if (string.IsNullOrEmpty(productClave.Trim()))
            {
                MessageBox.Show("Ingrese un articulo para realizar esta acción.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }

            Model.Entities.ProductoOrdenCompra producto = controller.getProductoBy(productClave);
            if (producto != null)
            {
                // A found product gets the order discount and the current price in addProduct.
                addProduct(producto);
                refreshDatagrid();
            }
            else
            {
                MessageBox.Show("El codigo del producto no se encontro en el inventario.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        private void txtProveedor_KeyDown(object sender, KeyEventArgs e)
        {
            TextBox clave = sender as TextBox;
            string claveProveedor = clave.Text;
            // The length is read before the current key lands in the text. Once it already exceeds
            // 10 characters, the key is marked handled, and Return or Tab still go on to the
            // lookup below.
            if (claveProveedor.Count() > 10)
            {
                e.Handled = true;
            }

            if (e.Key == Key.Return || e.Key == Key.Tab)
            {
                // This repository is built without the shared transactional connection.
                SqlProveedorRepository repo = new SqlProveedorRepository();
                bool exist = repo.exist(claveProveedor);
                // An unknown key clears the box and leaves the current supplier and order fields
                // unchanged.
                if (!exist)
                {
                    MessageBox.Show(String.Format("La Clave del proveedor '{0}' no es válida.", claveProveedor), "Fenix", MessageBoxButton.OK, MessageBoxImage.Warning);
                    clave.Text = "";
                    return;
                }
                
                // Fills the same order fields and text boxes as the supplier dialog does.
                Model.Entities.Proveedor proveedor = repo.getBy(claveProveedor);
                this.proveedorSeleccionado = proveedor;
                Orden.ClaveProveedor = proveedor.Clave;
                Orden.Proveedor = proveedorSeleccionado;
                txtProveedor.Text = proveedor.Clave;
                txtNombre.Text = proveedor.Nombre;
                txtDireccion.Text = proveedor.Calle;
                txtPoblacion.Text = proveedor.Localidad;
                // On success, focus moves on to the delivery field.
                txtEntregarA.Focus();
            }
        }

        private void txtProductByCodigo_KeyDown(object sender, KeyEventArgs e)
        {
            // Only Return triggers the lookup. The steps match the add-by-code button.
            if (e.Key == Key.Return)
            {
                string productClave = txtProductByCodigo.Text;
                if (string.IsNullOrEmpty(productClave.Trim()))
                {
                    MessageBox.Show("Ingrese un articulo para realizar esta acción.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }

                Model.Entities.ProductoOrdenCompra producto = controller.getProductoBy(productClave);
                if (producto != null)
                {
                    addProduct(producto);
                    refreshDatagrid();
                }
                else
                {
                    MessageBox.Show("El codigo del producto no se encontro en el inventario.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Hand);
                }
            }
        }

        /// <summary>
        /// The order being edited and the window's DataContext. OrdenCompra_Loaded replaces it with
        /// a new order on each load.
        /// </summary>
        public Model.Entities.OrdenCompra Orden { set; get; }
    }
}
