/*
 * A WPF user control for creating a quote, hosting the shared line-item grid for type C lines. On
 * Loaded it either creates a new quote view model with the next folio or reloads a host-supplied
 * quote's lines, binds the header to the quote, and rebuilds the grid with quantity column 0,
 * product column 1 and last column 9. Client and vendor come from Enter in their text boxes or
 * from selector dialogs and are pushed into the view model. Save runs a fixed sequence: a mode
 * check, removal of zero lines, the header observation, the totals dialog, the controller save,
 * and a PDF written to the application directory, which imprimir also writes and then displays.
 */
namespace Sylania.CatalogoFacturacion
{
    using Controller.FaseII;
    using Sylania.Orden;
    using Sylania.Reports;
    using Sylania.ViewModel;
    using Model.Abstract;
    using Model.Concrete;
    using Model.ConcreteSae7;
    using Model.Entities;
    using System;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    public partial class UCFormCotizacion : UserControl
    {
        /// <summary>
        /// Supplied by the host and used for the folio, reloading lines, saving, the error log and
        /// PDF output.
        /// </summary>
        private CotizacionController controller;

        /// <summary>
        /// The host may set this before loading to show a saved quote; otherwise the first Loaded
        /// creates one.
        /// </summary>
        public VMCotizacionSae VMCotizacionSae { get; set; }
        private UCDataGridPartidasDocumentoFactura ucPartidas;

        /// <summary>
        /// Display indexes handed to the line grid: quantity is the first column and product the
        /// second.
        /// </summary>
        int INDEX_COLUMN_PRODUCT = 1;
        int INDEX_COLUMN_CANT = 0;

        public UCFormCotizacion(CotizacionController controller)
        {
            InitializeComponent();
            this.controller = controller;
            this.Loaded += UCFormCotizacion_Loaded;
        }

        private void UCFormCotizacion_Loaded(object sender, RoutedEventArgs e)
        {
            // Shown again with the same quote, nothing is rebuilt.
            if (ucPartidas != null && ucPartidas.VmDocumentoSae == VMCotizacionSae) return;
            // A saved quote set by the host is shown as it is; a new one takes the next folio.
            if (VMCotizacionSae == null)
            {
                VMCotizacionSae = new VMCotizacionSae();
                VMCotizacionSae.CotizacionSae.Folio = controller.getFolioConsecutivo();
            }
            else
            {
                // A saved quote reloads its lines by folio, as the invoice form does.
                VMCotizacionSae.addPartidas(controller.getPartidasBy(VMCotizacionSae.CotizacionSae.Folio).ToList());
            }

            this.DataContext = VMCotizacionSae.CotizacionSae;

            // ActionNuevoProducto sends Enter on the last column through the same validation as
            // the add button, passing null event args.
            ucPartidas = new UCDataGridPartidasDocumentoFactura()
            {
                TipoPartida = TipoPartidaFactura.C,
                VmDocumentoSae = VMCotizacionSae,
                INDEX_COLUMN_CANT = this.INDEX_COLUMN_CANT,
                INDEX_COLUMN_PRODUCT = this.INDEX_COLUMN_PRODUCT,
                INDEX_COLUMN_END = 9,
                ActionNuevoProducto = () => btnAddProduct_Click(this, null),
            };

            // Cleared first so loading a different quote replaces the previous grid instead of
            // stacking a second one.
            gridPartidas.Children.Clear();
            gridPartidas.Children.Add(ucPartidas);
        }

        /// <summary>
        /// Returns true only when controller.save succeeds; update mode, declined removal, a
        /// cancelled totals dialog or a failed save all return false. A warning appears only when
        /// the save failed and the log has text; in every other outcome past the totals dialog the
        /// PDF is written.
        /// </summary>
        public bool Save()
        {
            bool isSave = false;
            if (canSave())
            {
                if (!quitarPartidasEnCeroYContinuar())
                {
                    return isSave;
                }

                this.VMCotizacionSae.CotizacionSae.Observacion.Content = showDialogObservacionAndReturnText(VMCotizacionSae.CotizacionSae.Observacion.Content);

                DialogTotalCotizacion dialog = new DialogTotalCotizacion(VMCotizacionSae.CotizacionSae);
                dialog.Owner = Window.GetWindow(this);
                var result = dialog.ShowDialog();
                if (result == true)
                {
                    Usuario user = SingletonSession.Usuario;

                    AltaCotizacionSae cotizacionSae = VMCotizacionSae.CotizacionSae;
                    isSave = controller.save(cotizacionSae, user);
                    string error = controller.getLog();
                    if (!string.IsNullOrEmpty(error) && !isSave)
                    {
                        MessageBox.Show($"Error: {error}", "Sylania", MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                    else
                    {
                        string path = this.getPath();        
                        controller.printPdf(VMCotizacionSae.CotizacionSae, path);
                    }
                }
            }
            else
            {
                MessageBox.Show($"Opcion deshabilitada. No se pueden realizar cambios.", "Sylania", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            return isSave;
        }

        private bool canSave()
        {
            // Quotes opened in update mode cannot be saved from this form.
            return !VMCotizacionSae.IsModeUpdate;
        }

        private string getPath()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            string fileName = "remision.pdf";
            // The concatenation relies on BaseDirectory ending with a directory separator; Save
            // and imprimir use this same path.
            string path = Path.GetFullPath(dir + fileName);
            return path;         
        }

        /// <summary>
        /// Unlike the grid's version, this checks only Cantidad and not IsAssigned, and it does not
        /// rebind the grid. Cast throws InvalidCastException if any line is not an
        /// AltaCotizacionSae_Partida.
        /// </summary>
        private bool quitarPartidasEnCeroYContinuar()
        {
            bool result = true;
            var partidasNoAsignadas = VMCotizacionSae.CotizacionSae.Partidas.Cast<AltaCotizacionSae_Partida>().Where(p => p.Cantidad <= 0).ToList();
            if (partidasNoAsignadas.Count() >= 1)
            {
                var resultMessage = MessageBox.Show("Se eliminaran las partidas en cero.\n¿Desea continuar?", "Si/No", MessageBoxButton.YesNo, MessageBoxImage.Warning);

                if(resultMessage == MessageBoxResult.Yes)
                {
                    foreach (var partida in partidasNoAsignadas)
                    {
                        VMCotizacionSae.CotizacionSae.Partidas.Remove(partida);
                    }
                }
                else
                {
                   return result = false;
                }
            }
            return result;
        }

        public void imprimir()
        {
            try
            {
                string path = this.getPath();
                // A false result means there was nothing to print, and then no viewer opens; any
                // exception is shown with its full text.
                bool hasData = controller.printPdf(VMCotizacionSae.CotizacionSae, path);
                if (hasData)
                {
                    HostPdf viewer = new HostPdf(path);
                    viewer.Owner = Window.GetWindow(this);
                    viewer.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show($"Error al generar pdf. {ex}", "Sylania", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Enter looks up the typed vendor key; an unknown key only warns, and the quote's vendor
        /// is not changed.
        /// </summary>
        private void TextBoxVendor_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // This local controller hides the form's controller field.
                SelectorVendorController controller = new SelectorVendorController(new SqlVENDRepository());
                TextBox txt = sender as TextBox;
                string code = txt.Text;
                VEND vendedor = controller.getVendedor(code);
                if (vendedor == null)
                {
                    MessageBox.Show("Clave de vendedor inválida.", "Sylania", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
                VMCotizacionSae.addVendedor(vendedor);
            }
        }

        /// <summary>
        /// Enter looks up the typed client key; an unknown key only warns, and the quote's client
        /// is not changed.
        /// </summary>
        private void TextBoxCliente_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                SelectorClienteSaeController controller = new SelectorClienteSaeController(new SqlClienteSaeRepository());
                TextBox txt = sender as TextBox;
                string code = txt.Text;
                ClienteSae cliente = controller.getCliente(code);
                if (cliente == null)
                {
                    MessageBox.Show("Clave de cliente inválida.", "Sylania", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
                VMCotizacionSae.addCliente(cliente);
            }
        }

        private void btnSearchCliente_Click(object sender, RoutedEventArgs e)
        {
            DialogSelectorClientesSae dialog = new DialogSelectorClientesSae();
            dialog.Owner = Window.GetWindow(this);
            var result = dialog.ShowDialog();
            // Cancelling the selector leaves the current client unchanged.
            if (result == true)
            {
                VMCotizacionSae.addCliente(dialog.ItemSeleccionado);
            }
        }

        private void btnSearchVendedor_Click(object sender, RoutedEventArgs e)
        {
            DialogSelectorVendedores dialog = new DialogSelectorVendedores();
            dialog.Owner = Window.GetWindow(this);
            var result = dialog.ShowDialog();
            // Cancelling the selector leaves the current vendor unchanged.
            if (result == true)
            {
                VEND item = dialog.ItemSeleccionado;
                VMCotizacionSae.addVendedor(item);
            }
        }

        private void btnAddProduct_Click(object sender, RoutedEventArgs e)
        {
            // A new line is added only when the last one holds a valid product; its observation
            // dialog opens first when it has one. Otherwise focus returns to that line's key text
            // box.
            if (VMCotizacionSae.ValidLastProduct())
            {
                var  partida = VMCotizacionSae.CotizacionSae.Partidas.LastOrDefault() as AltaCotizacionSae_Partida;
                ucPartidas.setObservacionePartida(partida?.Observacion);
                VMCotizacionSae.addProducto();
                return;
            }
            MessageBox.Show("Debe asignar un producto valido al ultimo registro", "Sylania", MessageBoxButton.OK, MessageBoxImage.Warning);
            ucPartidas.SelectLastPartida();
        }

        public void setObservacioneEncabezado()
        {
            Observacion observacion = VMCotizacionSae.CotizacionSae.Observacion;
            // The dialog's result replaces the header observation text.
            observacion.Content = showDialogObservacionAndReturnText(observacion.Content);
        }

        private string showDialogObservacionAndReturnText(string defaultContent)
        {
            DialogObservaciones observacionesDialog = new DialogObservaciones();
            observacionesDialog.txtObservaciones.Text = defaultContent;
            observacionesDialog.Owner = Window.GetWindow(this);
            observacionesDialog.ShowDialog();
            // The dialog's Observacion is returned however the dialog was closed.
            return observacionesDialog.Observacion;
        }
    }
}
