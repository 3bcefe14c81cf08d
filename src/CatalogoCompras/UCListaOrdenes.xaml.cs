/*
 * Shows purchase orders (COMPO) in a data grid. The first Loaded event fetches every order from
 * the controller on a background task, keeps the list in cache and binds the grid on the UI
 * thread. Loading is a change-notifying flag, and the control is its own DataContext so bindings
 * can reach it. Loading starts true and turns false after a successful fetch. The tab filters and
 * the text search then query cache in memory without calling the controller again.
 */
using Controller.FaseII;
using Sylania.Helpers;
using Model;
using Model.Entities;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Sylania.CatalogoCompras
{
    /// <summary>
    /// Lógica de interacción para UCListaOrdenes.xaml
    /// </summary>
    public partial class UCListaOrdenes : UserControl, INotifyPropertyChanged
    {
        private OrdenComprasController controller;
        public List<COMPO> cache = null;
        public UCListaOrdenes(OrdenComprasController controller)
        {
            this.InitializeComponent();
            this.DataContext = this;
            this.controller = controller;
            Loaded += UCListaClientes_Loaded;

        }
        #region Loaded
        private void UCListaClientes_Loaded(object sender, RoutedEventArgs e)
        {
            // The guard makes the fetch run only until it first succeeds. Loaded can fire again,
            // and a failed load leaves Loading true, so the next Loaded retries.
            if (Loading)
            {
                // This is captured on the UI thread, so the continuation that touches the grid and
                // Loading runs there and not on the pool thread.
                TaskScheduler uiTaskScheduler = TaskScheduler.FromCurrentSynchronizationContext();
                List<COMPO> ordenes = new List<COMPO>();
                Task.Factory.StartNew(() => {
                    ordenes = controller.getAll().ToList();
                    Thread.Sleep(1000);
                }).ContinueWith((prevTask) => {
                    // On failure only the base exception's message is shown, and cache stays null.
                    if (prevTask.IsFaulted)
                    {
                        MessageBox.Show(prevTask.Exception.GetBaseException().Message);
                        return;
                    }
                    cache = ordenes;
                    datagridOrdenes.ItemsSource = cache;
                    Loading = false;
                }, uiTaskScheduler);
            }
        }
        #endregion

        public event PropertyChangedEventHandler PropertyChanged;

        public void notify(String propName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }

        private bool loading = true;
        public bool Loading
        {
            get
            {
                return this.loading;
            }
            set
            {
                // Raises PropertyChanged only on a real change, so setting false twice notifies
                // once.
                if (value != this.loading)
                {
                    this.loading = value;
                    notify("Loading");
                }
            }
        }

        private void TabItem_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            refreshDataGrid();
        }
        public void refreshDataGrid()
        {
            List<COMPO> result;
            // Tab index 0 shows today's orders, 1 this month's, 2 the previous month's and 3
            // status "CANCELADA". Any other index shows the whole cache. Before the first load,
            // cache is null, so the grid gets a null source.
            switch (tabFilter.SelectedIndex)
            {
                case 0:
                    result = cache?.Where(c => c.FECHA_DOC.IsFromToday()).ToList();
                    break;
                case 1:
                    result = cache?.Where(c => c.FECHA_DOC.IsFromOfTheMonth()).ToList();
                    break;
                case 2:
                    result = cache?.Where(c => c.FECHA_DOC.IsFromOfThePreviousMonth()).ToList();
                    break;
                case 3:
                    // This is an exact, case-sensitive match on the status text.
                    result = cache?.Where(c => c.ESTATUS.Equals("CANCELADA")).ToList();
                    break;
                default:
                    result = cache?.ToList();
                    break;
            }
            datagridOrdenes.ItemsSource = result;
        }
        public void search(String txtSearch)
        {
            var text = txtSearch;
            // An empty string restores the whole cache. Otherwise it does a case-sensitive
            // substring match on CVE_DOC over the full cache, ignoring the selected tab filter.
            if (text != "")
            {
                var result = cache?.Where(c => c.CVE_DOC.Contains(text));
                datagridOrdenes.ItemsSource = result?.ToList();
            }
            else
            {
                datagridOrdenes.ItemsSource = cache?.ToList();
            }
        }
    }
}
