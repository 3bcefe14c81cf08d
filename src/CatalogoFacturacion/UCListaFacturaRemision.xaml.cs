/*
 * Lists sales notes (FACTR) in a grid. The first Loaded fetches all of them from
 * FacturaRemisionController on a worker thread into a cache, and tab clicks and searches only
 * filter that cache. The tabs filter on FECHA_DOC by today, the current month, the previous month
 * or all, and search matches CVE_DOC. Loading is bound through the control's own DataContext and
 * becomes false once the fetch finishes, whether or not it succeeded.
 */
using Controller.FaseII;
using Sylania.Helpers;
using Model.Entities;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Sylania.CatalogoFacturacion
{
    /// <summary>
    /// Interaction logic for UCListaFacturaRemision.xaml
    /// </summary>
    public partial class UCListaFacturaRemision : UserControl, INotifyPropertyChanged
    {
        private FacturaRemisionController controller;
        /// <summary>
        /// Starts true so the first Loaded fetches. It becomes false after any completed fetch, so
        /// later Loaded events never fetch again.
        /// </summary>
        private bool loading = true;
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Holds every note from the fetch. It is null before the fetch completes, and it is an
        /// empty list after a failed fetch.
        /// </summary>
        public List<FACTR> cache;

        public UCListaFacturaRemision(FacturaRemisionController controller)
        {
            InitializeComponent();
            this.DataContext = this;
            this.controller = controller;
            this.Loaded += UCListaFacturas_Loaded;

        }

        private void UCListaFacturas_Loaded(object sender, RoutedEventArgs e)
        {
            if (Loading == true)
            {
                // Captured on the UI thread so the continuation can touch the DataGrid.
                TaskScheduler uiThreadContext = TaskScheduler.FromCurrentSynchronizationContext();
                List<FACTR> remisiones = new List<FACTR>();
                // The fetch runs on a worker thread. The grid is assigned in the continuation on
                // the UI thread. That continuation runs even if the fetch failed, leaving an empty
                // list and showing the error.
                Task.Factory.StartNew(() =>
                {
                    remisiones = controller.getAll().ToList();
                    System.Threading.Thread.Sleep(1000);

                }).ContinueWith(prevTask =>
                {
                    this.cache = remisiones;
                    this.datagridRemisiones.ItemsSource = this.cache;
                    // Set false even when the fetch failed, so the failure is not retried on a
                    // later Loaded.
                    Loading = false;
                    if (prevTask.IsFaulted)
                    {
                        MessageBox.Show(prevTask.Exception.GetBaseException().Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }, uiThreadContext);
     
            }
        }

        /// <summary>
        /// Raises the event only when there is a subscriber.
        /// </summary>
        public void notify(string propName)
        {
            if(this.PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }

        /// <summary>
        /// Notifies only on an actual change of value.
        /// </summary>
        public bool Loading
        {
            get { return loading; }
            set
            {
                if (value != loading)
                {
                    loading = value;
                    notify("Loading");
                }
            }
        }

        private void TabItem_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            refreshDataGrid();
        }

        /// <summary>
        /// Filters the whole cache by the selected tab using the FECHA_DOC helpers. Tab 0 keeps
        /// notes passing IsFromToday, tab 1 IsFromOfTheMonth, tab 2 IsFromOfThePreviousMonth, and
        /// tab 3 or any other index shows all. A null cache sets ItemsSource to null.
        /// </summary>
        public void refreshDataGrid()
        {
            List<FACTR> listaFiltrada;
            switch(tabFilter.SelectedIndex)
            {
                case 0: //filtro por dia
                    listaFiltrada = this.cache?.Where(c => c.FECHA_DOC.IsFromToday())?.ToList();
                    break;
                case 1: //filtro por mes vigente
                    listaFiltrada = this.cache?.Where(c => c.FECHA_DOC.IsFromOfTheMonth())?.ToList();
                    break;
                case 2: //filtro por mes anterior
                    listaFiltrada = this.cache?.Where(c => c.FECHA_DOC.IsFromOfThePreviousMonth())?.ToList();
                    break;
                case 3: //filtro por todos
                    listaFiltrada = this.cache?.ToList();
                    break;
                default:
                    listaFiltrada = this.cache?.ToList();
                    break;
            }
            this.datagridRemisiones.ItemsSource = listaFiltrada;
        }

        /// <summary>
        /// Case-sensitive substring match on CVE_DOC over the whole cache, ignoring the selected
        /// tab. Empty text restores every cached note.
        /// </summary>
        public void search(string txtSearch)
        {
            if (cache == null) return;
            string searchValue = txtSearch;

            if (searchValue != "")
            {
                var query = from c in cache
                            where c.CVE_DOC.Contains(searchValue)
                            select c;

                this.datagridRemisiones.ItemsSource = query.ToList();
            }
            else
            {
                this.datagridRemisiones.ItemsSource = this.cache.ToList();
            }
        }
    }
}
