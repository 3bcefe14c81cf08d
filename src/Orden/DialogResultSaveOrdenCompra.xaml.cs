/*
 * Shows the outcome of saving a purchase order that comes as two orders, one with IVA and one
 * without. Each order's PDF and Excel export buttons are enabled only if that order was saved.
 * Each export button asks for a target file through a Windows Forms SaveFileDialog. The export
 * then runs through the controller inside a DialogProgress window. A PDF that is produced opens in
 * HostPdf, while an Excel export only shows a success or error message. Exceptions raised during
 * an export are caught in the button handler and shown in a message box.
 */
using DiezFenix.Porys.DataAccess;
using Sylania.Zentedor;
using Sylania.Reports;
using Model.Entities;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;

namespace Sylania.Orden
{
    /// <summary>
    /// Interaction logic for DialogResultSaveOrdenCompra.xaml
    /// </summary>
    public partial class DialogResultSaveOrdenCompra : Window
    {
        /// <summary>
        /// controller del form
        /// </summary>
        private Controller.OrdenCompraController controller;

        /// <summary>
        /// Set by the caller; each flag enables the export buttons for its order in the Loaded
        /// handler.
        /// </summary>
        private bool isSaveOrdenConIva, isSaveOrdenSinIva;

        private Model.Entities.OrdenCompra ordenConIva;
        private Model.Entities.OrdenCompra ordenSinIva;
        private string result;

        /// <summary>
        /// Constructor principal
        /// </summary>
        public DialogResultSaveOrdenCompra(Controller.OrdenCompraController controller, Model.Entities.OrdenCompra ordenConIva, Model.Entities.OrdenCompra ordenSinIva, bool isSaveOrdenConIva, bool isSaveOrdenSinIva, string result)
        {
            this.controller = controller;
            this.isSaveOrdenConIva = isSaveOrdenConIva;
            this.isSaveOrdenSinIva = isSaveOrdenSinIva;

            this.ordenConIva = ordenConIva;
            this.ordenSinIva = ordenSinIva;

            this.result = result;

            // The Loaded handler fills txtResult and sets the button states, which needs the
            // controls InitializeComponent creates; the event fires after the constructor
            // finishes, so subscribing first is harmless.
            this.Loaded += DialogResultSaveOrdenCompra_Loaded;

            InitializeComponent();
        }
        #region Eventos
        private void DialogResultSaveOrdenCompra_Loaded(object sender, RoutedEventArgs e)
        {
            txtResult.Text = result;

            // Buttons for an order that was not saved stay disabled, so their click handlers
            // cannot run with an unsaved order.
            btnImprimirOrdenSinIvaPdf.IsEnabled = isSaveOrdenSinIva;
            btnImprimirOrdenSinIvaXls.IsEnabled = isSaveOrdenSinIva;

            btnImprimirOrdenIvaPdf.IsEnabled = isSaveOrdenConIva;
            btnImprimirOrdenIvaXls.IsEnabled = isSaveOrdenConIva;
        }

        private void btnAceptar_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

        private void btnImprimirOrdenIvaPdf_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The Windows Forms dialog returns a Forms DialogResult, hence the comparison with
                // System.Windows.Forms.DialogResult.OK; if the user cancels, nothing is exported.
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.Filter = "Pdf files (*.pdf)|*.pdf";

                if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    string path = saveFileDialog.FileName;
                    printOrdenCompraPdf(path, this.ordenConIva);
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(string.Format("Error al generar pdf: {0}", ex));
            }
        }

        private void btnImprimirOrdenIvaXls_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.Filter = "Excel files (*.xlsx)|*.xlsx";

                if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    string path = saveFileDialog.FileName;
                    // printOrdenCompraXls takes the order first and the path second, the reverse
                    // of printOrdenCompraPdf.
                    printOrdenCompraXls(ordenConIva, path);
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(string.Format("Error al generar pdf: {0}", ex));
            }
        }

        private void btnImprimirOrdenSinIvaPdf_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.Filter = "Pdf files (*.pdf)|*.pdf";

                if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    string path = saveFileDialog.FileName;
                    printOrdenCompraPdf(path, this.ordenSinIva);
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(string.Format("Error al generar pdf: {0}", ex));
            }
        }

        private void btnImprimirOrdenSinIvaXls_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.Filter = "Excel files (*.xlsx)|*.xlsx";

                if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    string path = saveFileDialog.FileName;
                    printOrdenCompraXls(ordenSinIva, path);
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(string.Format("Error al generar pdf: {0}", ex));
            }
        }
        #endregion

        #region Métodos
        /// <summary>
        /// Hands the controller's PDF generation to DialogProgress as its Action and decides what
        /// to show in the Callback. The outcome travels between the two lambdas through the
        /// captured local result.
        /// </summary>
        private void printOrdenCompraPdf(string path, Model.Entities.OrdenCompra orden)
        {
            try
            {
                // result starts false, so the Callback shows the error box unless the Action's
                // call to printPdf returned true.
                bool result = false;
                string error = "";
                DialogProgress dialog = new DialogProgress();
                dialog.Owner = Window.GetWindow(this);

                dialog.Action = () =>
                {
                    result = controller.printPdf(orden, path, out error);
                };

                dialog.Callback = () =>
                {
                    //Una vez generado se envia mostar el reporte generado
                    if (result)
                    {
                        // The generated file is reopened from the same path and shown modally over
                        // this dialog.
                        HostPdf hostPdf = new HostPdf(path);
                        hostPdf.Owner = this;
                        hostPdf.ShowDialog();
                    }
                    else
                    {
                        System.Windows.MessageBox.Show("Error al generar reporte.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                };

                dialog.ShowDialog();
            }
            catch (Exception ex)
            {
                // Wraps the full text of the original exception in a new Exception, which the
                // calling click handler catches and displays.
                throw new Exception(ex.ToString());
            }
        }

        /// <summary>
        /// Works like printOrdenCompraPdf but calls printXls, and on success shows only a
        /// confirmation message instead of opening the file.
        /// </summary>
        private void printOrdenCompraXls(Model.Entities.OrdenCompra orden, string path)
        {
            try
            {
                bool result = false;
                string error = "";

                DialogProgress dialog = new DialogProgress();
                dialog.Owner = Window.GetWindow(this);

                dialog.Action = () =>
                {
                    result = controller.printXls(orden, path, out error);
                };

                dialog.Callback = () =>
                {
                    if (result)
                    {
                        System.Windows.MessageBox.Show("Reporte generado con éxito.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                    else
                    {
                        System.Windows.MessageBox.Show("Error al generar reporte.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                };

                dialog.ShowDialog();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.ToString());
            }
        }
        #endregion
    }
}
