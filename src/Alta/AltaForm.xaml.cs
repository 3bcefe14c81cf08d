/*
 * Window for entering a new product: on load it builds one ProductoController over a shared
 * TransactionSqlConnectionDB, creates an empty Producto and fills the four tab grids with editors
 * bound to it. Once rendered, it offers to import the inventory when the controller reports it
 * empty. Saving validates the Producto, rejects an existing Clave, asks which warehouses to use,
 * and passes the selection to the controller. After a successful save the form either starts a
 * blank Producto or keeps the current one with its Clave cleared, then rebuilds the editors.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Controller;
using Sylania.Multialmacen;
using Model.Concrete;
using Model.Entities;
using Model.Shared;
using Sylania.ViewModel;

namespace Sylania.Alta
{
    public partial class AltaForm : Window
    {
        /// <summary>
        /// Created in AltaForm_Loaded and used by the render handler and the save button, so both
        /// depend on Loaded having succeeded first.
        /// </summary>
        private ProductoController controller;
        /// <summary>
        /// The same instance goes to the controller and to every repository whose constructor takes
        /// one here; the other repositories are built without it.
        /// </summary>
        private TransactionSqlConnectionDB sharedTransactionConnection;

        public AltaForm()
        {
            InitializeComponent();
            this.Loaded += AltaForm_Loaded;
            this.ContentRendered += AltaForm_ContentRendered;
        }

        /// <summary>
        /// WPF raises ContentRendered after Loaded, so the controller from AltaForm_Loaded already
        /// exists when inventarioVacio is called.
        /// </summary>
        private void AltaForm_ContentRendered(object sender, EventArgs e)
        {
            var found = controller.inventarioVacio();
            if (found)
            {
                  var result = MessageBox.Show("¿Desea importar el inventario?", "Fenix",
                                    MessageBoxButton.YesNo, MessageBoxImage.Question);
              if ((result).Equals(MessageBoxResult.Yes))
              {
                // Shown modally with this form as owner, so the import finishes before the user
                // can edit the product.
                DialogProgress progress = new DialogProgress(controller);
                progress.Owner = this;
                progress.ShowDialog();
              }
            }
        }

        private void AltaForm_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                sharedTransactionConnection = new TransactionSqlConnectionDB();

                controller = new ProductoController(sharedTransactionConnection,
                    new SqlProductoRepository(sharedTransactionConnection),
                    new SqlPrecioRepository(sharedTransactionConnection),
                    new SqlRegistroHistorialRepository(sharedTransactionConnection),
                    new SqlFolioProductoRepository(),
                    new SqlClaveProveedorProductoRepository(sharedTransactionConnection),
                    new SqlRespaldoProductoRepository(), new SqlProveedorFamiliaRepository(),
                    new SqlLineaProductoRepository(), new SqlCodigoProdServRepository(), new SqlInveAltaRepository(sharedTransactionConnection),
                    new SqlConfiguracionRepository(), new Model.ConcreteSae7.SqlMULTRepository(sharedTransactionConnection),
                    new SqlRemoteMultiInveRepository(sharedTransactionConnection));
                // The folio is not fetched yet; btnSave_Click does that on the first click while
                // this flag is false.
                IsFirstSave = false;
                // A Producto must exist before reload, because every user control is built around
                // it.
                createProducto();
                reload();
            }
            catch (Exception ex)
            {
                // The whole exception text is shown, and the form stays open without a controller.
                MessageBox.Show(String.Format("Ex: {0}", ex), "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            base.OnClosing(e);
            // Focus goes back to the owner only when no handler cancelled the close.
            if (!e.Cancel && Owner != null) Owner.Focus();
        }

        /// <summary>
        /// The editors get the Producto instance in their constructors, so they must be rebuilt
        /// whenever Producto is replaced or changed in code, as createProducto and clonarProducto
        /// do.
        /// </summary>
        private void reload()
        {
            gridDatosGenerales.Children.Clear();
            gridPreciosYControl.Children.Clear();
            gridRegistroYAcumulado.Children.Clear();
            gridDatosAdicionales.Children.Clear();

            gridDatosGenerales.Children.Add(new UCDatosGenerales(Producto));
            gridPreciosYControl.Children.Add(new UCPreciosYControl(Producto));
            gridRegistroYAcumulado.Children.Add(new UCRegistroYAcumulado(Producto));
            gridDatosAdicionales.Children.Add(new UCDatosAdicionales(Producto));
            // Lets bindings in the button panel resolve against this form's properties.
            spButtons.DataContext = this;
            // Returns the user to the first tab after each rebuild.
            tabDatos.SelectedIndex = 0;
        }

        /// <summary>
        /// Keeps every entered value for another entry except the key, which must be typed again
        /// because the save path rejects keys that already exist.
        /// </summary>
        public void clonarProducto()
        {
            Producto.DatosGenerales.Clave = "";
            Producto.IsEnabled = false;
        }

        /// <summary>
        /// All four sections are created non-null because reload and isValid read them without
        /// checks.
        /// </summary>
        public void createProducto()
        {
            Producto prod = new Producto();
            prod.DatosGenerales = new DatosGenerales();
            prod.PreciosYControl = new PreciosYControl();
            prod.RegistroYAcumulados = new RegistroYAcumulados();
            prod.DatosAdicionales = new DatosAdicionales();
            Producto = prod;
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            Usuario user = ViewModel.SingletonSession.Usuario;   

            // The folio is requested only on the first click. The flag is set even when the
            // request throws, so a failed request is not repeated on later clicks.
            if (!IsFirstSave)
            {
                try
                {
                    Folio = controller.getNextFolio();
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Error al consultar folio: "+ex);
                }
                IsFirstSave = true;
            }

            var saved = false;
            try
            {
                string errors;
                if (isValid(out errors))
                {
                    // A duplicate key is refused before the warehouse dialog opens, so nothing is
                    // written for it.
                    if (!controller.Exist(Producto.DatosGenerales.Clave))
                    {
                        var replicacionautomatica = controller.replicacionAutomaticaEnMultialmacen();
                        DialogSelectedMultialmacen dialogalmacenes = new DialogSelectedMultialmacen(true,replicacionautomatica, null);
                        dialogalmacenes.Owner = Window.GetWindow(this);
                        var result = dialogalmacenes.ShowDialog();
                        // ShowDialog returns a nullable bool; a cancelled or closed dialog gives
                        // false or null, and the method ends without saving or showing a message.
                        if (result != null && result == true)
                        {
                            var selectedAlmacenes = dialogalmacenes.AlmacenesSeleccionados;
                            // The selected warehouses are passed along with the Producto, and the
                            // session user comes from SingletonSession.
                            saved = controller.Save(user, Producto, selectedAlmacenes, true);
                            if (saved)
                            {
                                IsFirstSave=true;
                                var result2 = MessageBox.Show("Producto guardado con éxito." +
                                                              "¿Desea limpiar los campos?", "FENIX.", 
                                                              MessageBoxButton.YesNo, MessageBoxImage.Question);
                                if (result2 == MessageBoxResult.Yes)
                                {
                                    // Yes starts a blank product; No keeps the data with the key
                                    // cleared. In both cases reload rebuilds the editors.
                                    createProducto();
                                }
                                else
                                {
                                    clonarProducto();
                                }
                                reload();                               
                            }
                            else
                            {
                                MessageBox.Show("Error al guardar producto", "FENIX", 
                                    MessageBoxButton.OK, MessageBoxImage.Error);
                            }
                        }
                    }
                    else
                    {
                        MessageBox.Show(String.Format("El producto '{0}'ya se encuentra registrado.", 
                            Producto.DatosGenerales.Clave), "Fenix", 
                            MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    }
                }
                else
                {
                    MessageBox.Show(errors, "FENIX", MessageBoxButton.OK, MessageBoxImage.Error);
                }             
            }
            catch (Exception ex)
            {
                // This catches failures from Exist, the dialog and Save, so an exception never
                // leaves the window.
                MessageBox.Show("Error al guardar: " + ex);
            }

        }

        /// <summary>
        /// Every check runs, so the user sees all problems at once. Messages always starts with the
        /// header and gains one bullet per failed rule. For example, a 17-character Clave with an
        /// empty UnidadEntrada returns false with two bullets.
        /// </summary>
        private bool isValid(out string messages)
        {
            var isvalid = true;
            messages = "Lista de errores:\n";

            if (Producto.DatosGenerales.Clave.Length > 16)
            {
                isvalid = false;
                messages += "* La clave del producto no debe exceder los 16 caracteres.\n";
            }
            if (Producto.DatosGenerales.Descripcion.Length > 40)
            {
                isvalid = false;
                messages += "* La descripcion del producto no debe exceder los 40 caracteres.\n";
            }
            if (Producto.DatosGenerales.Linea.Length > 40)
            {
                isvalid = false;
                messages += "* La Linea del producto no debe exceder los 5 caracteres.\n";
            }
            if (Producto.DatosGenerales.ControlAlmacen.Length > 10)
            {
                isvalid = false;
                messages += "* El control de almacen no debe exceder los 10 caracteres.\n";
            }
            if (Producto.DatosGenerales.CodigoProdServ.Length > 10)
            {
                isvalid = false;
                messages += "* El codigo de productos y servicios SAT no debe exceder los 10 caracteres.\n";
            }

            if (String.IsNullOrEmpty(Producto.DatosGenerales.Linea))
            {
                isvalid = false;
                messages += "* Seleccione o escriba una linea de producto válida.\n";
            }
            if (String.IsNullOrEmpty(Producto.DatosGenerales.UnidadEntrada))
            {
                isvalid = false;
                messages += "* Seleccione una unidad de entrada.\n";
            }
            if (String.IsNullOrEmpty(Producto.DatosGenerales.UnidadSalida))
            {
                isvalid = false;
                messages += "* Seleccione una unidad de salida.\n";
            }
            if (String.IsNullOrEmpty(Producto.DatosGenerales.CodigoProdServ))
            {
                isvalid = false;
                messages += "* Seleccione una codigo de productos y servicio.\n";
            }
            if (String.IsNullOrEmpty(Producto.PreciosYControl.Proveedor1))
            {
                isvalid = false;
                messages += "* Seleccione un proveedor.\n";
            }
            if (String.IsNullOrEmpty(Producto.PreciosYControl.Categoria))
            {
                isvalid = false;
                messages += "* Seleccione una categoria.\n";
            }
            // Only values of 1 or more pass; 0 and negative numbers are rejected.
            if (Producto.PreciosYControl.Esquema < 1)
            {
                isvalid = false;
                messages += "* Seleccione un esquema valido.\n";
            }
            return isvalid;
        }

        /// <summary>
        /// This button only closes the form.
        /// </summary>
        private void btnCerrar_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// The object the four editors edit. Save, validation and the duplicate check all read this
        /// one instance.
        /// </summary>
        public Producto Producto
        {
            get;
            set;
        }

        /// <summary>
        /// False after Loaded; the first save click sets it to true, and so does every successful
        /// save.
        /// </summary>
        public bool IsFirstSave
        {
            get;
            set;
        }

        /// <summary>
        /// Holds the result of getNextFolio from the first save click.
        /// </summary>
        public FolioProducto Folio
        {
            get;
            set;
        }
    }
}
