/*
 * Lists quotations (FACTC) in a grid. The first Loaded fetches them all from CotizacionController
 * on a worker thread into a cache, and tab clicks and searches afterwards only filter that cache.
 * The control is its own DataContext and raises PropertyChanged for Loading. Loading is true until
 * a fetch succeeds.
 */
using Controller.FaseII;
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
    /// Interaction logic for UCListaCotizaciones.xaml
    /// </summary>
    public partial class UCListaCotizaciones : UserControl, INotifyPropertyChanged
    {
        private CotizacionController controller;
        /// <summary>
        /// Starts true so the first Loaded fetches the data. It is set false only after the cache
        /// is filled.
        /// </summary>
        private bool loading = true;
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Holds every quotation from the last successful fetch. While it is null, refreshDataGrid
        /// clears the grid and search returns without change.
        /// </summary>
        public List<FACTC> cache;

        public UCListaCotizaciones(CotizacionController controller)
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
                // Captured here on the UI thread, because FromCurrentSynchronizationContext takes
                // the context of the calling thread.
                TaskScheduler uiThreadContext = TaskScheduler.FromCurrentSynchronizationContext();
                List<FACTC> cotizaciones = new List<FACTC>();
                // The fetch runs off the UI thread. The continuation runs on the UI thread through
                // uiThreadContext, because it touches the DataGrid. If the fetch fails, it shows
                // the error and Loading stays true, so the next Loaded fetches again.
                Task.Factory.StartNew(() =>
                {
                    cotizaciones = controller.getAll().ToList();
                    System.Threading.Thread.Sleep(1000);

                }).ContinueWith(prevTask =>
                {
                    if (prevTask.IsFaulted)
                    {
                        MessageBox.Show(prevTask.Exception.GetBaseException().Message);
                        return;
                    }
                    // Both the cache and ItemsSource are set from the fetched list. After loading,
                    // the grid shows all quotations whatever tab is selected, until a tab is
                    // clicked.
                    this.cache = cotizaciones;
                    this.datagridCotizaciones.ItemsSource = this.cache;
                    Loading = false;
                }, uiThreadContext);

            }
        }

        /// <summary>
        /// Raises the event only when there is a subscriber, such as a binding on Loading.
        /// </summary>
        public void notify(string propName)
        {
            if (this.PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }

        /// <summary>
        /// Notifies only when the value actually changes, so setting false twice raises the event
        /// once.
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
        /// Filters the whole cache by the selected tab. Tab 0 keeps ESTATUS "A", tab 1 keeps every
        /// other status, including null, and tab 2 or any other index shows all. For example,
        /// statuses A, C, A give two rows on tab 0 and one on tab 1.
        /// </summary>
        public void refreshDataGrid()
        {
            List<FACTC> listaFiltrada;
            switch (tabFilter.SelectedIndex)
            {
                case 0:
                    listaFiltrada = this.cache?.Where(c => c.ESTATUS == "A")?.ToList();
                    break;
                case 1: //filtro por cancelados
                    listaFiltrada = this.cache?.Where(c => c.ESTATUS != "A")?.ToList();
                    break;
                case 2: //filtro por todos
                    listaFiltrada = this.cache?.ToList();
                    break;
                default:
                    listaFiltrada = this.cache?.ToList();
                    break;
            }
            this.datagridCotizaciones.ItemsSource = listaFiltrada;
        }

        /// <summary>
        /// Matches a case-sensitive substring of CVE_DOC across the whole cache, ignoring the tab
        /// filter. Empty text restores all cached rows, not the tab's filtered list.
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

                this.datagridCotizaciones.ItemsSource = query.ToList();
            }
            else
            {
                this.datagridCotizaciones.ItemsSource = this.cache.ToList();
            }
        }
    }
}
