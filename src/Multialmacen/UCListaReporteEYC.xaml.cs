/*
 * Shows the multi-warehouse report in a second grid layout, with the same load and search flow as
 * the main report control. On Loaded it becomes its own DataContext and calls refresh. While
 * Loading is true, refresh fetches all records on a worker task, then a UI-thread continuation
 * fills Cache and ListaActual and binds the grid. search and applyFilters both start from the full
 * Cache. applyFilters uses only the controller's filters, with no column filters or regrouping, so
 * rows stay in the order the controller returns.
 */
using Controller.FaseII;
using Microsoft.Win32;
using Model.Entities;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace Sylania.Multialmacen
{
    /// <summary>
    /// Interaction logic for UCListaReporteEYC.xaml
    /// </summary>
    public partial class UCListaReporteEYC : UserControl, INotifyPropertyChanged
    {

        ReporteMultialmacenController controller;

        public event PropertyChangedEventHandler PropertyChanged;


        private bool loading = true;


        public UCListaReporteEYC(ReporteMultialmacenController controller)
        {
            // Exceptions are only written to the console; if InitializeComponent fails, controller
            // and the Loaded handler stay unset.
            try
            {
                InitializeComponent();
                this.controller = controller;
                this.Loaded += UCListaReporte_Loaded;
            }
            catch (Exception e)
            {
                Console.WriteLine(String.Format("Error: {0}", e));
            }
        }

        private void UCListaReporte_Loaded(object sender, RoutedEventArgs e)
        {
            this.DataContext = this;


            // Fetches only while Loading is true, so later Loaded events after a successful load
            // change nothing.
            refresh();
        }
        public void refresh()
        {
            if (Loading)
            {
                // Captured on the UI thread so the continuation below may set the grid's
                // ItemsSource.
                var ui = TaskScheduler.FromCurrentSynchronizationContext();
                var reporte = new List<RegistroReporteMultialmacen>();

                System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    // The continuation reads this local once the task ends. If this call fails,
                    // it shows the error and Loading stays true.
                    reporte = controller.getAll().ToList();

                    // Delays completion by one second after the data has arrived.
                    System.Threading.Thread.Sleep(1000);

                }).ContinueWith(prevTask =>
                {
                    if (prevTask.IsFaulted)
                    {
                        MessageBox.Show(prevTask.Exception.GetBaseException().Message);
                        return;
                    }
                    Cache = reporte;

                    ListaActual = Cache;

                    datagridReporte.ItemsSource = ListaActual;

                    Loading = false;

                }, ui);
            }
        }
        /// <summary>
        /// Search always works over the full Cache, and an empty string restores it. Calling this
        /// before the load finishes does nothing, because Cache is still null.
        /// </summary>
        public void search(string text)
        {
            if (Cache == null) return;
            if (text != "")
            {
                // Ordinal, case-sensitive substring match on the article code.
                IEnumerable<RegistroReporteMultialmacen> registros = Cache.Where(c => c.CVE_ART.Contains(text) );

                ListaActual = registros.ToList();

                datagridReporte.ItemsSource = ListaActual;

            }
            else
            {
                // ListaActual is not reset here, so it still holds the last filtered or searched
                // rows.
                datagridReporte.ItemsSource = Cache.ToList();
            }
        }
        public void applyFilters(FiltroInve filter, List<RootItemSelectable> root)
        {
            // A null or empty Cache makes this test false, so nothing runs before the first load.
            if (Cache?.Count >= 1)
            {
                // The controller receives the full Cache each time, so filters do not build on an
                // earlier search.
                ListaActual = controller.applyFilters(Cache, filter, root);
                datagridReporte.ItemsSource = ListaActual;
            }
        }

        public void notify(string propName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }

        public List<RegistroReporteMultialmacen> Cache { get; set; }

        public List<RegistroReporteMultialmacen> ListaActual { get; set; }

        public bool Loading
        {
            get { return loading; }
            set
            {
                if (value != Loading)
                {
                    loading = value;
                    notify("Loading");
                }
            }
        }
    }
}
