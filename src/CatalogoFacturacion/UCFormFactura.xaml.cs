/*
 * A WPF form for capturing a new invoice or showing a saved one, built around a VMFacturaSae view
 * model and a FacturaController. When the control loads, it either starts a new invoice (folio and
 * warehouse taken from the controller, form editable) or loads the saved invoice's lines and locks
 * the form. It then binds the form to the invoice and places a line grid that shares the same view
 * model. Save runs line validation, the observations dialog and the totals dialog, then saves
 * through the controller and prints a PDF. The key and button handlers fill in the client, the
 * vendor, the linked quotations or remissions, and the sale type.
 */
using Controller;
using Controller.FaseII;
using Sylania.Orden;
using Sylania.Reports;
using Sylania.ViewModel;
using Model;
using Model.Abstract;
using Model.Concrete;
using Model.ConcreteSae7;
using Model.Entities;
using Model.Mock;
using FacturaController = Controller.FaseII.FacturaController;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Sylania.CatalogoFacturacion
{
    /// <summary>
    /// Interaction logic for UCFormFactura.xaml
    /// </summary>
    public partial class UCFormFactura : UserControl
    {
        /// <summary>
        /// Shared by every operation: it supplies folio and warehouse, saves, cancels, prints, and
        /// returns the log text shown when something fails.
        /// </summary>
        private FacturaController controller;
        /// <summary>
        /// Created in the Loaded handler, so Save and addNuevoProducto depend on the control having
        /// loaded first.
        /// </summary>
        private UCDataGridPartidasDocumentoFactura ucPartidas;

        /// <summary>
        /// Column positions handed to the line grid: quantity is column 0, product is column 1 and
        /// the last column is 9.
        /// </summary>
        private int INDEX_COLUMN_PRODUCT = 1;
        private int INDEX_COLUMN_CANT = 0;
        private int INDEX_COLUMN_END = 9;

        /// <summary>
        /// The UI is built on Loaded, not here, so the host can assign VMFacturaSae after
        /// construction and before the control is shown.
        /// </summary>
        public UCFormFactura(FacturaController controller)
        {
            InitializeComponent();
            this.controller = controller;
            this.Loaded += UCFormCotizacion_Loaded;
        }

        /// <summary>
        /// The host sets this to show a saved invoice; if it is left null, Loaded creates a blank
        /// invoice.
        /// </summary>
        public VMFacturaSae VMFacturaSae { get; set; }

        private void UCFormCotizacion_Loaded(object sender, RoutedEventArgs e)
        {
            // Shown again with the same invoice (the host re-adding the form), nothing is rebuilt.
            if (ucPartidas != null && ucPartidas.VmDocumentoSae == VMFacturaSae) return;
            // Init the view model
            if (VMFacturaSae == null)
            {
                // Its new data
                VMFacturaSae = new VMFacturaSae();
                // A new invoice gets its folio and warehouse number from the controller when it
                // loads.
                VMFacturaSae.FacturaSae.Folio = controller.getFolioConsecutivo();
                VMFacturaSae.FacturaSae.NumeroAlmacen = controller.getNumeroAlmacen();
                mainGrid.IsEnabled = true;
            }
            else // the data was saved previously
            {
                // Lines are loaded into the view model before the grid is created, so the grid
                // starts with them.
                SetPartidas();
                mainGrid.IsEnabled = false;
            }
            // The DataContext is the invoice itself, not the view model, so the form's bindings
            // resolve against invoice fields.
            DataContext = VMFacturaSae.FacturaSae;

            // The grid's request for a new line goes through addNuevoProducto, so it gets the same
            // last-line check as the Add button, but not the button's client check.
            ucPartidas = new UCDataGridPartidasDocumentoFactura()
            {
                TipoPartida = TipoPartidaFactura.F,
                VmDocumentoSae = VMFacturaSae,
                INDEX_COLUMN_CANT = INDEX_COLUMN_CANT,
                INDEX_COLUMN_PRODUCT = INDEX_COLUMN_PRODUCT,
                INDEX_COLUMN_END = INDEX_COLUMN_END,
                ActionNuevoProducto = addNuevoProducto,
             };

            // Cleared first so the container only ever holds the current grid.
            gridPartidas.Children.Clear();
            gridPartidas.Children.Add(ucPartidas);
        }

        /// <summary>
        /// Returns true only when controller.save succeeds. It returns false if the invoice is
        /// already saved, if line validation stops, if either dialog is dismissed, or if the save
        /// fails. A print failure after saving does not change the result.
        /// </summary>
        public bool Save()
        {
            bool flag = false;

            if (canSave())
            {
                // 1. Validar productos
                if (!ucPartidas.quitarPartidasNoAsignadasYContinuar()) return flag;

                // 2. Observaciones
                var observacion = DialogObservaciones.showDialogObservacion(VMFacturaSae.FacturaSae.Observacion, Window.GetWindow(this));
                // The observations dialog returns a bool; false ends Save without saving anything.
                if (observacion)
                {
                    // 3. Factura se ajusta al impuesto - obligado abrir window
                    VMFacturaSae.FacturaSae.TipoFactura = cbTipoFactura.Text;
                    // TipoFactura is copied from the combo text first, so the totals dialog sees
                    // the chosen invoice type.
                    var dialog = new DialogTotalDocumentoFacturaSae(VMFacturaSae.FacturaSae);
                    dialog.Owner = Window.GetWindow(this);
                    if (dialog.ShowDialog() == true)
                    {
                        // 4. Guardar factura
                        var usuario = SingletonSession.Usuario;
                        var factura = VMFacturaSae.FacturaSae;

                        // The invoice is saved with the session user.
                        flag = controller.save(factura, usuario);
                        if (flag)
                        {
                            // Saved: it can be reprinted or cancelled, not saved again.
                            VMFacturaSae.IsModeUpdate = true;
                            // 5. Generar pdf e imprimir
                            var nameArchivoPdf = getPath();
                            // Every print goes to the same path from getPath; the viewer opens
                            // only when printPdf reports success.
                            var printResult = controller.printPdf(VMFacturaSae.FacturaSae, nameArchivoPdf);
                            if (printResult)
                            {
                                HostPdf frm = new HostPdf(nameArchivoPdf);
                                frm.Owner = Window.GetWindow(this);
                                frm.ShowDialog();
                            }
                        }
                        else
                        {
                            // On failure, the controller's log text is the only detail shown.
                            var message = controller.getLog();
                            MessageBox.Show(String.Format("No se pudo guardar la factura. Error: {0}", message), "Fenix", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        }
                    }
                }
            }
            else
            {
                MessageBox.Show("Opcion deshabilitada. No se pueden realizar cambios.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }

            return flag;
        }

        /// <summary>
        /// Returns the controller's cancel result. A message appears only when cancelling fails and
        /// the log is non-empty, so a failure with an empty log is silent.
        /// </summary>
        public bool Cancel()
        {
            bool flag = false;
            var factura = VMFacturaSae.FacturaSae;
            var usuario = SingletonSession.Usuario;
            flag = controller.cancel(factura, usuario);
            var message = controller.getLog();
            if (!String.IsNullOrEmpty(message) && !flag)
            {
                MessageBox.Show(String.Format("Error: {0}", message), "Fenix", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }

            return flag;
        }

       
        #region Metodos Auxiliares

        /// <summary>
        /// False once a successful Save sets IsModeUpdate, or when the host supplies a view model
        /// already in update mode.
        /// </summary>
        private bool canSave() => !VMFacturaSae.IsModeUpdate;

        /// <summary>
        /// Reprints the current invoice. Unlike Save, any exception from printing or the viewer is
        /// caught and shown with its full text.
        /// </summary>
        public void imprimir()
        {
            try
            {
                var pathArchivoPdf = getPath();
                var result = controller.printPdf(VMFacturaSae.FacturaSae, pathArchivoPdf);
                if (result)
                {
                    HostPdf frm = new HostPdf(pathArchivoPdf);
                    frm.Owner = Window.GetWindow(this);
                    frm.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(String.Format("Error al generar pdf. {0}", ex), "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        // Partidas para editar registro
        private void SetPartidas()
        {
            // Lines are looked up by folio, so the view model passed in by the host must already
            // have Folio set.
            IEnumerable<PAR_FACTF> source = controller.getPartidasBy(VMFacturaSae.FacturaSae.Folio);
            VMFacturaSae.addPartidas(source.ToList());
        }

        /// <summary>
        /// For example, a base directory of C:\App\ gives C:\App\factura.pdf.
        /// </summary>
        private string getPath()
        {
            string baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
            string localPath = "factura.pdf";
            string fullPath = Path.GetFullPath(baseDirectory + localPath);
            return fullPath;
        }

        /// <summary>
        /// Acts only on Return, and only when the combo text is "Directa"; for any other type the
        /// key does nothing here.
        /// </summary>
        private void TextBoxVendor_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)
            {
                if (cbTipoFactura.Text == "Directa")
                {
                    // This local controller hides the form's FacturaController field inside this
                    // handler.
                    var controller = new SelectorVendorController(new SqlVENDRepository());

                    var textBox = sender as TextBox;
                    var valueInput = textBox.Text;

                    var vendedor = controller.getVendedor(valueInput);
                    if (vendedor == null)
                    {
                        // Marking the key handled stops further handling of an invalid vendor key.
                        e.Handled = true;
                        MessageBox.Show("Clave de vendedor inválida.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    }
                    else
                    {
                        VMFacturaSae.addVendedor(vendedor);
                    }
                }
            }
        }

        /// <summary>
        /// For a "Directa" invoice, the typed key is looked up; for any other type, Return opens
        /// the same search as the button.
        /// </summary>
        private void TextBoxCliente_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)
            {
                if (cbTipoFactura.Text == "Directa")
                {
                    var controller = new SelectorClienteSaeController(new SqlClienteSaeRepository(null));

                    var textBox = sender as TextBox;
                    var valueInput = textBox.Text;

                    var clienteSae = controller.getCliente(valueInput);
                    if (clienteSae == null)
                    {
                        e.Handled = true;
                        MessageBox.Show("Clave de cliente inválida.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    }
                    else
                    {
                        addCliente(clienteSae);
                    }
                }
                else
                {
                    // KeyEventArgs is a RoutedEventArgs, so the key event can be passed straight
                    // to the click handler.
                    btnSearchCliente_Click(this, e);
                }
            }
        }

        /// <summary>
        /// Three separate checks on SelectedIndex: 0 picks a client, 1 links quotations, 2 links
        /// remissions. Any other index does nothing.
        /// </summary>
        private void btnSearchCliente_Click(object sender, RoutedEventArgs e)
        {
            if (cbTipoFactura.SelectedIndex == 0) // Tipo A, se genera directa sin documento que lo respalde
            {
                var dialog = new DialogSelectorClientesSae();
                dialog.Owner = Window.GetWindow(this);
                if (dialog.ShowDialog() == true)
                {
                    var itemCliente = dialog.ItemSeleccionado;
                    addCliente(itemCliente);
                }
            }
            if (cbTipoFactura.SelectedIndex == 1) // Tipo C, obliga pasar por el vendedor - cotizacion
            {
                var dialog = new DialogEnlaceDocumentosFacturacionTipoC();
                dialog.Owner = Window.GetWindow(this);
                if (dialog.ShowDialog() == true)
                {
                    // Existing lines are cleared only after the dialog is accepted, so linked
                    // documents replace the lines instead of adding to them; cancelling keeps the
                    // current lines.
                    VMFacturaSae.FacturaSae.Partidas.Clear();
                    var cotizaciones = dialog.Cotizaciones;
                    VMFacturaSae.addCotizaciones(cotizaciones);
                }
            }
            if (cbTipoFactura.SelectedIndex == 2) // Tipo R
            {
                var dialog = new DialogEnlaceDocumentosFacturacionTipoR();
                dialog.Owner = Window.GetWindow(this);
                if (dialog.ShowDialog() == true)
                {
                    VMFacturaSae.FacturaSae.Partidas.Clear();
                    var remisiones = dialog.Remisiones;
                    VMFacturaSae.addRemisiones(remisiones);
                }
            }
        }

        private void btnSearchVendedor_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new DialogSelectorVendedores();
            dialog.Owner = Window.GetWindow(this);
            if (dialog.ShowDialog() == true)
            {
                var itemVendedor = dialog.ItemSeleccionado;
                VMFacturaSae.addVendedor(itemVendedor);
            }
        }

        /// <summary>
        /// A client must be chosen before the button can add a line.
        /// </summary>
        private void btnAddProduct_Click(object sender, RoutedEventArgs e)
        {
            // Valid isset cliente to allow add producto
            if (VMFacturaSae.FacturaSae.ClienteSae == null)
            {
                MessageBox.Show("Seleccione un cliente para realizar esta acción.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }
            addNuevoProducto();
        }

        /// <summary>
        /// Adds a blank line only if the view model accepts the current last line; otherwise it
        /// shows a message and selects that line.
        /// </summary>
        private void addNuevoProducto()
        {
            // Validar que la ultima partida contenga obligatoriamente
            // un producto valido antes de agregar una nueva linea
            if (VMFacturaSae.ValidLastProduct())
            {
                var lastPartida = VMFacturaSae.FacturaSae.Partidas.LastOrDefault() as AltaFacturaSae_Partida;
                // The previous line's observation goes to the grid before the new line is added.
                // It is null when there are no lines or when the last line is not an
                // AltaFacturaSae_Partida.
                ucPartidas.setObservacionePartida(lastPartida?.Observacion);
                VMFacturaSae.addProducto();
            }
            else
            {
                MessageBox.Show("Debe asignar un producto valido al ultimo registro",
                    "Fenix", MessageBoxButton.OK, MessageBoxImage.Exclamation);

                ucPartidas.SelectLastPartida(); // Focus to last item
            }
        }
       
        private void btnSelectedTipoVenta_Click(object sender, RoutedEventArgs e)
        {
            // The dialog opens with the client's current type and the invoice's current sale type.
            var dialog = new DialogTipoVenta(VMFacturaSae.TipoCliente, VMFacturaSae.FacturaSae.TipoVenta);
            dialog.Owner = Window.GetWindow(this);
            if (dialog.ShowDialog() == true)
            {
                refreshTipoVenta(dialog.TipoVenta);
            }
        }

        /// <summary>
        /// Resolves a chain of lookups: the ERP client type id from CLAVE, then the client type,
        /// then the sale type for that type's Clave. When no client type is found, -1 is passed to
        /// the sale type lookup.
        /// </summary>
        private void addCliente(ClienteSae cliente)
        {
            var controllerClienteErp = new SelectorClienteController(new SqlClienteErpRepository(null));
            var controllerTipoCliente = new TipoClienteController(new MockTipoClienteRepository());
            var controllerTipoVenta = new TipoVentaController(new MockTipoVentaRepository());

            // Ligar al cliente con el tipo de cliente
            var idCliente = controllerClienteErp.getTipoCliente(cliente.CLAVE);
            var tipoCliente = controllerTipoCliente.getTipoCliente(idCliente); // Tipo de cliente
            var tipoVenta = controllerTipoVenta.getTipoVenta(tipoCliente?.Clave ?? (-1)); // Tipo de venta

            // Set View model
            VMFacturaSae.TipoCliente = tipoCliente; // Solo hay un tipo de cliente por cada cliente, podria ampliar a mas de uno
            // TipoCliente is set before addCliente, so the view model already holds the client's
            // type when the client is added.
            VMFacturaSae.addCliente(cliente);

            refreshTipoVenta(tipoVenta);
        }

        /// <summary>
        /// Only assigns the sale type to the invoice; nothing else is recalculated here.
        /// </summary>
        private void refreshTipoVenta(TipoVenta tipoVenta)
        {
            VMFacturaSae.FacturaSae.TipoVenta = tipoVenta;
        }

        #endregion
    }
}
