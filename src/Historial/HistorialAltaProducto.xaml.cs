/*
 * Shows the history of new-product records, lets the user open a product's details, start a new
 * product entry and export a dated report as PDF or Excel. The Loaded handler builds the
 * HistorialController and the UCAltaForm detail control, then calls refresh. refresh pulls the
 * records into the historial field, keeping one per folio, and refreshDataGrid binds the subset
 * that the selected filter tab allows. Double-clicking a record lists its products in dgProductos,
 * and double-clicking a product loads it into the detail control. The report buttons hand
 * generation to a DialogProgress and read the result through a captured flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Controller;
using Model.Concrete;
using Model.Entities;
using Sylania.Historial;
using Sylania.Alta;
using Sylania.Zentedor;
using Sylania.CambioPrecio;
using Model.Abstract;
using Sylania.Reports;
using Sylania.Helpers;

namespace Sylania.Historial
{
    /// <summary>
    /// Lógica de interacción para HistorialAltaProducto.xaml
    /// </summary>
    public partial class HistorialAltaProducto : Window
    {
        /// <summary>
        /// Created in the Loaded handler, so it is null until the window has loaded; every handler
        /// that uses it depends on that setup having succeeded.
        /// </summary>
        private HistorialController controller;
        /// <summary>
        /// Cached history: one record per folio, filled by refresh and filtered again by
        /// refreshDataGrid on each tab click without a new query.
        /// </summary>
        public List<RegistroHistorial> historial;
        /// <summary>
        /// Detail form hosted in gridDetail; product double-clicks push the selected product into
        /// it via reload.
        /// </summary>
        private UCAltaForm ucAltaProducto;

        public HistorialAltaProducto()
        {
            this.InitializeComponent();
            // Setup waits for Loaded so that named controls such as dpDateReport and gridDetail
            // exist when they are touched.
            this.Loaded += HistorialAltaProducto_Loaded;
        }

        #region "Methods.."

        void HistorialAltaProducto_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Defaults the report date to today; the report buttons still check for a cleared
                // picker.
                dpDateReport.SelectedDate = DateTime.Today;
                ucAltaProducto = new UCAltaForm();
                // Passes SQL repositories for history records, products, prices, supplier-product
                // keys and configuration, and null in the remaining three constructor slots.
                controller = new HistorialController(new SqlRegistroHistorialRepository(), new SqlProductoRepository(), null, new SqlPrecioRepository(), new SqlClaveProveedorProductoRepository(), null, null, new SqlConfiguracionRepository());
                // refresh runs before the detail control is added, so if it throws, gridDetail
                // stays empty and only the error message appears.
                this.refresh();
                gridDetail.Children.Add(ucAltaProducto);
            }
            catch (Exception ex)
            {
                MessageBox.Show(String.Format("Ex: {0}", ex), "Sylania", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // The base call raises Closing first, so any handler can set Cancel before focus is
            // handed back to the owner.
            base.OnClosing(e);
            if (!e.Cancel)
                if (this.Owner != null)
                    this.Owner.Focus();
        }

        #endregion

        #region "Listeners.."

        private void btnAddProducts_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                AltaFormDataGrid dialog = new AltaFormDataGrid();
                dialog.Owner = this;
                dialog.Show();
                // The handler is attached after Show returns; the grid reloads once the entry
                // window begins closing.
                dialog.Closing += new System.ComponentModel.CancelEventHandler(Dialog_Closing);   
            }
            catch (Exception ex)
            {
                MessageBox.Show(String.Format("Ex: {0}", ex), "Sylania", MessageBoxButton.OK, MessageBoxImage.Error);
            }     
        }

        void Dialog_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Runs on the child's Closing event, so it reloads even before the child has finished
            // closing.
            this.refresh();
        }

        private void datagridRegistros_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (datagridRegistros.SelectedItem != null)
                {
                    RegistroHistorial registro = datagridRegistros.SelectedItem as RegistroHistorial;
                    // Products are fetched by the record's Folio, so any record of the same folio
                    // yields the same list.
                    IEnumerable<Producto> productos = controller.getProductos(registro.Folio);
                    dgProductos.ItemsSource = productos;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(String.Format("Ex: {0}", ex), "Sylania", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void dgProductos_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (dgProductos.SelectedItem != null)
                {
                    Producto producto = dgProductos.SelectedItem as Producto;
                    ucAltaProducto.reload(producto);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(String.Format("Ex: {0}", ex), "Sylania", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void refresh()
        {
            // Clears the binding first so the grid drops the old rows before the new list is
            // built.
            datagridRegistros.ItemsSource = null;
            historial = controller.getHistorial(RegistroHistorialTipo.NUEVO_PRODUCTO).ToList<RegistroHistorial>();
            // Keeps the first record of each folio: records with folios 7, 7, 7 and 9 become two
            // rows, 7 and 9.
            historial = historial.GroupBy(p => p.Folio).Select(g => g.First()).ToList();
            // Applies the current tab's filter instead of binding the whole list.
            this.refreshDataGrid();
        }

        private void btnBuildReport_Click(object sender, RoutedEventArgs e)
        {
            // Loaded sets today's date; if the user clears the picker, nothing is generated.
            if (!dpDateReport.SelectedDate.HasValue)
            {
                MessageBox.Show("Seleccione una fecha.", "Sylania", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            DateTime date = dpDateReport.SelectedDate.Value;

            // Uses the Windows Forms save dialog; if the user cancels, nothing else happens.
            System.Windows.Forms.SaveFileDialog dialog = new System.Windows.Forms.SaveFileDialog();
            dialog.Filter = "Pdf files (*.pdf)|*.pdf";
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                string path = dialog.FileName;

                Sylania.Zentedor.DialogProgress progress = new Zentedor.DialogProgress();
                bool success = false;
                // Never assigned, so the failure message shows an empty error text.
                string errors = "";

                progress.Owner = Window.GetWindow(this);
                // Captures date and path by value before the dialog runs, so later picker changes
                // do not affect this report.
                progress.Action = () =>
                    {
                        success = controller.generarReporteAltaProducto(date, path);
                    };

                // Reads the success flag that the Action lambda sets; on success the saved PDF
                // opens modally in HostPdf, owned by this window.
                progress.Callback = () =>
                    {
                        if (success)
                        {
                            HostPdf host = new HostPdf(path);
                            host.Owner = this;
                            host.ShowDialog();
                        }
                        else
                        {
                            MessageBox.Show(String.Format("Error al realizar esta acción.\nError: {0}", errors), "Sylania", MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                    };

                progress.ShowDialog();
            }
        }

        private void btnBuildReportXls_Click(object sender, RoutedEventArgs e)
        {
            if (!dpDateReport.SelectedDate.HasValue)
            {
                MessageBox.Show("Seleccione una fecha.", "Sylania", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            DateTime date = dpDateReport.SelectedDate.Value;
            System.Windows.Forms.SaveFileDialog dialog = new System.Windows.Forms.SaveFileDialog();
            dialog.Filter = "Excel Worksheets 2007(*.xlsx)|*.xlsx";
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                string path = dialog.FileName;

                Sylania.Zentedor.DialogProgress progress = new Zentedor.DialogProgress();
                bool success = false;

                progress.Owner = Window.GetWindow(this);
                progress.Action = () =>
                {
                    // Same flow as the PDF report, but success only shows a confirmation and no
                    // viewer opens.
                    success = controller.generarReporteAltaProductoXls(date, path);
                };

                progress.Callback = () =>
                {
                    if (success)
                        MessageBox.Show("Reporte guardado con éxito.", "Sylania", MessageBoxButton.OK, MessageBoxImage.Information);
                    else
                        MessageBox.Show("Error al generar reporte.", "Sylania", MessageBoxButton.OK, MessageBoxImage.Error);
                };

                progress.ShowDialog();
            }
        }

        private void TabItem_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Re-filters the cached historial for the newly clicked tab; no database call is made.
            this.refreshDataGrid();
        }

        #endregion

        #region "Overrides.."

        public void refreshDataGrid()
        {
            List<RegistroHistorial> historialFiltered;
            // Tab 0 keeps records whose Fecha passes IsFromToday, tab 1 IsFromOfTheMonth, tab 2
            // IsFromOfThePreviousMonth.
            switch (tabFilter.SelectedIndex)
            {
                case 0: //hoy
                    // The null-conditional leaves the grid empty when historial was never filled
                    // because Loaded failed.
                    historialFiltered = historial?.Where(c => c.Fecha.IsFromToday()).ToList();
                    break;
                case 1: //mes
                    historialFiltered = historial?.Where(c => c.Fecha.IsFromOfTheMonth()).ToList();
                    break;
                case 2: //mes anterior
                    historialFiltered = historial?.Where(c => c.Fecha.IsFromOfThePreviousMonth()).ToList();
                    break;
                // Index 3 or higher, or -1 when no tab is selected, shows every cached record.
                default: // todos
                    historialFiltered = historial?.ToList();
                    break;
            }
            datagridRegistros.ItemsSource = historialFiltered;
        }

        #endregion

    }
}
