/*
 * Shows FACTF invoices in a data grid, read once from a FacturaController on a background task and
 * held in memory. When the control loads, a pool thread fetches every invoice, and a continuation
 * on the UI thread stores them in the cache, binds the grid and sets Loading to false. Tab clicks
 * and search then rebuild the grid from that cache only, while getPartidas passes a document key
 * straight through to the controller.
 */
using Controller.FaseII;
using Sylania.Helpers;
using Sylania.Reports;
using Model.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.ComponentModel;



namespace Sylania.CatalogoFacturacion
{
    /// <summary>
    /// Interaction logic for UCListaFacturas.xaml
    /// </summary>
    public partial class UCListaFacturas : UserControl,INotifyPropertyChanged
    {
        private FacturaController controller;
        /// <summary>
        /// Null until the first load completes; refreshDataGrid and search read only this list,
        /// never the controller.
        /// </summary>
        public List<FACTF> cache;
        public event PropertyChangedEventHandler PropertyChanged;
        public UCListaFacturas(FacturaController controller)
        {
            this.InitializeComponent();
            this.DataContext = this;
            this.controller = controller;

            Loaded += UCListaFacturas_Loaded;
        }

        private void UCListaFacturas_Loaded(object sender, RoutedEventArgs e)
        {
            if (Loading)
            {
                // Taken on the UI thread so the continuation can update controls there.
                var UIContext = TaskScheduler.FromCurrentSynchronizationContext();
                List<FACTF> facturas = new List<FACTF>();
                

                Task.Factory.StartNew(() =>
                {
                    // Runs on a pool thread; an exception here leaves facturas as the empty list,
                    // and the continuation still runs, reports the error and shows the list.
                    facturas = controller.getAll().ToList();
                    // Adds a fixed one-second delay before the continuation, keeping Loading true
                    // for at least that time.
                    System.Threading.Thread.Sleep(1000);
                }).ContinueWith((prevTask) =>
                {
                    // The continuation runs even when the fetch faulted, shows the base
                    // exception's message in an error box and binds whatever list it has.
                    if (prevTask.IsFaulted)
                    {
                        MessageBox.Show(prevTask.Exception.GetBaseException().Message, "Error",
                            MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                    cache = facturas;
                    datagridFacturas.ItemsSource = cache;
                    // The property setter raises PropertyChanged, so bindings on Loading update.
                    Loading = false;
                }, UIContext);
            }
            
        }

        /// <summary>
        /// Returns whatever the controller gives for the document key, with no caching or filtering
        /// here.
        /// </summary>
        public IEnumerable<PAR_FACTF> getPartidas(string claveDocumento)
        {
            var partidas = controller.getPartidasBy(claveDocumento);
            return partidas;
        }

        public void notify(string propName)
        {
            if (PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }

        /// <summary>
        /// True until the first load ends; Loaded fetches only while it is true.
        /// </summary>
        private bool loading = true;
        public bool Loading
        {
            get { return this.loading; }
            set
            {
                // Repeated assignments of the same value raise no event.
                if (value != this.loading)
                {
                    this.loading = value;
                    this.notify("Loading");
                }
            }
        }

        private void TabItem_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            refreshDataGrid();
        }

        public void refreshDataGrid()
        {
            List<FACTF> list;
            // The selected tab picks the filter: 0, 1 and 2 keep cached invoices whose FECHA_DOC
            // passes the named helper, and 3 or any other index keeps them all. Every branch
            // copies into a new list; with no cache the grid gets null.
            switch (tabFilter.SelectedIndex)
            {
                case 0:
                    list = cache?.Where(c => c.FECHA_DOC.IsFromToday()).ToList();
                    break;
                case 1:
                    list = cache?.Where(c => c.FECHA_DOC.IsFromOfTheMonth()).ToList();
                    break;
                case 2:
                    list = cache?.Where(c => c.FECHA_DOC.IsFromOfThePreviousMonth()).ToList();
                    break;
                case 3:
                    list = cache?.ToList();// -> All
                    break;
                default:
                    list = cache?.ToList();
                    break;
            }
            datagridFacturas.ItemsSource = list;
        }

        public void search(string txtSearch)
        {
            if (cache == null) return;
            // The match runs on the full cache, not on the current tab's subset; an empty string
            // restores every invoice as a new list.
            if (txtSearch != "")
            {
                // Contains is case-sensitive, and this throws if a CVE_DOC is null.
                var items = from c in cache
                            where c.CVE_DOC.Contains(txtSearch)
                            select c;

                datagridFacturas.ItemsSource = items.ToList();
            }
            else
            {
                datagridFacturas.ItemsSource = cache.ToList();
            }
        }
    }
}
