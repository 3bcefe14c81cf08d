/*
 * Builds an RVU report for a date range in one of two modes: per product code with line, supplier
 * and category filters, or consolidated per department. The loaded rows can be exported to CSV,
 * XLSX or PDF. A search stores the dates in the from and to fields and the rows in codigos or
 * departamentos, and every export reuses those fields, so an export always covers the range of the
 * last search. The export handlers choose the list from the radio button at click time. They then
 * delegate to a print helper, which runs the controller call inside a modal DialogProgress and
 * reports the result in its Callback. A PDF export also opens the saved file in a HostPdf window.
 */
using Controller;
using Model.Abstract;
using Model.Concrete;
using Model.Entities;
using Sylania.Reports;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Sylania.Zentedor
{
    /// <summary>
    /// Interaction logic for Rvu.xaml
    /// </summary>
    public partial class Rvu : Window
    {
        /// <summary>
        /// Created once, on first load, with department, Minve and configuration repositories.
        /// </summary>
        private RvuController controller;
        /// <summary>
        /// Set only by a search and read by every export. Changing the date pickers afterwards has
        /// no effect until the next search.
        /// </summary>
        private DateTime from;
        private DateTime to;
        /// <summary>
        /// A search assigns only the list for its own mode, so the other list keeps whatever an
        /// earlier search in that mode loaded.
        /// </summary>
        private List<RvuDepartamento> departamentos;
        private List<Minve> codigos;

        public Rvu()
        {
            InitializeComponent();
            Loaded += Rvu_Loaded;
        }

        private void Rvu_Loaded(object sender, RoutedEventArgs e)
        {
            if (controller == null) {
                controller = new RvuController(new SqlRvuDepartamentoRepository(), new SqlMinveRepository(), new SqlConfiguracionRepository());
            }

            // Opens in per-code mode with today as both the start and end date.
            rbCodigo.IsChecked = true;
            dpFrom.SelectedDate = DateTime.Today;
            dpTo.SelectedDate = DateTime.Today;
        }

        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            try {
                // SelectedDate is nullable, so if a picker has been cleared, .Value throws
                // InvalidOperationException and the catch below shows it as an error.
                from = dpFrom.SelectedDate.Value;
                to = dpTo.SelectedDate.Value;
                // The mode and the filter texts are read here, before the Action is built, so the
                // Action and Callback use the values from click time instead of reading the
                // controls.
                bool isCodigoSelected = rbCodigo.IsChecked.Value;
                var progress = new DialogProgress();
                var lineaProducto = txtLineaProducto.Text.Trim();
                var proveedor = txtProveedor.Text.Trim();
                var categoria = txtCategoria.Text.Trim();

                progress.Owner = Window.GetWindow(this);
                progress.Action = () => {
                    if (isCodigoSelected) {
                        // The filters apply only in per-code mode. The department query receives
                        // no filter, which is why rbConsolidado_Checked disables the filter box.
                        var filtro = new FiltroRvu(lineaProducto, proveedor, categoria);
                        codigos = controller.getByCodigo(from, to, filtro).ToList();
                    } else {
                        departamentos = controller.getDepartamentos(from, to).ToList();
                    }
                };
                progress.Callback = () => {
                    if(isCodigoSelected) {
                        dgCodigos.ItemsSource = codigos;
                        MessageBox.Show(string.Format("{0} Registro(s) cargado(s) con éxito.", codigos?.Count),
                            "Fenix", MessageBoxButton.OK, MessageBoxImage.Information);
                    } else {
                        // The grid is bound to each department's Minve, so both modes show Minve
                        // rows in the same dgCodigos grid. The message, however, counts
                        // departments, not rows.
                        dgCodigos.ItemsSource = departamentos.Select(d => d.Minve).ToList();
                        MessageBox.Show(string.Format("{0} Registro(s) cargado(s) con éxito.", departamentos?.Count), 
                            "Fenix", MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                };
                progress.ShowDialog();
            } catch(Exception ex) {
                MessageBox.Show(string.Format("Error: {0}", ex), "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnCsv_Click(object sender, RoutedEventArgs e)
        {
            try {
                var saveFileDialog = new System.Windows.Forms.SaveFileDialog();
                saveFileDialog.Filter = "Csv files (*.csv)|*.csv";

                if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                    var path = saveFileDialog.FileName;

                    // The branch follows the radio button now, not the mode of the last search.
                    // After switching modes, the export uses whatever list that mode last loaded,
                    // or shows the warning if it has none.
                    if (rbCodigo.IsChecked == true) {
                        // The check is false for both a null and an empty list, so either case
                        // shows the no-data warning after the user has already picked a file.
                        if (codigos?.Count() > 0) {
                            printByCodigoCsv(path);
                        } else {
                            MessageBox.Show("No existen datos para realizar esta acción.", "FENIX", MessageBoxButton.OK, MessageBoxImage.Warning);
                        }
                    } else {
                        if (departamentos?.Count() > 0) {
                            printByDepartamento(path);
                        } else {
                            MessageBox.Show("No existen datos para realizar esta acción.", "FENIX", MessageBoxButton.OK, MessageBoxImage.Warning);
                        }
                    }
                }
            } catch (Exception ex) {
                MessageBox.Show(string.Format("Error: {0}", ex), "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnExcel_Click(object sender, RoutedEventArgs e)
        {
            try {
                var saveFileDialog = new System.Windows.Forms.SaveFileDialog();
                saveFileDialog.Filter = "Excel Worksheets 2007(*.xlsx)|*.xlsx";

                if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                    var path = saveFileDialog.FileName;

                    if (rbCodigo.IsChecked == true) {
                        // Same mode and data checks as the CSV handler, routed to the XLSX
                        // helpers.
                        if (codigos?.Count() > 0) {
                            printByCodigoXls(path);
                        } else {
                            MessageBox.Show("No existen datos para realizar esta acción.", "FENIX", MessageBoxButton.OK, MessageBoxImage.Warning);
                        }
                    } else {
                        if (departamentos?.Count() > 0) {
                            printByDepartamentoXls(path);
                        } else {
                            MessageBox.Show("No existen datos para realizar esta acción.", "FENIX", MessageBoxButton.OK, MessageBoxImage.Warning);
                        }
                    }
                }
            } catch (Exception ex) {
                MessageBox.Show(string.Format("Error: {0}", ex), "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Writes the per-code rows as CSV. The five sibling helpers below follow the same pattern
        /// with a different list or output format.
        /// </summary>
        private void printByCodigoCsv(string path)
        {
            var dialog = new DialogProgress();
            dialog.Owner = Window.GetWindow(this);
            // Stays false unless the controller returns true, so any other outcome shows the
            // generic error message.
            bool result = false;

            dialog.Action = () => {
                // Passes the stored range from the last search, not the current picker values.
                result = controller.build(codigos, from, to, path);
            };
            dialog.Callback = () => {
                if (result) {
                    MessageBox.Show("Reporte guardado con éxito.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Information);
                } else {
                    MessageBox.Show("Error al generar reporte.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            };

            dialog.ShowDialog();
        }

        private void printByCodigoXls(string path)
        {
            var dialog = new DialogProgress();
            dialog.Owner = Window.GetWindow(this);
            bool result = false;

            dialog.Action = () => {
                result = controller.buildXls(codigos, from, to, path);
            };
            dialog.Callback = () => {
                if (result) {
                    MessageBox.Show("Reporte guardado con éxito.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Information);
                } else {
                    MessageBox.Show("Error al generar reporte.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            };

            dialog.ShowDialog();
        }

        private void printByDepartamento(string path)
        {
            var dialog = new DialogProgress();
            dialog.Owner = Window.GetWindow(this);
            bool result = false;

            dialog.Action = () => {
                // Same controller method name as in the per-code export, called here with the
                // department list.
                result = controller.build(departamentos, from, to, path);
            };
            dialog.Callback = () => {
                if (result) {
                    MessageBox.Show("Reporte guardado con éxito.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Information);
                } else {
                    MessageBox.Show("Error al generar reporte.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            };

            dialog.ShowDialog();
        }

        private void printByDepartamentoXls(string path)
        {
            var dialog = new DialogProgress();
            dialog.Owner = Window.GetWindow(this);
            bool result = false;

            dialog.Action = () => {
                result = controller.buildXls(departamentos, from, to, path);
            };
            dialog.Callback = () => {
                if (result) {
                    MessageBox.Show("Reporte guardado con éxito.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Information);
                } else {
                    MessageBox.Show("Error al generar reporte.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            };

            dialog.ShowDialog();
        }

        private void rbCodigo_Checked(object sender, RoutedEventArgs e)
        {
            gridCodigo.Visibility = Visibility.Visible;
            // Filters are enabled only in per-code mode, because only getByCodigo receives them.
            gbFiltros.IsEnabled = true;
        }

        private void rbConsolidado_Checked(object sender, RoutedEventArgs e)
        {
            // The grid stays visible in both modes, since the department search also binds its
            // rows to dgCodigos.
            gridCodigo.Visibility = Visibility.Visible;
            gbFiltros.IsEnabled = false;
        }

        private void btnImprimir_Click(object sender, RoutedEventArgs e)
        {
            try {
                var saveFileDialog = new System.Windows.Forms.SaveFileDialog();
                saveFileDialog.Filter = "Pdf files (*.pdf)|*.pdf";

                if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                    var path = saveFileDialog.FileName;

                    // PDF export uses the same mode and data checks as the CSV and Excel handlers.
                    if (rbCodigo.IsChecked == true) {
                        if (codigos?.Count() > 0) {
                            printByCodigoPdf(path);
                        } else {
                            MessageBox.Show("No existen datos para realizar esta acción.", "FENIX", MessageBoxButton.OK, MessageBoxImage.Warning);
                        }
                    } else {
                        if (departamentos?.Count() > 0) {
                            printByDepartamentoPdf(path);
                        } else {
                            MessageBox.Show("No existen datos para realizar esta acción.", "FENIX", MessageBoxButton.OK, MessageBoxImage.Warning);
                        }
                    }
                }
            } catch (Exception ex) {
                MessageBox.Show(string.Format("Error: {0}", ex), "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void printByCodigoPdf(string path)
        {
            var dialog = new DialogProgress();
            dialog.Owner = Window.GetWindow(this);
            bool result = false;

            dialog.Action = () => {
                result = controller.buildPdf(codigos, from, to, path);
            };
            dialog.Callback = () => {
                if (result) {
                    // On success, the generated PDF at the chosen path opens in a modal viewer
                    // owned by this window.
                    HostPdf hostPdf = new HostPdf(path);
                    hostPdf.Owner = this;
                    hostPdf.ShowDialog();
                } else {
                    MessageBox.Show("Error al generar reporte.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            };

            dialog.ShowDialog();
        }

        private void printByDepartamentoPdf(string path)
        {
            var dialog = new DialogProgress();
            dialog.Owner = Window.GetWindow(this);
            bool result = false;

            dialog.Action = () => {
                // Uses the department list with the stored range; a false result shows the error
                // instead of opening the viewer.
                result = controller.buildPdf(departamentos, from, to, path);
            };
            dialog.Callback = () => {
                if (result) {
                    HostPdf hostPdf = new HostPdf(path);
                    hostPdf.Owner = this;
                    hostPdf.ShowDialog();
                } else {
                    MessageBox.Show("Error al generar reporte.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            };

            dialog.ShowDialog();
        }
    }
}
