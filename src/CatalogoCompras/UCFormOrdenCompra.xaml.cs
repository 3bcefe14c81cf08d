/*
 * Builds and saves a purchase order form. Reset prepares a VMOrdenCompraSae view model and hosts a
 * UCDataGridPartidasDocumentoCompra grid bound to it. The view model is either new, taking its
 * folio and warehouse from the controller, or an existing one whose partidas are reloaded. Save
 * takes the user through observation and total dialogs, has the controller split and save the
 * order, and prints a PDF for each order that comes back. A supplier can come from a search dialog
 * or a typed key checked with the controller, and both paths go through addProvedor. The view
 * model, default partidas and default supplier must be assigned before Loaded fires, because Reset
 * reads them then.
 */
using Controller.FaseII;
using Model.Entities;
using Sylania;
using Sylania.Orden;
using Sylania.Proveedor;
using Sylania.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Sylania.CatalogoCompras
{
    /// <summary>
    /// Lógica de interacción para UCFormOrdenCompra.xaml
    /// </summary>
    public partial class UCFormOrdenCompra : UserControl
    {
        /// <summary>
        /// Column positions handed to the partidas grid in Reset. Only the end column changes, to
        /// INDEX_COLUMN_END_DESCUENTO_EN_CASCADA, when cascade discounts are on.
        /// </summary>
        private int INDEX_COLUMN_CANT = 0;
        private int INDEX_COLUMN_PRODUCT = 1;
        private int INDEX_COLUMN_DESCUENTO = 3;
        private int INDEX_COLUMN_END = 6;
        private int INDEX_COLUMN_END_DESCUENTO_EN_CASCADA = 12;

        OrdenComprasController controller;
        UCDataGridPartidasDocumentoCompra ucPartidas;
        /// <summary>
        /// Passed to a new view model and used to pick the grid's end column. It is set only in the
        /// constructor, so it stays fixed for the life of the control.
        /// </summary>
        private bool useDescuentoEnCascada = false;

        public UCFormOrdenCompra(OrdenComprasController controller, bool useDescuentoEnCascada = false)
        {
            InitializeComponent();
            this.controller = controller;
            Loaded += UCFormCompra_Loaded;
            this.useDescuentoEnCascada = useDescuentoEnCascada;
        }
        private void UCFormCompra_Loaded(object sender, RoutedEventArgs e)
        {
            Reset();
        }
        /// <summary>
        /// A null VMOrdenCompraSae means a new, editable order, while a preset one is an existing
        /// order. The partidas grid is rebuilt on every call, and clearing gridPartidas first keeps
        /// only one grid hosted.
        /// </summary>
        public void Reset()
        {
            if (VMOrdenCompraSae == null)
            {
                VMOrdenCompraSae = new VMOrdenCompraSae(useDescuentoEnCascada);
                VMOrdenCompraSae.OrdenSae.Folio = controller.getFolioConsecutivo();
                VMOrdenCompraSae.OrdenSae.NumeroAlmacen = controller.getNumeroAlmacen();

                // si el productor por defecto tiene partidas asignadas las cargo en el documento.
                if(PartidasOrdenDefault?.Count > 0)
                {
                    VMOrdenCompraSae.addPartidas(PartidasOrdenDefault);
                }

                // si tiene un proveedor por defecto, lo asigno
                if(ProveedorDefault != null)
                {
                    VMOrdenCompraSae.addProveedor(ProveedorDefault);
                }

                mainGrid.IsEnabled = true;
            }
            else
            {
                // In multi-order mode the preset view model is used exactly as given: its partidas
                // are not reloaded and the form stays enabled.
                if (IsModeMultiOrden == false)
                {
                    //si estoy editando una orden existente, cagas sus partidas y las agrego al documento
                    setPartidas();
                    // An existing order is shown locked. canSave also refuses to save while the
                    // view model is in update mode.
                    mainGrid.IsEnabled = false;
                }
            }

            DataContext = VMOrdenCompraSae.OrdenSae;
            ucPartidas = new UCDataGridPartidasDocumentoCompra();
            ucPartidas.TipoPartida = TipoPartidaCompra.O;
            ucPartidas.VmDocumentoSae = VMOrdenCompraSae;
            ucPartidas.INDEX_COLUMN_CANT = INDEX_COLUMN_CANT;
            ucPartidas.INDEX_COLUMN_PRODUCT = INDEX_COLUMN_PRODUCT;
            ucPartidas.INDEX_COLUMN_DESCUENTO = INDEX_COLUMN_DESCUENTO;
            ucPartidas.INDEX_COLUMN_END = useDescuentoEnCascada ? INDEX_COLUMN_END_DESCUENTO_EN_CASCADA : INDEX_COLUMN_END;
            // The grid's own new-product action calls addNuevoProducto directly, so it does not go
            // through the supplier check in btnAddProduct_Click.
            ucPartidas.ActionNuevoProducto = addNuevoProducto;
            gridPartidas.Children.Clear();
            gridPartidas.Children.Add(ucPartidas);
        }
        /// <summary>
        /// Returns true only when the controller reports no failure. Declining any prompt or
        /// dialog, or saving in update mode, returns false. A failed print changes only the message
        /// shown, not the return value.
        /// </summary>
        public bool Save()
        {
            bool resultado = false;
            // Starts true and is ANDed with each print result, so one failed print makes it false.
            // If the save yields neither order, it stays true.
            bool pdfsPrint = true;

            if (canSave())
            {
                //si no recibí toda la cantidad pedida pregunto si quiero guardar de todas formas
                if (!ucPartidas.quitarPartidasNoAsignadasYContinuar())                
                {
                    return false;
                }

                bool add = DialogObservaciones.showDialogObservacion(VMOrdenCompraSae.OrdenSae.Observacion, Window.GetWindow(this));
                if (add)
                {
                    DialogTotalOrden total = new DialogTotalOrden(VMOrdenCompraSae.OrdenSae);
                    total.Owner = Window.GetWindow(this);
                    if (total.ShowDialog() == true)
                    {
                        Model.Entities.Usuario usuario = SingletonSession.Usuario;
                        AltaOrdenCompraSae OrdenSae = VMOrdenCompraSae.OrdenSae;
                        OrdenSae.TipoOrden = cbTipoOrden.Text;
                        OrdenSae.TipoPedido = cbTipoPedido.Text;

                        // The controller can return an order with IVA, one without, or both. Each
                        // non-null one is printed with all its partidas, and this happens before
                        // Fail is checked.
                        ResultSaveOrdenCompra result = controller.splitAndSave(OrdenSae, usuario);
                        resultado = !result.Fail;

                        // imprimo los pdf
                        if (result.OrdenConIva != null)
                        {
                            string pathOrdenConIva = getPath(result.OrdenConIva);
                            bool r = controller.printPdf(result.OrdenConIva, pathOrdenConIva, true);

                            // The result keeps the PDF path only when printing succeeded and holds
                            // an empty string otherwise; ViewResultOrdenCompra then shows this
                            // result.
                            result.PathOrdenConIva = r ? pathOrdenConIva : "";
                            pdfsPrint &= r;
                        }


                        if (result.OrdenSinIva != null)
                        {
                            string pathOrdenSinIva = getPath(result.OrdenSinIva);
                            bool r = controller.printPdf(result.OrdenSinIva, pathOrdenSinIva, true);

                            result.PathOrdenSinIva = r ? pathOrdenSinIva : "";
                            pdfsPrint &= r;
                        }

                        // si hubo un error los muestro de lo contrario el usario solo acepta
                        if (result.Fail)
                        {
                            // The controller's log holds the failure text left by splitAndSave.
                            string message = controller.getLog();
                            MessageBox.Show(string.Format("No se pudo guardar la compra. Error: {0}", message), "Sylania", MessageBoxButton.OK, MessageBoxImage.Warning);
                        }
                        else
                        {
                            if (pdfsPrint)
                            {
                                ViewResultOrdenCompra v = new ViewResultOrdenCompra(result);
                                v.Owner = Window.GetWindow(this);
                                v.ShowDialog();
                            }
                            else
                            {
                                MessageBox.Show("Documento generado con éxito. Pero hubo un error al imprimir.");
                            }
                        }
                    }
                }
            }
            else
            {
                MessageBox.Show("Opcion deshabilitada. No se pueden realizar cambios.", "Sylania", MessageBoxButton.OK, MessageBoxImage.Warning);
            }

            return resultado;
        }
        /// <summary>
        /// Returns the controller's cancel result. The log is shown only when the cancel failed and
        /// the log has text.
        /// </summary>
        public bool Cancel()
        {
            bool resultado = false;
            AltaOrdenCompraSae OrdenSae = VMOrdenCompraSae.OrdenSae;
            Model.Entities.Usuario Usuario = SingletonSession.Usuario;
            resultado = controller.cancel(OrdenSae, Usuario);

            string log = controller.getLog();
            if (!string.IsNullOrEmpty(log) && !resultado)
            {
                MessageBox.Show(string.Format("Error: {0}", log), "Sylania", MessageBoxButton.OK, MessageBoxImage.Warning);
            }

            return resultado;
        }
        private bool canSave()
        {
            return VMOrdenCompraSae.IsModeUpdate == false;
        }
        private void btnSearchProveedor_Click(object sender, RoutedEventArgs e)
        {
            DialogProveedor dProveedor = new DialogProveedor();
            dProveedor.Owner = Window.GetWindow(this);
            if (dProveedor.ShowDialog() == true)
            {
                Model.Entities.Proveedor proveedor = dProveedor.ItemSeleccionado;
                addProvedor(proveedor);
            }
        }
        // imprimo la orden de compra
        public void reimprimir()
        {
            // Only works for a saved order in update mode. Answering Yes prints only the partidas
            // still pending reception, and No prints all of them. The file goes to the path
            // getPath gives for this folio, the same one Save's prints use. The viewer opens only
            // when printing succeeded, and any exception is shown with its full text.
            try
            {
                if (VMOrdenCompraSae.IsModeUpdate)
                {
                    bool todasLasPartidas = true;
                    if (MessageBox.Show("¿Desea imprimir unicamente las partidas pendientes por recibir?", "SI/NO", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                    {
                        todasLasPartidas = false;
                    }
                    else
                    {
                        todasLasPartidas = true;
                    }

                    string path = getPath(VMOrdenCompraSae.OrdenSae);
                    string pathOutput = SettingsModuloCompra.getPathCompras();

                    bool result = controller.printPdf(VMOrdenCompraSae.OrdenSae, path, todasLasPartidas);
                    if (result)
                    {
                        Reports.HostPdf hostPdfOutput = new Reports.HostPdf(path);
                        hostPdfOutput.Owner = Window.GetWindow(this);
                        hostPdfOutput.ShowDialog();
                    }
                }
                else
                {
                    MessageBox.Show("Opción no disponible.", "Sylania", MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(string.Format("Error al generar pdf. {0}", e.ToString()), "Sylania", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        private void setPartidas()
        {
            IEnumerable<PAR_COMPO> partidas = controller.getPartidasBy(VMOrdenCompraSae.OrdenSae.Folio);
            VMOrdenCompraSae.addPartidas(partidas.ToList());
        }
        /// <summary>
        /// The file name is the configured order prefix followed by the trimmed folio, placed in
        /// the configured orders folder. For example, a prefix P and a folio " 00045 " give
        /// P00045.pdf.
        /// </summary>
        private string getPath(AltaOrdenCompraSae ordenCompraSae)
        {
            string pathOutputDefault = SettingsModuloCompra.getPathOrdenes();
            string name = string.Format("{0}{1}.pdf", SettingsModuloCompra.getNombreArchivoOrdenes(), ordenCompraSae.Folio.Trim());
            string path = System.IO.Path.Combine(pathOutputDefault, name);
            return path;
        }
        /// <summary>
        /// KeyDown fires before the pressed key changes the text, so value is the text typed so
        /// far. Once it has more than 10 characters the event is marked handled. Return and Tab
        /// then check the key with the controller.
        /// </summary>
        private void txtProveedor_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            var textBox = sender as TextBox;

            string value = textBox.Text;
            if (value.Count() > 10)
            {
                e.Handled = true;
            }

            if (e.Key == System.Windows.Input.Key.Return || e.Key == System.Windows.Input.Key.Tab)
            {
                // An unknown key, or a supplier that addProvedor rejects, clears the view model's
                // supplier and marks the key handled, so no stale supplier stays on the order.
                bool exist = controller.existProveedor(value);
                if (!exist)
                {
                    MessageBox.Show(string.Format("La Clave del proveedor '{0}' no es válida.", value), "Sylania", MessageBoxButton.OK, MessageBoxImage.Warning);
                    VMOrdenCompraSae.removeProveedor();
                    e.Handled = true;
                }
                else
                {
                    Model.Entities.Proveedor proveedor = controller.getProveedor(value);
                    if (!addProvedor(proveedor))
                    {
                        VMOrdenCompraSae.removeProveedor();
                        e.Handled = true;
                    }
                }
            }
        }
        /// <summary>
        /// Shared by the search dialog and the typed key. IsProveedorValido makes the decision, and
        /// any rejected supplier is reported to the user as suspended. Returns whether the supplier
        /// was set.
        /// </summary>
        private bool addProvedor(Model.Entities.Proveedor proveedor)
        {
            bool resultado = false;

            if (VMOrdenCompraSae.IsProveedorValido(proveedor))
            {
                VMOrdenCompraSae.addProveedor(proveedor);
                resultado = true;
            }
            else
            {
                MessageBox.Show("El proveedor seleccionado esta suspendido, seleccione un proveedor activo para continuar", "Sylania", MessageBoxButton.OK, MessageBoxImage.Warning);
            }

            return resultado;
        }
        private void btnAddProduct_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Products can only be added once a supplier is set. Exceptions here are written
                // to the console only, and no message reaches the user.
                if (VMOrdenCompraSae.OrdenSae.Proveedor == null)
                {
                    MessageBox.Show("Seleccione un proveedor para realizar esta acción. Escriba el proveedor y presione enter", "Sylania", MessageBoxButton.OK, MessageBoxImage.Warning);
                }
                else
                {
                    addNuevoProducto();
                }
            }
            catch(Exception ex)
            {
                Console.WriteLine(string.Format("Error: {0}", ex));
            }
        }
        private void addNuevoProducto()
        {
            // valido que termine de capturar todas las partidas
            if (VMOrdenCompraSae.ValidLastPartida())
            {
                // The cast expects the view model's partidas to be AltaOrdenCompraSae_Partida.
                // With no rows, lastItem is null and a null observation is passed. The last row's
                // observation goes to the grid before the new row is added.
                var lastItem = (AltaOrdenCompraSae_Partida)VMOrdenCompraSae.OrdenSae.Partidas.LastOrDefault();
                ucPartidas.setObservacionePartida(lastItem?.Observacion);
                VMOrdenCompraSae.addPartida();
            }
            else
            {
                MessageBox.Show("Debe asignar un producto valido al ultimo registro", "Sylania", MessageBoxButton.OK, MessageBoxImage.Warning);
                ucPartidas.SelectLastPartida();
            }
        }

        /// <summary>
        /// Assign this before the control loads to open an existing order. If it is left null,
        /// Reset creates a new one.
        /// </summary>
        public ViewModel.VMOrdenCompraSae VMOrdenCompraSae { get; set; }
        /// <summary>
        /// Read by Reset only when it creates a new order, and only when the collection is not
        /// empty.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<AltaOrdenCompraSae_Partida> PartidasOrdenDefault { get; set; }
        public Model.Entities.Proveedor ProveedorDefault { get; set; }
        public bool IsModeMultiOrden
        {
            get; set;
        }
    }
}
