/*
 * Searches purchases by date range through CompraController and exports the loaded rows to CSV or
 * Excel. Searches and exports each run the controller call as a DialogProgress Action on a worker
 * thread, with results shown from its Callback on the UI thread. The rows of the last successful
 * search stay in a field and are what both exports write.
 */
using Controller;
using Model.Concrete;
using Model.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Sylania.Zentedor
{
    public partial class ComprasSAE : Window
    {
        private CompraController controller;
        /// <summary>
        /// Null until the first search completes, so both export buttons report no data before
        /// then; a failed search keeps the previous rows.
        /// </summary>
        private List<Compra> compras;

        public ComprasSAE()
        {
            InitializeComponent();
            this.Loaded += ComprasSAE_Loaded;
        }

        private void ComprasSAE_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can be raised more than once for a window, so the controller is created only
            // the first time.
            if(controller == null)
            {
                controller = new CompraController(new SqlCompraRepository(), new SqlCompraPartidaRepository());
            }

            this.dpFrom.SelectedDate = DateTime.Now;
            this.dpTo.SelectedDate = DateTime.Now;
        }

        private void btnSearchCompras_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Read as locals and captured by the Action; a cleared picker makes Value throw,
                // which the catch reports.
                var from = this.dpFrom.SelectedDate.Value;
                var to = this.dpTo.SelectedDate.Value;

                var dialog = new DialogProgress();
                dialog.Owner = Window.GetWindow(this);
                // Assigned on the worker thread; the Callback binds it only after the worker has
                // completed.
                dialog.Action = () => compras = this.controller.getCompras(from, to).ToList();
                dialog.Callback = () =>
                {
                    this.dgCompras.ItemsSource = compras;
                    MessageBox.Show(String.Format("{0} Registro(s) cargado(s) con éxito.", compras?.Count), "Fenix", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                };
                dialog.ShowDialog();
            }
            catch(Exception ex)
            {
                MessageBox.Show(String.Format("Error al buscar compras: {0}", ex), "FENIX", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        private void btnCsv_Click(object sender, RoutedEventArgs e)
        {
            // The row check comes before the save dialog, so the user is not asked for a path when
            // there is nothing to export; a null list fails the check.
            if(compras?.Count > 0)
            {
                System.Windows.Forms.SaveFileDialog sfd = new System.Windows.Forms.SaveFileDialog();
                sfd.Filter = "Csv files (*.csv)|*.csv";

                if (sfd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    string path = sfd.FileName;

                    var dialog = new DialogProgress();
                    dialog.Owner = Window.GetWindow(this);
                    // Set by the Action on the worker thread and read by the Callback after
                    // completion; if imprimirCsv throws, DialogProgress shows the error and skips
                    // the Callback.
                    bool result = false;

                    dialog.Action = () => {
                        result = this.controller.imprimirCsv(compras, path);
                    };

                    dialog.Callback = () => 
                    {
                        if(result)
                        {
                            MessageBox.Show("Reporte guardado con éxito", "Fenix", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        }
                        else
                        {
                            MessageBox.Show("Error al generar reporte", "Fenix", MessageBoxButton.OK, MessageBoxImage.Hand);
                        }
                    };

                    dialog.ShowDialog();
                }
            }
            else
            {
                MessageBox.Show("No existen datos para generar esta acción", "Fenix", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }

        private void btnExcel_Click(object sender, RoutedEventArgs e)
        {
            // Same flow as the CSV export but with imprimirExcel; this handler has no try/catch,
            // so only exceptions from the Action are turned into messages, by DialogProgress.
            if (compras?.Count > 0)
            {
                System.Windows.Forms.SaveFileDialog sfd = new System.Windows.Forms.SaveFileDialog();
                sfd.Filter = "Excel files (*.xlsx)|*.xlsx";

                if (sfd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    string path = sfd.FileName;

                    var dialog = new DialogProgress();
                    dialog.Owner = Window.GetWindow(this);
                    bool result = false;

                    dialog.Action = () =>
                    {
                        result = this.controller.imprimirExcel(compras, path);
                    };

                    dialog.Callback = () =>
                    {
                        if (result)
                        {
                            MessageBox.Show("Reporte guardado con éxito", "Fenix", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        }
                        else
                        {
                            MessageBox.Show("Error al generar reporte", "Fenix", MessageBoxButton.OK, MessageBoxImage.Hand);
                        }
                    };

                    dialog.ShowDialog();
                }
            }
            else
            {
                MessageBox.Show("No existen datos para generar esta acción", "Fenix", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }

    }
}
