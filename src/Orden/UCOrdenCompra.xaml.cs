/*
 * A user control that shows one purchase order and its products, and can write the order again as
 * a PDF or Excel file. reload must be called first, because it sets the order that both buttons
 * use. Each button asks for a target file, then builds an OrdenCompraController over SQL
 * repositories. Generation runs as the Action of a modal DialogProgress, and its Callback reports
 * the result. A PDF is opened in HostPdf, while an Excel file only gets a message.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using Model.Abstract;
using Model.Concrete;
using Model.Entities;
using Controller;
using Sylania.Reports;
using System.Data.SqlClient;
using Sylania.ViewModel;
using Sylania.Zentedor;

namespace Sylania.Orden {
    /// <summary>
    /// Interaction logic for UCOrdenCompra.xaml
    /// </summary>
    public partial class UCOrdenCompra : UserControl {

        /// <summary>
        /// Set only by reload; until then both reprint buttons pass null to the controller.
        /// </summary>
        private Model.Entities.OrdenCompra orden;

        public UCOrdenCompra() { InitializeComponent(); }

        // vuelve a pintar los datos de la orden en pantalla
        public void reload(Model.Entities.OrdenCompra orden) {
            this.orden = orden;

            // The order itself is the DataContext for the header fields, and its Productos list
            // feeds the grid.
            this.DataContext = orden;
            dgProductos.ItemsSource = orden.Productos;
        }

        // Regenera el documento pdf
        private void btnReprint_Click(object sender, RoutedEventArgs e) {
            try {
                // seleccionar directorio y archivo destino el reporte
                System.Windows.Forms.SaveFileDialog openFile = new System.Windows.Forms.SaveFileDialog();
                // The filter uses the WinForms "label|pattern" format, so the dialog offers only
                // .pdf files.
                openFile.Filter = "Pdf files (*.pdf)|*.pdf";

                // Cancelling the dialog leaves nothing to do, so no file is written.
                if (openFile.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                    string path = openFile.FileName;
                    printOrdenCompraPdf(path, orden);
                }
            } catch (Exception ex) {
                MessageBox.Show(String.Format("Error al generar pdf: {0}", ex));
            }
        }

        private void btnReprintXls_Click(object sender, RoutedEventArgs e) {
            try{
                // seleccionar el directorio y el archivo excel para generar el reporte
                System.Windows.Forms.SaveFileDialog openFile = new System.Windows.Forms.SaveFileDialog();
                openFile.Filter = "Excel files (*.xlsx)|*.xlsx";
                if(openFile.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                    string path = openFile.FileName;
                    // The argument order differs from printOrdenCompraPdf: the order comes first
                    // and the path second.
                    printOrdenCompraXls(orden, path);
                }
            } catch (Exception ex) {
                MessageBox.Show(String.Format("Error al generar pdf: {0}", ex));
            }
        }

        // Imprime la orden de compra
        private void printOrdenCompraPdf(string path, Model.Entities.OrdenCompra orden) {
            bool result = false;
            string error = "";


            // A new controller with fresh repositories is built for each print.
            OrdenCompraController controller = new OrdenCompraController(new SqlFolioOrdenCompraRepository(null), 
                new SqlOrdenCompraRepository(null), new SqlProductoOrdenCompraRepository(null), 
                new SqlObservacionRepository(null), new SqlEsquemaRepository(), new SqlCampoLibreRepository(null),
                new SqlRegistroHistorialRepository(null));

            DialogProgress dialogProgress = new DialogProgress();
            result = false;
            error = "";
            dialogProgress.Owner = Window.GetWindow(this);
            // The lambda writes the captured local result, which the Callback then reads, so the
            // Callback's check depends on the Action having run first; error is filled but never
            // shown.
            dialogProgress.Action = () =>  result = controller.printPdf(orden, path, out error);
            dialogProgress.Callback = () => {
                if (result) { // aqui muestro el reporte
                    // HostPdf opens the same path the report was written to.
                    HostPdf host = new HostPdf(path);
                    host.Owner = Window.GetWindow(this);
                    host.ShowDialog(); 
                }
                else // hubo un error al momento de intentar crear el reporte
                    MessageBox.Show("Error al generar reporte.", "Fenix",
                                    MessageBoxButton.OK, MessageBoxImage.Hand);
            };
            // ShowDialog blocks until the progress dialog closes, so printOrdenCompraPdf returns
            // only after the Callback has been dealt with.
            dialogProgress.ShowDialog();
        }

        private void printOrdenCompraXls(Model.Entities.OrdenCompra orden, string path) { 
            try {
                bool result = false;
                string error = "";

                OrdenCompraController controller = new OrdenCompraController(new SqlFolioOrdenCompraRepository(null), 
                    new SqlOrdenCompraRepository(null), new SqlProductoOrdenCompraRepository(null), 
                    new SqlObservacionRepository(null), new SqlEsquemaRepository(), 
                    new SqlCampoLibreRepository(null), new SqlRegistroHistorialRepository(null));
                DialogProgress dialogProgress = new DialogProgress();
                result = false;
                error = "";
                dialogProgress.Owner = Window.GetWindow(this);
                // Like the PDF path, Action stores the controller's result in the captured local
                // that the Callback checks.
                dialogProgress.Action = () => result = controller.printXls(orden, path, out error);
                dialogProgress.Callback = () => {
                    if (result) // aqui muestro el reporte
                        MessageBox.Show("Reporte generado con éxito.", "Error",
                                            MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    else // hubo un error al momento de intentar crear el reporte
                        MessageBox.Show("Error al generar reporte.", "Fenix",
                                            MessageBoxButton.OK, MessageBoxImage.Hand);
                };
                dialogProgress.ShowDialog();
            } catch (Exception ex) {
                // The exception is rethrown as a plain Exception carrying the original text;
                // btnReprintXls_Click catches it and shows that text.
                throw new Exception(ex.ToString());
            }
        }

        
    }
}
