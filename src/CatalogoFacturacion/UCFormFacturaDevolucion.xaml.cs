/*
 * WPF control for entering a new merchandise return or showing a saved one, working on one shared
 * view model whose DevolucionSae document is the form's DataContext, plus a lines grid rebuilt on
 * each Reset. Loaded calls Reset unless the grid already shows the current view model. Reset
 * either starts a fresh document with the controller's next folio and warehouse, or loads the
 * stored lines of a given document by folio and locks the form. Save runs a fixed chain of grid
 * cleanup, observation dialog, totals dialog, controller save and PDF preview. Client and vendor
 * entry switch behaviour on the return-type combo.
 */
using Controller;
using Controller.FaseII;
using Sylania.Orden;
using Sylania.ViewModel;
using Microsoft.Reporting.WinForms;
using Model;
using Model.Abstract;
using Model.Concrete;
using Model.ConcreteSae7;
using Model.Entities;
using Model.Mock;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Shapes;

namespace Sylania.CatalogoFacturacion
{
    /// <summary>
    /// Lógica de interacción para UCFormFacturaDevolucion.xaml
    /// </summary>
    public partial class UCFormFacturaDevolucion : UserControl
    {
        /// <summary>
        /// Supplies the folio, warehouse, stored lines, save, cancel, the last error log and PDF
        /// output used below.
        /// </summary>
        private Controller.FaseII.FacturaDevolucionController controller;
        /// <summary>
        /// These three values are copied onto the matching properties of every lines grid built in
        /// Reset.
        /// </summary>
        private int INDEX_COLUMN_PRODUCT = 1;
        private int INDEX_COLUMN_CANT = 0;
        private int INDEX_COLUMN_END = 9;

        /// <summary>
        /// When null at load, Reset creates a new document. When set by the caller beforehand, the
        /// form shows that document instead.
        /// </summary>
        public VMFacturaDevolucionSae VMFacturaDevolucionSae
        {
            get;
            set;
        }

        /// <summary>
        /// Read only when Reset builds a new view model. For a view model passed in, a null value
        /// here makes Reset load the stored lines and disable the form. A non-null value makes
        /// Reset skip both steps and leave IsEnabled as it was.
        /// </summary>
        public List<AltaFacturaDevolucionSae_Partida> PartidasPrecargadas
        {
            get;
            internal set;
        }

        private UCDataGridPartidasDocumentoFactura ucPartidas;

        /// <summary>
        /// Loaded can fire more than once, for example each time the control re-enters the visual
        /// tree, so all setup lives in the handler rather than here.
        /// </summary>
        public UCFormFacturaDevolucion(Controller.FaseII.FacturaDevolucionController controller)
        {
            InitializeComponent();
            this.controller = controller;
            this.Loaded += UCFormFactura_Loaded;
        }

        private void UCFormFactura_Loaded(object sender, RoutedEventArgs e)
        {
            // Shown again with the same return (a tab switch), nothing is rebuilt.
            if (ucPartidas == null || ucPartidas.VmDocumentoSae != VMFacturaDevolucionSae)
                Reset();
        }

        /// <summary>
        /// Three cases. With no view model, it creates one, fills folio, warehouse and preloaded
        /// lines, and enables the form. With a view model and no preloaded lines, it reads the
        /// lines by folio and disables the form. Otherwise it only rebinds and rebuilds the grid.
        /// </summary>
        public void Reset()
        {
            if (VMFacturaDevolucionSae == null)
            {
                VMFacturaDevolucionSae = new VMFacturaDevolucionSae();
                VMFacturaDevolucionSae.DevolucionSae.Folio = controller.getFolioConsecutivo();
                VMFacturaDevolucionSae.DevolucionSae.NumeroAlmacen = controller.getNumeroAlmacen();
                addPartidasPrecargadas();
                mainGrid.IsEnabled = true;
            }
            else
            {
                if (PartidasPrecargadas == null)
                {
                    // Depends on DevolucionSae.Folio already being set on the supplied view model,
                    // because setPartidas queries by it.
                    setPartidas();
                    mainGrid.IsEnabled = false;
                }
            }
            
            // Bindings point at the document itself, not at the view model, so XAML paths are
            // relative to AltaFacturaDevolucionSae.
            this.DataContext = VMFacturaDevolucionSae.DevolucionSae;

            // A new lines grid is created on every call and replaces the one in gridPartidas.
            // The column indexes here must match the grid's layout.
            ucPartidas = new UCDataGridPartidasDocumentoFactura()
            {
                TipoPartida = TipoPartidaFactura.D,
                VmDocumentoSae = VMFacturaDevolucionSae,
                INDEX_COLUMN_CANT = INDEX_COLUMN_CANT,
                INDEX_COLUMN_PRODUCT = INDEX_COLUMN_PRODUCT,
                INDEX_COLUMN_END = INDEX_COLUMN_END,
                ActionNuevoProducto = addNuevoProducto
            };
            gridPartidas.Children.Clear();
            gridPartidas.Children.Add(ucPartidas);
        }

        /// <summary>
        /// A null list and an empty list both add nothing. Items are appended after any lines the
        /// new document may already hold.
        /// </summary>
        private void addPartidasPrecargadas()
        {
            if (PartidasPrecargadas?.Count > 0)
            {
                foreach (var item in PartidasPrecargadas)
                {
                    VMFacturaDevolucionSae.DevolucionSae.Partidas.Add(item);
                }
            }
        }

        /// <summary>
        /// Returns true only when every step succeeds. A view model in update mode, a declined grid
        /// cleanup, a cancelled observation dialog or a cancelled totals dialog each return false
        /// without saving or showing a message.
        /// </summary>
        public bool Save()
        {
            bool save = false;

            if (canSave())
            {
                // The grid drops lines without a product. A false result stops the save before any
                // dialog opens.
                if (!ucPartidas.quitarPartidasNoAsignadasYContinuar())
                {
                    return save;
                }

                bool saveObs = DialogObservaciones.showDialogObservacion(VMFacturaDevolucionSae.DevolucionSae.Observacion, Window.GetWindow(this));
                if (saveObs)
                {
                    // Stores the combo's displayed text, such as "Directa", not its index, as the
                    // document's type.
                    VMFacturaDevolucionSae.DevolucionSae.TipoFactura = cbTipoDevolucion.Text;
                    DialogTotalDocumentoFacturaSae dialog = new DialogTotalDocumentoFacturaSae(VMFacturaDevolucionSae.DevolucionSae);
                    dialog.Owner = Window.GetWindow(this);
                    if (dialog.ShowDialog() == true)
                    {
                        Usuario user = SingletonSession.Usuario;
                        AltaFacturaDevolucionSae docDevolucion = VMFacturaDevolucionSae.DevolucionSae;
                        save = controller.save(docDevolucion, user);
                        if (save)
                        {
                            // Runs only after a successful save. A printing error is reported
                            // inside imprimirDevolucion, and Save still returns true.
                            imprimirDevolucion();
                        }
                        else
                        {
                            string log = controller.getLog();
                            MessageBox.Show(string.Format("No se pudo guardar la devolucion. Error: {0}", log), "Fenix", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        }
                    }                 
                }                
            }

            return save;
        }

        /// <summary>
        /// Has no confirmation or mode check of its own. An error message appears only when the
        /// cancel fails and the controller left a non-empty log, so a failure with an empty log is
        /// silent.
        /// </summary>
        public bool Cancel()
        {
            bool isCorrect = false;
            AltaFacturaDevolucionSae docDevolucion = VMFacturaDevolucionSae.DevolucionSae;
            Usuario user = SingletonSession.Usuario;

            isCorrect = controller.cancel(docDevolucion, user);
            string log = controller.getLog();
            if (!String.IsNullOrEmpty(log) && !isCorrect)
            {
                MessageBox.Show(string.Format("Error: {0}", log), "Fenix", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
            
            return isCorrect;
        }

        private bool canSave()
        {
            // Documents opened in update mode cannot be saved again, so Save does nothing for
            // them.
            bool canSave = !VMFacturaDevolucionSae.IsModeUpdate;

            return canSave;
        }

        private void btnSearchVendedor_Click(object sender, RoutedEventArgs e)
        {
            DialogSelectorVendedores dialog= new DialogSelectorVendedores();
            dialog.Owner = Window.GetWindow(this);
            if (dialog.ShowDialog() == true)
            {
                VEND vendedor = dialog.ItemSeleccionado;
                VMFacturaDevolucionSae.addVendedor(vendedor);
            }
        }

        private void btnAddProduct_Click(object sender, RoutedEventArgs e)
        {
            // A client must be chosen first because new lines depend on the document's client.
            if (VMFacturaDevolucionSae.DevolucionSae.ClienteSae == null)
            {
                MessageBox.Show("Seleccione un cliente para realizar esta acción. Escriba el proveedor y presione enter", "Fenix", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
            else
            {
                addNuevoProducto();
            }
        }

        /// <summary>
        /// Invoice-linked mode only warns: its lines come from the linked invoices.
        /// </summary>
        private void addNuevoProducto()
        {
            // The grid calls this method through ActionNuevoProducto as well, so this check also
            // blocks adding lines from inside the grid.
            if (cbTipoDevolucion.SelectedIndex == 1)
            {
                MessageBox.Show("Opcion deshabilitada.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            // A new line is appended only when the current last line holds a valid product.
            // Otherwise the user is sent back to that last line.
            if (VMFacturaDevolucionSae.ValidLastProduct())
            {
                // This reads the row that is last before the new one is added. With no lines, ult
                // is null and null is passed to the grid.
                AltaFacturaDevolucionSae_Partida ult = VMFacturaDevolucionSae.DevolucionSae.Partidas.LastOrDefault() as AltaFacturaDevolucionSae_Partida;
                ucPartidas.setObservacionePartida(ult?.Observacion);
                VMFacturaDevolucionSae.addProducto();
            }
            else
            {
                MessageBox.Show("Debe asignar un producto valido al ultimo registro", "Fenix", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                ucPartidas.SelectLastPartida();
            }
        }

        /// <summary>
        /// Used right after a save. The path and controller call match reimprimir; only the error
        /// text differs, and this one tells the user the document was already generated.
        /// </summary>
        public void imprimirDevolucion()
        {
            try
            {
                string path = getPath();
                bool isImpreso = controller.printPdf(VMFacturaDevolucionSae.DevolucionSae, path);
                if (isImpreso)
                {
                    Reports.HostPdf printDocPdf = new Sylania.Reports.HostPdf(path);
                    printDocPdf.Owner = Window.GetWindow(this);
                    printDocPdf.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                // Shows the full exception text, including the stack trace, because ex is
                // formatted directly.
                MessageBox.Show(string.Format("Documento generado con éxito. Pero hubo un error al imprimir. Detalles del error: {0}", ex));
            }
        }

        /// <summary>
        /// Reprints the loaded document by regenerating the PDF at the same path and opening it in
        /// the viewer when the controller reports success.
        /// </summary>
        public void reimprimir()
        {
            try
            {
                string path = getPath();
                bool isImpreso = controller.printPdf(VMFacturaDevolucionSae.DevolucionSae, path);
                if (isImpreso)
                {
                    Reports.HostPdf printDocPdf = new Sylania.Reports.HostPdf(path);
                    printDocPdf.Owner = Window.GetWindow(this);
                    printDocPdf.ShowDialog();
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Error al generar pdf. {0}", ex), "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void setPartidas()
        {
            IEnumerable<PAR_FACTD> partidas = controller.getPartidasBy(VMFacturaDevolucionSae.DevolucionSae.Folio);
            VMFacturaDevolucionSae.addPartidas(partidas.ToList());
        }

        private string getPath()
        {
            // Every print writes to the same devolucion.pdf in the application's base directory,
            // so each run overwrites the previous file.
            string path = AppDomain.CurrentDomain.BaseDirectory;
            string namereport = "devolucion.pdf";
            string pathfull = System.IO.Path.GetFullPath(path + namereport);
            return pathfull;
        }

        private void TextBoxVendor_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Typing a vendor key is honoured only for direct returns. In other modes Enter
                // does nothing here.
                if (cbTipoDevolucion.Text == "Directa")
                {
                    SelectorVendorController controller = new SelectorVendorController(new Model.ConcreteSae7.SqlVENDRepository());
                    TextBox tbox = sender as TextBox;
                    string clave = tbox.Text;
                    VEND vendedor = controller.getVendedor(clave);
                    if (vendedor == null)
                    {
                        // Marking the key handled stops further Enter processing for this key
                        // press, and the bad key stays in the box.
                        e.Handled = true;
                        MessageBox.Show("Clave de vendedor inválida.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    }
                    else
                    {
                        VMFacturaDevolucionSae.addVendedor(vendedor);
                    }
                }
            }
        }

        private void TextBoxCliente_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Direct returns look up the typed client key. Any other type falls through to the
                // same path as the search button, which opens the invoice-linking dialog when
                // index 1 is selected.
                if (cbTipoDevolucion.Text == "Directa")
                {
                    SelectorClienteSaeController controller =
                        new SelectorClienteSaeController(new SqlClienteSaeRepository(null));
                    TextBox tbox = sender as TextBox;
                    string clave = tbox.Text;
                    ClienteSae cliente = controller.getCliente(clave);
                    if (cliente == null)
                    {
                        e.Handled = true;
                        MessageBox.Show("Clave de cliente inválida.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    }
                    else
                    {
                        addCliente(cliente);
                    }
                }
                else
                {
                    btnSearchCliente_Click(this, e);
                }
            }
        }

        private void btnSearchCliente_Click(object sender, RoutedEventArgs e)
        {
            if (cbTipoDevolucion.SelectedIndex == 1)
            {
                DialogEnlaceDocumentosDevolucionFactura dialog = new DialogEnlaceDocumentosDevolucionFactura();
                dialog.Owner = Window.GetWindow(this);
                if (dialog.ShowDialog() == true)
                {
                    // Existing lines are cleared only after the dialog is accepted, so cancelling
                    // keeps the current lines. The chosen invoices then supply the new ones.
                    VMFacturaDevolucionSae.DevolucionSae.Partidas.Clear();
                    List<AltaFacturaSae> faturasSelected = dialog.Facturas;
                    VMFacturaDevolucionSae.addFacturas(faturasSelected);
                }
            }
            else
            {
                DialogSelectorClientesSae dialog = new DialogSelectorClientesSae();
                dialog.Owner = Window.GetWindow(this);
                if (dialog.ShowDialog() == true)
                {
                    ClienteSae cliente = dialog.ItemSeleccionado;
                    addCliente(cliente);
                }
            }
        }

        private void btnSelectedTipoVenta_Click(object sender, RoutedEventArgs e)
        {
            // The dialog starts from the current client type and sale type. Only an accepted
            // result replaces the sale type.
            DialogTipoVenta dialog = new DialogTipoVenta(VMFacturaDevolucionSae.TipoCliente, VMFacturaDevolucionSae.DevolucionSae.TipoVenta);
            dialog.Owner = Window.GetWindow(this);
            if (dialog.ShowDialog() == true)
            {
                refreshTipoVenta(dialog.TipoVenta);                
            }
        }

        private void addCliente(ClienteSae cliente)
        {
            // The client type key comes from the ERP client repository. The client type and sale
            // type then come from mock repositories.
            SelectorClienteController cController = new SelectorClienteController(new SqlClienteErpRepository(null));
            TipoClienteController tcController = new TipoClienteController(new MockTipoClienteRepository());
            TipoVentaController tventaController = new TipoVentaController(new MockTipoVentaRepository());
            string claveTipoCliente = cController.getTipoCliente(cliente.CLAVE);
            TipoCliente tipoCliente = tcController.getTipoCliente(claveTipoCliente);
            // When no client type is found, -1 is passed as the key for the sale-type lookup.
            TipoVenta tipoVenta = tventaController.getTipoVenta(tipoCliente?.Clave ?? -1);

            // The client type is set on the view model before the client is added. The sale type
            // derived from it then overwrites whatever the document held.
            VMFacturaDevolucionSae.TipoCliente = tipoCliente;
            VMFacturaDevolucionSae.addCliente(cliente);
            refreshTipoVenta(tipoVenta);
        }

        private void refreshTipoVenta(TipoVenta tipoVenta)
        {
            // The single place in this control where the document's sale type is assigned. Both
            // client selection and the sale-type dialog go through it.
            VMFacturaDevolucionSae.DevolucionSae.TipoVenta = tipoVenta;
        }
    }
}
