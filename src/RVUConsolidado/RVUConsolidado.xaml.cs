/*
 * Lets the user pick a date range and text filters, loads consolidated RVU rows grouped by code
 * through the controller, shows them in a grid, and exports the loaded rows to CSV or xlsx. A
 * search stores the rows and its date range in fields, and both export buttons read those fields.
 * An export therefore writes the last search's rows with that search's dates, not whatever the
 * pickers show now. Fetching and file writing are handed to DialogProgress as its Action, and the
 * grid update or result message is handed over as its Callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Controller.FaseII;
using Model.Entities;
using Sylania.Zentedor;

namespace Sylania.RVUConsolidado
{
    /// <summary>
    /// Interaction logic for RVUConsolidado.xaml
    /// </summary>
    public partial class RVUConsolidado : Window
    {
        /// <summary>
        /// Fetched once from getInstance on first load, then reused by the search and by both
        /// exports.
        /// </summary>
        private RvuConsolidadoController controller;
        /// <summary>
        /// Set only by a search and passed to the exports, so each file carries the range that
        /// produced the rows in codigos.
        /// </summary>
        private DateTime from;
        private DateTime to;
        /// <summary>
        /// Rows of the last code search. It is null until a search fills it, and the exports treat
        /// null as no data.
        /// </summary>
        private List<RegistroRVUConsolidado> codigos;

        public RVUConsolidado()
        {
            InitializeComponent();
            this.Loaded += RVUConsolidado_Loaded;
        }

        private void RVUConsolidado_Loaded(object sender, RoutedEventArgs e)
        {
            if (controller == null)
            {
                controller = RvuConsolidadoController.getInstance();
            }
            // Code grouping is preselected because it is the only mode the handlers act on. Both
            // pickers start on today, which gives a one-day range.
            rbCodigo.IsChecked = new bool?(true);
            dpFrom.SelectedDate = DateTime.Today;
            dpTo.SelectedDate = DateTime.Today;
        }

        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // If a picker has been cleared, .Value throws InvalidOperationException, the catch
                // below shows it, and no progress dialog opens.
                from = dpFrom.SelectedDate.Value;
                to = dpTo.SelectedDate.Value;
                bool isCodigoSelected = rbCodigo.IsChecked.Value;
                DialogProgress dialogPrgress = new DialogProgress();
                // The filters and the mode are copied into locals before the lambdas, so the work
                // uses the values as they were at the click. Trim turns a box holding only spaces
                // into an empty string.
                String lineaProducto = txtLineaProducto.Text.Trim();
                String proveedor = txtProveedor.Text.Trim();
                String categoria = txtCategoria.Text.Trim();
                dialogPrgress.Owner = Window.GetWindow(this);
                dialogPrgress.Action = () =>
                {
                    if (isCodigoSelected)
                    {
                        FiltroRvu filtros = new FiltroRvu(lineaProducto,proveedor,categoria);
                        // codigos is replaced only here. With the other mode selected, neither
                        // lambda changes anything and the grid keeps its old rows.
                        codigos = controller.getByCodigo(from, to, filtros).ToList();
                    }
                };
                dialogPrgress.Callback = () =>
                {
                    if (isCodigoSelected)
                    {
                        dgCodigos.ItemsSource = codigos;
                        // If codigos is null, codigos?.Count gives null and String.Format prints
                        // nothing in its place instead of throwing.
                        MessageBox.Show(String.Format("{0} Registro(s) cargado(s) con éxito.", codigos?.Count), "Fenix", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    }
                };
                dialogPrgress.ShowDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show(String.Format("Error: {0}", ex), "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        private void btnCsv_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Comparing with true treats an unset (null) radio button as not selected, where
                // .Value would throw.
                bool isCodigoSelected = rbCodigo.IsChecked == true;
                System.Windows.Forms.SaveFileDialog dialogSaveFile = new System.Windows.Forms.SaveFileDialog();
                dialogSaveFile.Filter = "Csv files (*.csv)|*.csv";
                // The path is asked for before the data is checked, so with no rows the user picks
                // a file first and then sees the warning.
                if (dialogSaveFile.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {

                    String path = dialogSaveFile.FileName;
                    if (isCodigoSelected)
                    {
                        // The test is false when no search has run (null compared with 0 is false)
                        // and also when the search returned zero rows.
                        if (codigos?.Count() > 0)
                        {
                            printByCodigoCsv(path);
                        }else
                        {
                            MessageBox.Show("No existen datos para realizar esta acción.", "FENIX", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(String.Format("Error: {0}", ex), "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            
        }
        private void btnExcel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                System.Windows.Forms.SaveFileDialog dialogSaveFile = new System.Windows.Forms.SaveFileDialog();
                bool isCodigoSelected = rbCodigo.IsChecked == true;
                dialogSaveFile.Filter = "Excel Worksheets 2007(*.xlsx)|*.xlsx";
                if (dialogSaveFile.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {

                    String path = dialogSaveFile.FileName;
                    if (isCodigoSelected)
                    {
                        // Same test as the CSV export: a null or empty list shows the warning and
                        // nothing is written.
                        if (codigos?.Count() > 0)
                        {
                            printByCodigoXls(path);
                        }else
                        {
                            MessageBox.Show("No existen datos para realizar esta acción.", "FENIX", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(String.Format("Error: {0}", ex), "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Writes codigos to path through controller.build with the stored search range. The Action
        /// stores build's boolean, and the Callback reads it to choose the success or error
        /// message.
        /// </summary>
        private void printByCodigoCsv(String path)
        {
            DialogProgress dialogProgress = new DialogProgress();
            dialogProgress.Owner = Window.GetWindow(this);
            // Stays false unless build returns true, and false shows the error message.
            Boolean result = false;
            dialogProgress.Action = () =>
            {
                result = controller.build(codigos, from, to, path);
            };
            dialogProgress.Callback = () =>
            {
                if (result)
                {
                    MessageBox.Show("Reporte guardado con éxito.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
                else
                {
                    MessageBox.Show("Error al generar reporte.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            };
            dialogProgress.ShowDialog();
        }
        /// <summary>
        /// Same flow as printByCodigoCsv, but it calls buildXls to produce an xlsx file.
        /// </summary>
        private void printByCodigoXls(String path)
        {
            DialogProgress dialogProgress = new DialogProgress();
            dialogProgress.Owner = Window.GetWindow(this);
            Boolean result = false;
            dialogProgress.Action = () =>
            {
                result = controller.buildXls(codigos, from, to, path);
            };
            dialogProgress.Callback = () =>
            {
                if (result)
                {
                    MessageBox.Show("Reporte guardado con éxito.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
                else
                {
                    MessageBox.Show("Error al generar reporte.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            };
            dialogProgress.ShowDialog();
        }
    }
}
