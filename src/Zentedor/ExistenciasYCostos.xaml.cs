/*
 * Window that loads lists of Model.Entities.ExistenciasYCostos records through a controller and
 * exports them as PDF, Excel or CSV files. On load it builds the controller with SQL repositories,
 * fills the department combo box and checks rbCodigo. A search runs the query inside a
 * DialogProgress and stores the rows in one of two fields: codigos for the by-code mode,
 * departamentos for the other mode. It then binds them to dgCodigos. Each export button asks for a
 * file path, takes the field that matches the checked mode, stops with a warning when that field
 * is null or empty, and hands it to a print method that wraps the controller call in another
 * DialogProgress.
 */
using Controller;
using DiezFenix.Porys.UI;
using Sylania.Properties;
using Microsoft.Reporting.WinForms;
using Model;
using Model.Abstract;
using Model.Concrete;
using Model.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Sylania.Zentedor
{
    /// <summary>
    /// Interaction logic for ExistenciasYCostos.xaml
    /// </summary>
    public partial class ExistenciasYCostos : Window
    {
        /// <summary>
        /// Created on the first Loaded event and then used by every search and export handler.
        /// </summary>
        private ExitenciasYCostosController controller;

        /// <summary>
        /// Rows from the last by-code search. It stays null until a search runs, and the export
        /// handlers treat null the same as an empty list.
        /// </summary>
        private List<Model.Entities.ExistenciasYCostos> codigos;

        /// <summary>
        /// Rows from the last search in the other mode, from controller.getDeptos. They are kept
        /// apart from codigos, so each mode keeps its own last result.
        /// </summary>
        private List<Model.Entities.ExistenciasYCostos> departamentos;

        public ExistenciasYCostos()
        {
            InitializeComponent();
            Loaded += ExistenciasYCostos_Loaded;
        }

        private void ExistenciasYCostos_Loaded(object sender, RoutedEventArgs e)
        {
            // WPF can raise Loaded more than once, for example when the window is reattached to
            // the visual tree. The null check keeps the first controller and its repositories
            // instead of building new ones.
            if (controller == null)
            {
                controller = new ExitenciasYCostosController(new SqlExistenciasYCostosRepository(), new SqlDepartamentoRepository(), new SqlConfiguracionRepository());
            }

            cbDeptos.ItemsSource = controller.getClavesDepto();
            // Checking rbCodigo here means IsChecked already holds a value when btnSearch_Click
            // reads IsChecked.Value.
            rbCodigo.IsChecked = true;
        }

        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Read once and captured by both lambdas below, so Action and Callback always take
                // the same branch. If IsChecked were null, .Value would throw
                // InvalidOperationException, and the catch below would show it as an error box.
                var isCodigoSelected = rbCodigo.IsChecked.Value;

                // A department is required only in by-code mode. For example, with rbCodigo
                // checked and nothing selected, the test is false || false and the warning is
                // shown. In the other mode the search proceeds even when depto is null, because
                // getDeptos does not take it.
                if (cbDeptos.SelectedItem != null || !isCodigoSelected)
                {
                    DialogProgress dialog = new DialogProgress();
                    var depto = cbDeptos.SelectedItem as Departamento;
                    dialog.Owner = Window.GetWindow(this);

                    // Action only fills a field. The grid and message box are touched only in
                    // Callback, which reads the field that Action set, so Callback relies on
                    // DialogProgress running it after Action has finished.
                    dialog.Action = () =>
                      {
                          if (isCodigoSelected)
                          {
                              codigos = controller.getByDepto(depto).ToList();
                          }
                          else
                          {
                              departamentos = controller.getDeptos().ToList();
                          }
                      };

                    dialog.Callback = () =>
                    {
                        if (isCodigoSelected)
                        {
                            dgCodigos.ItemsSource = codigos;
                            // If codigos were null, the ?. operator passes null to string.Format,
                            // which prints it as an empty string instead of throwing.
                            MessageBox.Show(string.Format("{0} Registro(s) cargado(s) con éxito.", codigos?.Count), "Fenix", MessageBoxButton.OK, MessageBoxImage.Information);
                        }
                        else
                        {
                            // ToList hands the grid a new list built from departamentos, while the
                            // by-code branch binds the codigos field itself.
                            dgCodigos.ItemsSource = departamentos.ToList();
                            MessageBox.Show(string.Format("{0} Registro(s) cargado(s) con éxito.", departamentos?.Count), "Fenix", MessageBoxButton.OK, MessageBoxImage.Information);
                        }
                    };

                    dialog.ShowDialog();
                }
                else
                {
                    MessageBox.Show("Seleccione un departamento para realizar esta acción", "Fenix", MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
            catch (Exception ex)
            {
                // string.Format calls ex.ToString, so the message box shows the exception type,
                // message and stack trace.
                MessageBox.Show(string.Format("Error: {0}", ex), "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private string getClaveDepto()
        {
            var depto = cbDeptos.SelectedItem as Departamento;

            string clave = depto.NumeroDepartamento;

            return clave;
        }

        private void rbCodigo_Checked(object sender, RoutedEventArgs e)
        {
            gridCodigo.Visibility = Visibility.Visible;
        }

        private void rbConsolidado_Checked(object sender, RoutedEventArgs e)
        {
            gridCodigo.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// The mode is read from the radio button after the save dialog closes, not from the mode
        /// of the last search. If the user switched modes without searching again, the other field
        /// is used, and it may still be null.
        /// </summary>
        private void btnImprimir_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var dialog = new System.Windows.Forms.SaveFileDialog();
                dialog.Filter = "Pdf files (*.pdf)|*.pdf";

                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    var path = dialog.FileName;

                    if(rbCodigo.IsChecked == true)
                    {
                        // A null list makes codigos?.Count() a null int?, and comparing null with
                        // 0 gives false. So a list that was never loaded and an empty list both
                        // lead to the warning.
                        if(codigos?.Count() > 0)
                        {
                            printByCodigoPdf(path);
                        }
                        else
                        {
                            MessageBox.Show("No existen datos para realizar esta acción.", "FENIX", MessageBoxButton.OK, MessageBoxImage.Warning);
                        }
                    }
                    else
                    {
                        if(departamentos?.Count() > 0)
                        {
                            printByDepartamentoPdf(path);
                        }
                        else
                        {
                            MessageBox.Show("No existen datos para realizar esta acción.", "FENIX", MessageBoxButton.OK, MessageBoxImage.Warning);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Error: {0}", ex), "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Same flow as btnImprimir_Click, but with an .xlsx filter and routed to the Xls print
        /// methods.
        /// </summary>
        private void btnExcel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var dialog = new System.Windows.Forms.SaveFileDialog();
                dialog.Filter = "Excel Worksheets 2007(*.xlsx)|*.xlsx";

                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    var path = dialog.FileName;

                    if(rbCodigo.IsChecked == true)
                    {
                        if (codigos?.Count() > 0)
                        {
                            printByCodigoXls(path);
                        }
                        else
                        {
                            MessageBox.Show("No existen datos para realizar esta acción.", "FENIX", MessageBoxButton.OK, MessageBoxImage.Warning);
                        }
                    }
                    else
                    {
                        if (departamentos?.Count() > 0)
                        {
                            printByDepartamentoXls(path);
                        }
                        else
                        {
                            MessageBox.Show("No existen datos para realizar esta acción.", "FENIX", MessageBoxButton.OK, MessageBoxImage.Warning);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Error: {0}", ex), "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Same flow with a .csv filter. Both modes end in controller.build and differ only in
        /// which list is passed.
        /// </summary>
        private void btnCsv_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var dialog = new System.Windows.Forms.SaveFileDialog();
                dialog.Filter = "Csv files (*.csv)|*.csv";

                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    var path = dialog.FileName;

                    if (rbCodigo.IsChecked == true)
                    {
                        if (codigos?.Count() > 0)
                        {
                            printByCodigoCsv(path);
                        }
                        else
                        {
                            MessageBox.Show("No existen datos para realizar esta acción.", "FENIX", MessageBoxButton.OK, MessageBoxImage.Warning);
                        }
                    }
                    else
                    {
                        if (departamentos?.Count() > 0)
                        {
                            printByDepartamento(path);
                        }
                        else
                        {
                            MessageBox.Show("No existen datos para realizar esta acción.", "FENIX", MessageBoxButton.OK, MessageBoxImage.Warning);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Error: {0}", ex), "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Every print method follows one pattern. result starts false and is captured by both
        /// lambdas. Action stores the controller's return value in it, and Callback reports success
        /// or failure from that value, so a run that never sets result is reported as an error.
        /// </summary>
        private void printByCodigoCsv(string path)
        {
            DialogProgress dialog = new DialogProgress();
            dialog.Owner = Window.GetWindow(this);
            bool result = false;

            dialog.Action = () =>
            {
                result = controller.build(codigos, path);
            };

            dialog.Callback = () =>
            {
                if (result)
                {
                    MessageBox.Show("Reporte guardado con éxito.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Information);
                }
                else
                {
                    MessageBox.Show("Error al generar reporte.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            };

            dialog.ShowDialog();
        }

        private void printByCodigoXls(string path)
        {
            DialogProgress dialog = new DialogProgress();
            dialog.Owner = Window.GetWindow(this);
            bool result = false;

            dialog.Action = () =>
            {
                // The third argument tells the controller which list it receives: "codigo" here
                // and "departamentos" in printByDepartamentoXls.
                result = controller.buildXls(codigos, path, "codigo");
            };

            dialog.Callback = () =>
            {
                if (result)
                {
                    MessageBox.Show("Reporte guardado con éxito.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Information);
                }
                else
                {
                    MessageBox.Show("Error al generar reporte.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            };

            dialog.ShowDialog();
        }

        private void printByCodigoPdf(string path)
        {
            DialogProgress dialog = new DialogProgress();
            dialog.Owner = Window.GetWindow(this);
            bool result = false;

            dialog.Action = () =>
            {
                result = controller.buildPdfCodigos(codigos, path);
            };

            dialog.Callback = () =>
            {
                if (result)
                {
                    // On success the PDF variants open the saved file in a Reports.HostPdf window
                    // owned by this one, instead of showing the success message.
                    var host = new Reports.HostPdf(path);
                    host.Owner = this;
                    host.ShowDialog();
                }
                else
                {
                    MessageBox.Show("Error al generar reporte.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            };

            dialog.ShowDialog();
        }

        private void printByDepartamento(string path)
        {
            DialogProgress dialog = new DialogProgress();
            dialog.Owner = Window.GetWindow(this);
            bool result = false;

            dialog.Action = () =>
            {
                // Uses the same controller.build call as printByCodigoCsv; only the list differs.
                result = controller.build(departamentos, path);
            };

            dialog.Callback = () =>
            {
                if (result)
                {
                    MessageBox.Show("Reporte guardado con éxito.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Information);
                }
                else
                {
                    MessageBox.Show("Error al generar reporte.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            };

            dialog.ShowDialog();
        }

        private void printByDepartamentoXls(string path)
        {
            DialogProgress dialog = new DialogProgress();
            dialog.Owner = Window.GetWindow(this);
            bool result = false;

            dialog.Action = () =>
            {
                result = controller.buildXls(departamentos, path, "departamentos"); 
            };

            dialog.Callback = () =>
            {
                if (result)
                {
                    MessageBox.Show("Reporte guardado con éxito.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Information);
                }
                else
                {
                    MessageBox.Show("Error al generar reporte.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            };

            dialog.ShowDialog();
        }

        private void printByDepartamentoPdf(string path)
        {
            DialogProgress dialog = new DialogProgress();
            dialog.Owner = Window.GetWindow(this);
            bool result = false;

            dialog.Action = () =>
            {
                // Mirrors printByCodigoPdf, but sends departamentos to buildPdfDeptos.
                result = controller.buildPdfDeptos(departamentos, path);
            };

            dialog.Callback = () =>
            {
                if (result)
                {
                    var host = new Reports.HostPdf(path);
                    host.Owner = this;
                    host.ShowDialog();
                }
                else
                {
                    MessageBox.Show("Error al generar reporte.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            };

            dialog.ShowDialog();
        }

    }
}
