/*
 * Modal dialog that imports the inventory through a BackgroundWorker. The worker loads every
 * RespaldoProducto from the controller, sets the progress bar range on the UI thread, then calls
 * importarInventario for one item at a time and reports a running count. On completion it shows
 * any error and sets DialogResult, which closes the dialog.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Linq;
using System.Windows.Shell;
using Controller;

namespace Sylania.Alta
{
    /// <summary>
    /// Interaction logic for DialogProgress.xaml
    /// </summary>
    public partial class DialogProgress : Window
    {
        private ProductoController controller;
        private readonly BackgroundWorker worker = new BackgroundWorker();
        /// <summary>
        /// Set on the worker thread before the first progress report, so ProgressChanged can read
        /// its Count.
        /// </summary>
        private System.Collections.Generic.List<Model.Entities.RespaldoProducto> inventario;

        public DialogProgress(ProductoController controller)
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
            // Started from Loaded on the UI thread, so ProgressChanged and RunWorkerCompleted are
            // raised back on that thread.
            worker.RunWorkerAsync();
        }

        void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            inventario = controller.getProductos().ToList();
            // Progress bar properties belong to the UI thread, so they are set through the
            // dispatcher rather than from DoWork.
            UiInvoke(() =>
            {
                progressBar.Minimum = 0;
                progressBar.Maximum = inventario.Count();
            });

            int cont = 0;
            foreach (var p in inventario)
            {
                controller.importarInventario(p);
                // The value sent is an item count rather than a percentage; with 10 items the
                // third report is 3, shown as "3 elemento de 10".
                worker.ReportProgress(++cont);
            }
        }

        void ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            progressBar.Value = e.ProgressPercentage;
            txtStatus.Text = String.Format("{0} elemento de {1} insertados en la tabla INVEERP.",                
                e.ProgressPercentage, inventario.Count());
        }

        /// <summary>
        /// Runs even if the import threw; in that case the error is shown and the dialog closes
        /// with DialogResult false.
        /// </summary>
        void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            UiInvoke(() =>
            {
                Mouse.OverrideCursor = null;
                Application.Current.MainWindow.TaskbarItemInfo = new TaskbarItemInfo { ProgressState = TaskbarItemProgressState.Normal };
                if (e.Error != null)
                    MessageBox.Show(this, e.Error.Message, "Error al importar el inventario", MessageBoxButton.OK, MessageBoxImage.Error);
                // Setting DialogResult on a window shown with ShowDialog closes it, which returns
                // control to AltaForm.
                DialogResult = e.Error == null;
            });
        }

        /// <summary>
        /// Dispatcher.Invoke is synchronous, so the calling thread waits until the action has run
        /// on the UI thread.
        /// </summary>
        public static void UiInvoke(Action action)
        {
            Application.Current.Dispatcher.Invoke(action);
        }
    }
}
