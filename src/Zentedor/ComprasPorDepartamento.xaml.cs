/*
 * Lets the user load purchases grouped by department for a date range and export them to PDF or
 * Excel. Each slow step runs through a DialogProgress: the controller call is its Action on a
 * worker thread, and grid binding or messages go in its Callback on the UI thread. The loaded list
 * and the searched dates live in fields, so exports use the results and range of the latest
 * successful search, not what the pickers show now.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows;
using Controller;
using Model.Concrete;
using Model.Entities;
using Sylania.Reports;

namespace Sylania.Zentedor
{
    public partial class ComprasPorDepartamento : Window
    {
        ComprasPorDepartamentoController controller;
        /// <summary>
        /// Starts empty on Loaded so the export checks see zero rows before any search; a failed
        /// search leaves the previous list in place.
        /// </summary>
        private List<Model.Entities.ComprasPorDepartamento> compras;
        /// <summary>
        /// Kept from the last search because printByPdf passes this range to buildPdf for the
        /// report.
        /// </summary>
        private DateTime from;
        private DateTime to;

        public ComprasPorDepartamento()
        {
            InitializeComponent();
            this.Loaded += ComprasPorDepartamento_Loaded;
        }

        private void ComprasPorDepartamento_Loaded(object sender, RoutedEventArgs e)
        {
            controller = new ComprasPorDepartamentoController(new SqlConfiguracionRepository(), new SqlComprasPorDepartamentoRepository());
            compras = new List<Model.Entities.ComprasPorDepartamento>();

            dpFrom.SelectedDate = DateTime.Today;
            dpTo.SelectedDate = DateTime.Today;
        }

        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var dialog = new DialogProgress();
                // SelectedDate.Value throws if a picker was cleared; the catch below turns that
                // into an error message.
                from = dpFrom.SelectedDate.Value;
                to = dpTo.SelectedDate.Value;

                dialog.Owner = Window.GetWindow(this);
                dialog.Action = () =>
                {
                    // Runs on the worker thread; if getByDeptos throws, the assignment is skipped
                    // and DialogProgress shows the error instead of running the Callback.
                    compras = controller.getByDeptos(from, to).ToList();
                };

                dialog.Callback = () =>
                {
                    dgCodigos.ItemsSource = compras;
                    MessageBox.Show(String.Format("{0} Registro(s) cargado(s) con éxito.", compras?.Count), "Fenix", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                };

                // ShowDialog blocks until the worker finishes, and Action errors are shown by
                // DialogProgress, so this catch mainly sees failures before it, such as reading
                // the dates.
                dialog.ShowDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show(String.Format("Error: {0}", ex), "Fenix", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        private void btnImprimir_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                System.Windows.Forms.SaveFileDialog sfd = new System.Windows.Forms.SaveFileDialog();
                sfd.Filter = "Pdf files (*.pdf)|*.pdf";

                if (sfd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    string path = sfd.FileName;

                    // The file name is asked for before this check, so with no rows the user picks
                    // a path and then gets the warning; a null list gives null > 0, which is
                    // false.
                    if (compras?.Count() > 0)
                        printByPdf(path);
                    else
                        MessageBox.Show("No existen datos para realizar esta acción.", "FENIX", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(String.Format("Error: {0}", ex), "Fenix", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        private void btnExcel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                System.Windows.Forms.SaveFileDialog sfd = new System.Windows.Forms.SaveFileDialog();
                sfd.Filter = "Excel Worksheets 2007(*.xlsx)|*.xlsx";

                if (sfd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    string path = sfd.FileName;

                    if (compras?.Count() > 0)
                        printByXls(path);
                    else
                        MessageBox.Show("No existen datos para realizar esta acción.", "FENIX", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(String.Format("Error: {0}", ex), "Fenix", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        private void printByPdf(string path)
        {
            var dialog = new DialogProgress();
            dialog.Owner = Window.GetWindow(this);
            // Captured by both lambdas: Action sets it on the worker thread, and Callback reads it
            // only after the worker has completed.
            bool result = false;

            dialog.Action = () =>
            {
                result = controller.buildPdf(compras, path, from, to);
            };

            dialog.Callback = () =>
            {
                if(result)
                {
                    // The PDF written to the chosen path is opened in a HostPdf window owned by
                    // this one.
                    var host = new HostPdf(path);
                    host.Owner = this;
                    host.ShowDialog();
                }
                else
                {
                    MessageBox.Show("Error al generar reporte.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Hand);
                }
            };

            dialog.ShowDialog();
        }

        private void printByXls(string path)
        {
            var dialog = new DialogProgress();
            dialog.Owner = Window.GetWindow(this);
            bool result = false;

            dialog.Action = () =>
            {
                // buildXls gets only the rows and path, so unlike the PDF export no date range is
                // passed.
                result = controller.buildXls(compras, path);
            };

            dialog.Callback = () =>
            {
                if(result)
                {
                    MessageBox.Show("Reporte guardado con éxito.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
                else
                {
                    MessageBox.Show("Error al generar reporte.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Hand);
                }
            };

            dialog.ShowDialog();
        }

    }
}
