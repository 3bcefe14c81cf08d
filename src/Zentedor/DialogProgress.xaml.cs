/*
 * Modal progress window that runs a caller-supplied Action on a BackgroundWorker once shown, then
 * closes and runs Callback on the UI thread. Callers assign Action and Callback before ShowDialog;
 * every caller in these files sets both.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Threading;

namespace Sylania.Zentedor
{
    public partial class DialogProgress : Window
    {
        private readonly BackgroundWorker worker = new BackgroundWorker();

        public DialogProgress()
        {
            InitializeComponent();
            this.Loaded += DialogProgress_Loaded;
        }

        private void DialogProgress_Loaded(object sender, RoutedEventArgs e)
        {
            worker.DoWork += worker_DoWork;
            worker.RunWorkerCompleted += worker_RunWorkerCompleted;
            worker.WorkerReportsProgress = true;
            worker.ProgressChanged += ProgressChanged;
            // Starting from Loaded means work begins only once the dialog is on screen, with the
            // caller's ShowDialog already waiting for it to close.
            worker.RunWorkerAsync();
        }

        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            // This handler runs off the UI thread, so control changes go through the dispatcher;
            // an exception from Action ends up in RunWorkerCompleted's Error.
            UiInvoke(() =>
            {
                this.progressBar.IsIndeterminate = true;
            });
            Action();
        }

        private void ProgressChanged(object sender, ProgressChangedEventArgs e)
        {

        }

        /// <summary>
        /// Setting DialogResult closes the dialog and returns control to the caller's ShowDialog;
        /// Callback then runs on the UI thread, unless Action failed: then its error is shown instead.
        /// </summary>
        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            UiInvoke(() =>
            {
                this.DialogResult = e.Error == null;
                if (e.Error != null)
                    MessageBox.Show(string.Format("Error: {0}", e.Error.Message), "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
                else
                    Callback();
            });
        }

        public static void UiInvoke(Action action)
        {
            // Invoke is synchronous: the calling thread waits until the action has run on the UI
            // thread.
            Application.Current.Dispatcher.Invoke(action);
        }

        public Action Action { get; set; }
        public Action Callback { get; set; }
    }
}
