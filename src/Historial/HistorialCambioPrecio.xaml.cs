/*
 * Lists price-change history records and shows the product price changes behind a selected record
 * in a UCProductoCambioPrecio detail control. The Loaded handler creates that control and a
 * HistorialController backed by history, product, price, product-price-change and configuration
 * repositories, then calls refresh to bind one row per folio. Opening the CambioPrecio window and
 * closing it triggers another refresh. PDF and Excel reports for the chosen date are generated
 * inside a DialogProgress, and a success flag captured by its Action lambda decides what its
 * Callback shows.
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
using Sylania.Zentedor;
using System.Collections;
using Sylania.CambioPrecio;

namespace Sylania.Historial
{
    /// <summary>
    /// Lógica de interacción para HistorialCambioPrecio.xaml
    /// </summary>
    public partial class HistorialCambioPrecio : Window
    {
        /// <summary>
        /// Assigned in the Loaded handler; all listeners depend on it and fail into the catch
        /// blocks if setup did not run.
        /// </summary>
        private HistorialController controller;
        /// <summary>
        /// Detail control placed in gridDetail; record double-clicks load their price changes into
        /// it.
        /// </summary>
        private UCProductoCambioPrecio ucCambioPrecio;

        public HistorialCambioPrecio()
        {
            this.InitializeComponent();
            this.Loaded += HistorialAltaProducto_Loaded;
        }

        #region "Methods.."

        void HistorialAltaProducto_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                dpDateReport.SelectedDate = DateTime.Today;
                ucCambioPrecio = new UCProductoCambioPrecio();
                // The product-price-change repository is passed in the seventh slot; the
                // supplier-key, order and supplier slots get null.
                controller = new HistorialController(new SqlRegistroHistorialRepository(), new SqlProductoRepository(), null, new SqlPrecioRepository(), null, null, new SqlProductoCambioPrecioRepository(), new SqlConfiguracionRepository());
                this.refresh();
                // Added after refresh, so a failure while loading the history leaves gridDetail
                // empty.
                gridDetail.Children.Add(ucCambioPrecio);
            }
            catch (Exception ex)
            {
                MessageBox.Show(String.Format("Ex: {0}", ex), "Sylania", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        #endregion

        #region "Listeners.."

        private void btnChangePrecio_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                CambioPrecio.CambioPrecio dialog = new CambioPrecio.CambioPrecio();
                // Hooked before Show, so the list reloads whenever the price-change window starts
                // closing.
                dialog.Closing += new System.ComponentModel.CancelEventHandler(Dialog_Closing);
                dialog.Owner = this;
                dialog.Show();

            }
            catch (Exception ex)
            {
                MessageBox.Show(String.Format("Ex: {0}", ex), "Sylania", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        void Dialog_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            this.refresh();
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // The base call raises Closing first; the owner regains focus only if no handler
            // cancelled the close.
            base.OnClosing(e);
            if (!e.Cancel)
                if (this.Owner != null)
                    this.Owner.Focus();
        }

        private void datagridRegistros_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (datagridRegistros.SelectedItem != null)
                {
                    RegistroHistorial registro = datagridRegistros.SelectedItem as RegistroHistorial;
                    // The whole record, not only its folio, goes to getDetailCambioPrecio; the
                    // returned list replaces whatever the detail control showed.
                    List<ProductoCambioPrecio> productosCambiosPrecio = controller.getDetailCambioPrecio(registro);
                    ucCambioPrecio.reload(productosCambiosPrecio);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(String.Format("Ex: {0}", ex), "Sylania", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void refresh()
        {
            // Drops the old binding before querying, so the grid stays empty if getHistorial
            // throws.
            datagridRegistros.ItemsSource = null;
            IEnumerable<RegistroHistorial> registros = controller.getHistorial(RegistroHistorialTipo.CAMBIO_PRECIO);
            // Unlike the new-product window, no tab filter is applied; the deduplicated list is
            // bound directly, keeping the first record of each folio.
            registros = registros.GroupBy(p => p.Folio).Select(g => g.First()).ToList();
            datagridRegistros.ItemsSource = registros;
        }

        private void btnBuildReport_Click(object sender, RoutedEventArgs e)
        {
            // Stops with a message if the date picker has been cleared.
            if (!dpDateReport.SelectedDate.HasValue)
            {
                MessageBox.Show("Seleccione una fecha.", "Sylania", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            DateTime date = dpDateReport.SelectedDate.Value;

            System.Windows.Forms.SaveFileDialog dialog = new System.Windows.Forms.SaveFileDialog();
            dialog.Filter = "Pdf files (*.pdf)|*.pdf";
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                string path = dialog.FileName;

                Sylania.Zentedor.DialogProgress progress = new Zentedor.DialogProgress();
                bool success = false;
                // Never assigned, so a failure shows the message with an empty error text.
                string errors = "";

                progress.Owner = Window.GetWindow(this);
                progress.Action = () =>
                {
                    // date and path are locals captured here, so the report uses the values chosen
                    // before the progress dialog opened.
                    success = controller.generarReporteCambioPrecio(date, path);
                };

                progress.Callback = () =>
                {
                    if (success)
                    {
                        // On success the generated PDF is shown modally in HostPdf, owned by this
                        // window.
                        Sylania.Reports.HostPdf host = new Reports.HostPdf(path);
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
                    // Excel variant: same date check and progress flow, ending in a message box
                    // rather than a viewer.
                    success = controller.generarReporteCambioPrecioXls(date, path);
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

        #endregion
    }
}
