/*
 * Edits one sales note and its lines in a WPF form that keeps a single VMFacturaRemisionSae as
 * shared state. Reset either creates a new note, with folio and warehouse from the
 * FacturaRemisionController and any preloaded lines, or loads the lines of an existing note and
 * locks the form. The header binds to the view model's RemisionSae, and a fresh
 * UCDataGridPartidasDocumentoFactura edits its Partidas. Client and vendor are chosen by typing a
 * key and pressing Enter or through selector dialogs, and choosing a client also sets the client
 * type and the sales type. Save runs the grid cleanup, the observations dialog and the totals
 * dialog in that order, and only then does the controller save and print a PDF.
 */
using Controller.FaseII;
using Sylania.Helpers;
using Sylania.ViewModel;
using Sylania.Orden;
using Sylania.Reports;
using Model.ConcreteSae7;
using Model.Concrete;
using Model.Entities;
using Model.Mock;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Sylania.CatalogoFacturacion
{
    /// <summary>
    /// Interaction logic for UCFormFacturaRemision.xaml
    /// </summary>
    public partial class UCFormFacturaRemision : UserControl
    {
        /// <summary>
        /// Shared state of the form. When it is already set before Reset runs, the form shows that
        /// existing note instead of creating one, and replacing it makes the next Loaded rebuild
        /// the grid.
        /// </summary>
        public VMFacturaRemisionSae VMFacturaRemisionSae { get; set; }
        /// <summary>
        /// Supplies folio, warehouse and lines, and performs save, cancel and PDF printing for this
        /// form.
        /// </summary>
        private FacturaRemisionController controller;
        /// <summary>
        /// Built by Reset. Loaded compares its VmDocumentoSae with VMFacturaRemisionSae to decide
        /// whether to rebuild.
        /// </summary>
        private UCDataGridPartidasDocumentoFactura ucPartidas;

        /// <summary>
        /// For a new note, these lines are copied into Partidas. For an existing note, a non-null
        /// list means Reset neither loads lines from the controller nor locks mainGrid.
        /// </summary>
        public List<AltaFacturaRemisionSae_Partida> PartidasPrecargadas { get; internal set; }

        #region variables globales de las columnas de ucDataGridPartidas
        /// <summary>
        /// Column positions handed to each new grid control in Reset: quantity is column 0, product
        /// is column 1, and 9 is passed as the end column.
        /// </summary>
        private int INDEX_COLUMN_PRODUCT = 1;
        private int INDEX_COLUMN_CANT = 0;
        private int INDEX_COLUMN_END = 9;
        #endregion

        public UCFormFacturaRemision(FacturaRemisionController controller)
        {
            InitializeComponent();
            this.controller = controller;
            this.Loaded += UCFormFacturaRemision_Loaded;
        }

        private void UCFormFacturaRemision_Loaded(object sender, RoutedEventArgs e)
        {
            // Shown again with the same note (a tab switch), nothing is rebuilt.
            if (ucPartidas == null || ucPartidas.VmDocumentoSae != VMFacturaRemisionSae)
                Reset();
        }

        /// <summary>
        /// Runs on Loaded unless the form shows the same note again. Each call replaces the grid
        /// control in gridPartidas with a new one.
        /// </summary>
        public void Reset()
        {
            // No view model means a new note. The folio and warehouse are taken from the
            // controller before any preloaded lines are added.
            if (VMFacturaRemisionSae == null)
            {
                VMFacturaRemisionSae = new VMFacturaRemisionSae();
                VMFacturaRemisionSae.RemisionSae.Folio = controller.getFolioConsecutivo();
                VMFacturaRemisionSae.RemisionSae.NumeroAlmacen = controller.getNumeroAlmacen();
                // Editing is enabled only on this path. On the existing-note path IsEnabled is set
                // to false or left as it was.
                mainGrid.IsEnabled = true;
                addPartidasPrecargadas();
            }

            else
            {
                // The note exists but has no preloaded lines, so its lines are fetched by folio
                // and the form becomes read-only. With preloaded lines, nothing is loaded and
                // IsEnabled keeps its current value.
                if(PartidasPrecargadas == null)
                {
                    setPartidas();
                    mainGrid.IsEnabled = false;
                }
            }

            

            // The header binds to the RemisionSae entity rather than to the view model. This is
            // set after either branch, so it points at the note chosen above.
            this.DataContext = VMFacturaRemisionSae.RemisionSae;
            // A new grid control on each call, tied to the current view model. Loaded relies on
            // this link to detect a changed note.
            ucPartidas = new UCDataGridPartidasDocumentoFactura();
            ucPartidas.TipoPartida = TipoPartidaFactura.R;
            ucPartidas.VmDocumentoSae = VMFacturaRemisionSae;

            ucPartidas.INDEX_COLUMN_CANT = INDEX_COLUMN_CANT;
            ucPartidas.INDEX_COLUMN_PRODUCT = INDEX_COLUMN_PRODUCT;
            ucPartidas.INDEX_COLUMN_END = INDEX_COLUMN_END;
            // Lines added from inside the grid go through addNuevoProducto, so they get the same
            // last-line check as the add button.
            ucPartidas.ActionNuevoProducto = addNuevoProducto;

            // Clearing first leaves exactly one grid control hosted in gridPartidas.
            gridPartidas.Children.Clear();
            gridPartidas.Children.Add(ucPartidas);
        }

        

        private void addPartidasPrecargadas()
        {
                // A null or empty list adds nothing. Otherwise the lines are appended in list
                // order after any lines already in Partidas.
                if (PartidasPrecargadas?.Count > 0)
                {
                    foreach (var partidaFactura in PartidasPrecargadas)
                    {
                        VMFacturaRemisionSae.RemisionSae.Partidas.Add(partidaFactura);
                    }
                }
           
        }

        private void setPartidas()
        {
            // The lines are looked up by the folio of the note already held in the view model and
            // handed to it as a list.
            var partidasDeRemision = controller.getPartidasBy(VMFacturaRemisionSae.RemisionSae.Folio);
            VMFacturaRemisionSae.addPartidas(partidasDeRemision.ToList());
                             
        }



        /// <summary>
        /// Returns true only when the controller saved the note. Update mode, a false result from
        /// the grid cleanup, or a cancelled dialog each end with false and nothing saved.
        /// </summary>
        public bool Save()
        {
            bool success = false;

            // A note in update mode cannot be saved again, so Save returns false without showing
            // any dialog.
            if (canSave())
            {
            var partidas = VMFacturaRemisionSae.RemisionSae.Partidas.Cast<AltaFacturaRemisionSae_Partida>().Where(p => p.Cantidad <= 0).ToList();
            // The grid cleanup runs before any dialog opens. If it returns false, the save stops
            // here.
            if (!ucPartidas.quitarPartidasNoAsignadasYContinuar()) return success;           

                // The observations dialog receives RemisionSae.Observacion. A false result cancels
                // the save.
                if (Orden.DialogObservaciones.showDialogObservacion(VMFacturaRemisionSae.RemisionSae.Observacion, Window.GetWindow(this)))
                {
                    // The totals dialog gets the note after the cleanup, and only an OK result
                    // lets the save go ahead.
                    var dialogTotal = new DialogTotalDocumentoFacturaSae(VMFacturaRemisionSae.RemisionSae);
                    dialogTotal.Owner = Window.GetWindow(this);
                    if (dialogTotal.ShowDialog() == true)
                    {
                        var user = SingletonSession.Usuario;
                        var remision = VMFacturaRemisionSae.RemisionSae;
                        // Saves under the current session user. Printing follows only a successful
                        // save, and a failure shows the controller's log instead.
                        success = controller.save(remision, user);
                        if (success)
                            imprimirRemision();
                        else
                        {
                            string log = controller.getLog();
                            MessageBox.Show($"No se pudo guardar la remision. Error: {log}", "Fenix", MessageBoxButton.OK, MessageBoxImage.Warning);
                        }

                    }
                }
            }          
         return success;

        }

        /// <summary>
        /// Cancels the current note for the session user and returns the controller's result. The
        /// log is read on both outcomes but shown only on failure.
        /// </summary>
        public bool Cancel()
        {
            bool success = false;
            var remision = VMFacturaRemisionSae.RemisionSae;
            var user = SingletonSession.Usuario;
            success = controller.cancel(remision, user);
            var log = controller.getLog();
            if (!success)
            {
                MessageBox.Show($"Error: {log}", "Fenix", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            return success;
        }

        /// <summary>
        /// Only a note that is not in update mode can be saved.
        /// </summary>
        private bool canSave()
        {
            return !VMFacturaRemisionSae.IsModeUpdate;
        }

        /// <summary>
        /// Runs after a successful save. Any exception while printing is caught and reported, so
        /// Save still returns true.
        /// </summary>
        public void imprimirRemision()
        {

            try
            {
                string outputPath = getPath();
                // The PDF viewer opens only when printPdf reports success. A false result shows
                // nothing at all.
                bool success = controller.printPdf(VMFacturaRemisionSae.RemisionSae, outputPath);
                if (success)
                {
                    HostPdf hostPdf = new HostPdf(outputPath);
                    hostPdf.Owner = Window.GetWindow(this);
                    hostPdf.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show($"Documento generado con éxito. Pero hubo un error al imprimir. Detalles del error: {ex}");
            }
        }

        /// <summary>
        /// Prints the current note the same way as imprimirRemision, but reports a failure as a PDF
        /// generation error.
        /// </summary>
        public void reimprimir()
        {

            try
            {
                string path = getPath();
                bool success = controller.printPdf(VMFacturaRemisionSae.RemisionSae, path);
                if (success)
                {
                    HostPdf hostPdf = new HostPdf(path);
                    hostPdf.Owner = Window.GetWindow(this);
                    hostPdf.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show($"Error al generar pdf. {ex}", "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Every print writes the same remision.pdf in the application base directory, so each
        /// print overwrites the previous file. The name is appended directly to BaseDirectory,
        /// which relies on that directory string ending in a separator.
        /// </summary>
        private string getPath()
        {
            string projectPath = AppDomain.CurrentDomain.BaseDirectory;
            string filename = "remision.pdf";
            string path = System.IO.Path.GetFullPath(@projectPath + filename);
            return path;
        }

        /// <summary>
        /// Enter looks up the typed vendor key. For an unknown key the event is marked handled, a
        /// warning is shown and the vendor stays unchanged. Inside this method the local controller
        /// hides the form's field.
        /// </summary>
        private void TextBoxVendor_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                SelectorVendorController controller = new SelectorVendorController(new SqlVENDRepository());
                TextBox tB = sender as TextBox;
                string claveVendor = tB.Text;
                VEND vendedor = controller.getVendedor(claveVendor);

                if(vendedor == null)
                {
                    e.Handled = true;
                    MessageBox.Show("Clave de vendedor inválida.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
                VMFacturaRemisionSae.addVendedor(vendedor);
            }
        }

        private void TextBoxCliente_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // The same lookup for client keys. A client that is found goes through addCliente,
                // so the client type and sales type follow it.
                SelectorClienteSaeController controller = new SelectorClienteSaeController(new SqlClienteSaeRepository(null));
                TextBox tB = sender as TextBox;
                string claveCliente = tB.Text;
                ClienteSae clienteSae = controller.getCliente(claveCliente);

                if (clienteSae == null)
                {
                    e.Handled = true;
                    MessageBox.Show("Clave de cliente inválida.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }

                addCliente(clienteSae);
            }
        }

        private void btnSearchCliente_Click(object sender, RoutedEventArgs e)
        {
            // A client picked in the dialog takes the same path as a typed key followed by Enter.
            var win = new DialogSelectorClientesSae();
            win.Owner = Window.GetWindow(this);
            if (win.ShowDialog() == true)
            {
                addCliente(win.ItemSeleccionado);
            }
        }

        private void btnSearchVendedor_Click(object sender, RoutedEventArgs e)
        {
            // Only an OK result sets the vendor.
            var win = new DialogSelectorVendedores();
            win.Owner = Window.GetWindow(this);
            if (win.ShowDialog() == true)
            {
                VEND vendedor = win.ItemSeleccionado;
                VMFacturaRemisionSae.addVendedor(vendedor);
            }
        }

        private void btnAddProduct_Click(object sender, RoutedEventArgs e)
        {
            // Lines can be added with this button only after a client has been chosen.
            if (VMFacturaRemisionSae.RemisionSae.ClienteSae == null)
            {
                MessageBox.Show($"Seleccione un cliente para realizar esta acción. Escriba el proveedor y presione enter", "Fenix", MessageBoxButton.OK, MessageBoxImage.Warning);

            }
            else
            {
                this.addNuevoProducto();
            }
        }

        /// <summary>
        /// Shared by the add button and the grid's callback. A new line is added only when the last
        /// one holds a valid product, and the last line's Observacion, or null if there is no line,
        /// is passed to the grid before adding. Otherwise a warning is shown and the last line is
        /// selected.
        /// </summary>
        private void addNuevoProducto()
        {
            if (VMFacturaRemisionSae.ValidLastProduct())
            {
                var lastPartida = VMFacturaRemisionSae.RemisionSae.Partidas.LastOrDefault() as AltaFacturaRemisionSae_Partida;
                ucPartidas.setObservacionePartida(lastPartida?.Observacion);
                VMFacturaRemisionSae.addProducto();
            }
            else
            {
                MessageBox.Show($"Debe asignar un producto valido al ultimo registro", "Fenix", MessageBoxButton.OK, MessageBoxImage.Warning);
                ucPartidas.SelectLastPartida();
            }
        }

        private void btnSelectedTipoVenta_Click(object sender, RoutedEventArgs e)
        {

            // The dialog opens with the current client type and sales type, and only an OK result
            // replaces the sales type.
            DialogTipoVenta dialogTipoVenta = new DialogTipoVenta(VMFacturaRemisionSae.TipoCliente, VMFacturaRemisionSae.RemisionSae.TipoVenta);
            dialogTipoVenta.Owner = Window.GetWindow(this);
            if(dialogTipoVenta.ShowDialog() == true)
            {
                refreshTipoVenta(dialogTipoVenta.TipoVenta);
            }
        }

        /// <summary>
        /// The client type code comes from the ERP client repository by CLAVE and is resolved
        /// through the mock type repository. When no type is found, -1 is used as the key for the
        /// sales type lookup. The view model gets TipoCliente before the client is added, and the
        /// derived sales type replaces any chosen earlier.
        /// </summary>
        private void addCliente(ClienteSae cliente)
        {
            SelectorClienteController controllerCte = new SelectorClienteController(new SqlClienteErpRepository(null));
            Controller.TipoClienteController controllerTC = new Controller.TipoClienteController(new MockTipoClienteRepository());
            Controller.FaseII.TipoVentaController controllerTV = new Controller.FaseII.TipoVentaController(new MockTipoVentaRepository());

            string tc = controllerCte.getTipoCliente(cliente.CLAVE);
            TipoCliente tipoCliente = controllerTC.getTipoCliente(tc);

            TipoVenta tipoVenta = controllerTV.getTipoVenta(tipoCliente?.Clave ?? -1);

            VMFacturaRemisionSae.TipoCliente = tipoCliente;
            VMFacturaRemisionSae.addCliente(cliente);

            refreshTipoVenta(tipoVenta);
        }

        private void refreshTipoVenta(TipoVenta tipoVenta)
        {           
            VMFacturaRemisionSae.RemisionSae.TipoVenta = tipoVenta;
        }
    }
    
}
