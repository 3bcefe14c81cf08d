/*
 * Lists purchases (COMPC records) in a data grid. On the first load it fetches all purchases from
 * the controller on a background task, keeps them in cache and shows them. After that, the tab
 * filter and the search rebuild the grid's items from that cache without calling the controller
 * again. Loading is raised through INotifyPropertyChanged, and the control is its own DataContext,
 * so the XAML can bind to it.
 */
using Controller.FaseII;
using Sylania.Helpers;
using Model.Entities;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace Sylania.CatalogoCompras
{
    public partial class UCListaCompras : UserControl, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        ComprasController controller;
        public List<COMPC> cache;

        private bool loading = true;
        public UCListaCompras(ComprasController controller)
        {
            InitializeComponent();
            
            DataContext = this;

            this.controller = controller;
            Loaded += UCListaClientes_Loaded;
        }
        private void UCListaClientes_Loaded(object sender, RoutedEventArgs e)
        {
            // If the fetch faults, Loading stays true and a later Loaded event tries again. After
            // a successful fetch, every later Loaded event skips the reload.
            if (Loading)
            {
                // Captured on the UI thread so that the continuation, which sets ItemsSource and
                // Loading and may show a MessageBox, runs on that thread too.
                var context = TaskScheduler.FromCurrentSynchronizationContext();
                var compras = new List<COMPC>();
                var task = Task.Factory.StartNew(() =>
                {
                    compras = controller.getAll().ToList();

                    // Keeps the background task running at least one more second before the
                    // continuation fires.
                    Thread.Sleep(1000);
                }).ContinueWith((prevTask) =>
                {
                    if (prevTask.IsFaulted)
                    {
                        MessageBox.Show(prevTask.Exception.GetBaseException().Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                        return;
                    }
                    cache = compras;
                    datagridCompras.ItemsSource = cache;
                    Loading = false;
                },context);
            }
        }

        public void notify(string propName)
        {
            if (PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propName));
        }

        public bool Loading
        {
            get => loading;
            set
            {
                // Raises PropertyChanged only when the value actually changes.
                if (value == loading)
                    return;
                loading = value;
                notify("Loading");
            }
        }

        private void TabItem_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            refreshDataGrid();
        }

        /// <summary>
        /// Tab 0 shows today's purchases, 1 this month's, 2 the previous month's, 3 those whose
        /// STATUS is "C", and any other index shows all. Each case builds a new list from cache.
        /// Before the first load, cache is null and the grid gets null.
        /// </summary>
        public void refreshDataGrid()
        {
            switch (tabFilter.SelectedIndex)
            {
                case 0:
                    datagridCompras.ItemsSource = cache?.Where(c => c.FECHA_DOC.IsFromToday()).ToList();
                    break;
                case 1:
                    datagridCompras.ItemsSource = cache?.Where(c => c.FECHA_DOC.IsFromOfTheMonth()).ToList();
                    break;
                case 2:
                    datagridCompras.ItemsSource = cache?.Where(c => c.FECHA_DOC.IsFromOfThePreviousMonth()).ToList();
                    break;
                case 3:
                    datagridCompras.ItemsSource = cache?.Where(c => c.STATUS.Equals("C")).ToList();
                    break;
                default:
                    datagridCompras.ItemsSource = cache?.ToList();
                    break;
            }
        }

        /// <summary>
        /// Matches CVE_DOC against the text with a case-sensitive Contains over the whole cache,
        /// ignoring the selected tab. An empty string shows every purchase.
        /// </summary>
        public void search(string txtSearch)
        {
            if (cache == null) return;
            if (txtSearch != "")
            {
                var resultSearch = cache.Where(c => c.CVE_DOC.Contains(txtSearch));
                datagridCompras.ItemsSource = resultSearch.ToList();
            }
            else
            {
                datagridCompras.ItemsSource = cache.ToList();
            }
        }
    }
}
