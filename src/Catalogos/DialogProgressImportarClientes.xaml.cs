/*
 * Imports every SAE customer through the controller on a background worker while showing progress.
 * On load the worker is wired up and started. DoWork fetches the full list, sizes the progress bar
 * on the UI thread, then imports the customers one by one, reporting a running count of successes.
 * When it finishes, the UI clears the cursor and taskbar state, reports any error or shortfall,
 * and closes with true only if every customer was imported. The clientes list is shared between
 * the worker and the UI handlers, and it is filled before any progress is reported.
 */
using Controller;
using Model.Entities;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace Sylania.Catalogos
{
    /// <summary>
    /// Lógica de interacción para DialogProgressImportarClientes.xaml
    /// </summary>
    public partial class DialogProgressImportarClientes : Window
    {
        private readonly BackgroundWorker worker = new BackgroundWorker();
        private ClienteSaeController controller;
        List<ClienteSae> clientes;
        public DialogProgressImportarClientes(ClienteSaeController controller)
        {
            InitializeComponent();
            this.Loaded += DialogProgress_Loaded;
            this.controller = controller;
        }

        private void DialogProgress_Loaded(object sender, RoutedEventArgs e)
        {
            worker.DoWork += worker_DoWork;
            worker.RunWorkerCompleted += worker_RunWorkerCompleted;
            worker.WorkerReportsProgress = true;
            worker.ProgressChanged += ProgressChanged;
            worker.RunWorkerAsync();
        }
        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            clientes = controller.getClientesSae().ToList();
            // Dispatcher.Invoke blocks the worker until the UI thread has set the bar's range, so
            // Maximum is in place before the first ReportProgress.
            UiInvoke(() =>
            {
                progressBar.Minimum = 0;
                progressBar.Maximum = clientes.Count();
            });
            int x = 0;
            // Each customer is imported on its own; a failure is written to the console and the
            // loop goes on. Only imported rows are counted, and the count is the worker's result.
            foreach (ClienteSae cliente in clientes)
            {
                try
                {
                    controller.importarCliente(cliente);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Error: {0}", ex);
                    continue;
                }
                // ProgressPercentage carries the count of imported customers, not a percent, which
                // fits the bar's Maximum of the list size.
                worker.ReportProgress(x = x + 1);
            }
            e.Result = x;


        }
        private void ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            progressBar.Value = e.ProgressPercentage;
            txtStatus.Text = string.Format("{0} elemento de {1} insertados en la tabla CLIE.",
                                                e.ProgressPercentage, clientes.Count());

        }

        /// <summary>
        /// Fires even if DoWork threw; in that case, or when some customers failed to import, the
        /// error is shown and DialogResult is false.
        /// </summary>
        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            UiInvoke(() =>
            {
                Mouse.OverrideCursor = null;
                Application.Current.MainWindow.TaskbarItemInfo = new System.Windows.Shell.TaskbarItemInfo() { ProgressState = System.Windows.Shell.TaskbarItemProgressState.Normal };
                if (e.Error != null)
                {
                    MessageBox.Show(e.Error.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                }
                else if ((int)e.Result < clientes.Count)
                {
                    MessageBox.Show(string.Format("{0} de {1} clientes no se pudieron importar.", clientes.Count - (int)e.Result, clientes.Count), "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                }
                // The && keeps e.Result unread when Error is set, because reading Result then
                // throws. For example, 10 customers with 2 failures give a Result of 8, the
                // message "2 de 10", and false.
                DialogResult = e.Error == null && (int)e.Result == clientes.Count;
            });
        }

        public static void UiInvoke(Action action)
        {
            Application.Current.Dispatcher.Invoke(action);
        }
    }
}
