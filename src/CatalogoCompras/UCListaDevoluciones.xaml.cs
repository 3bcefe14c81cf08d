/*
 * Lists purchase returns (COMPD records) in a data grid. The first Loaded event fetches them all
 * from the controller on a background task and stores them in cache. The tab filter and the search
 * then rebuild the grid's items from that cache alone. Loading is raised through
 * INotifyPropertyChanged, and the control is its own DataContext, so the XAML can bind to it.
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
    /// <summary>
    /// Lógica de interacción para UCListaDevoluciones.xaml
    /// </summary>
    public partial class UCListaDevoluciones : UserControl, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        ComprasDevolucionesController controller;
        public List<COMPD> cache;

        private bool loading = true;
        public UCListaDevoluciones(ComprasDevolucionesController controller)
        {
            InitializeComponent();

            DataContext = this;

            this.controller = controller;
            Loaded += UCListaDevoluciones_Loaded;
        }

        private void UCListaDevoluciones_Loaded(object sender, RoutedEventArgs e)
        {
            // Loading starts true and is cleared after the first successful fetch, so reattaching the control
            // does not reload.
            if (Loading)
            {
                // Taken on the UI thread so that the continuation can safely touch the grid,
                // Loading and the MessageBox.
                var context = TaskScheduler.FromCurrentSynchronizationContext();
                var devoluciones = new List<COMPD>();
                var task = Task.Factory.StartNew(() =>
                {
                    devoluciones = controller.getAll().ToList();

                    // Delays completion of the background task by at least one second.
                    Thread.Sleep(1000);
                }).ContinueWith((prevTask) =>
                {
                    // A faulted fetch shows only the error message and leaves cache and Loading as
                    // they were. Because Loading is still true, the next Loaded event repeats the
                    // fetch.
                    if (prevTask.IsFaulted)
                    {
                        MessageBox.Show(prevTask.Exception.GetBaseException().Message);
                        return;
                    }
                    cache = devoluciones;
                    datagridDevoluciones.ItemsSource = cache;
                    Loading = false;
                }, context);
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
                // Skips the notification when the value has not changed.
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
        /// Tab 0 shows today's returns, 1 this month's, 2 the previous month's, 3 those whose
        /// ESTATUS is "CANCELADA", and any other index shows all. Every case builds a new list, so
        /// the grid never holds cache itself. While cache is still null, the grid gets null.
        /// </summary>
        public void refreshDataGrid()
        {
            switch(tabFilter.SelectedIndex)
            {
                case 0:
                    datagridDevoluciones.ItemsSource = cache?.Where(c => c.FECHA_DOC.IsFromToday()).ToList();
                    break;
                case 1:
                    datagridDevoluciones.ItemsSource = cache?.Where(c => c.FECHA_DOC.IsFromOfTheMonth()).ToList();
                    break;
                case 2:
                    datagridDevoluciones.ItemsSource = cache?.Where(c => c.FECHA_DOC.IsFromOfThePreviousMonth()).ToList();
                    break;
                case 3:
                    datagridDevoluciones.ItemsSource = cache?.Where(c => c.ESTATUS.Equals("CANCELADA")).ToList();
                    break;
                default:
                    datagridDevoluciones.ItemsSource = cache?.ToList();
                    break;
            }
        }

        /// <summary>
        /// Searches the full cache whatever tab is selected, keeping returns whose CVE_DOC contains
        /// the text (case-sensitive). An empty string restores every return. Before the first load
        /// nothing happens.
        /// </summary>
        public void search(string txtSearch)
        {
          if (cache == null) return;
          if (txtSearch != "")
          {
              var resultSearch = cache.Where(c => c.CVE_DOC.Contains(txtSearch));
              datagridDevoluciones.ItemsSource = resultSearch.ToList();
          }
          else
          {
              datagridDevoluciones.ItemsSource = cache.ToList();
          }     
        }
    }
}
