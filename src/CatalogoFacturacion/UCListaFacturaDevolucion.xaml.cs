/*
 * Lists FACTD return records in a data grid, fetched once in the background when the control first
 * loads. The Loaded handler reads all records from the controller on a pool thread, then on the UI
 * thread stores them in the cache field, binds the grid and clears Loading. The tab filter and
 * search both work only from that cache and never call the controller, so they have nothing to
 * show until the first load finishes.
 */
using Sylania.Helpers;
using Sylania.ViewModel;
using Model.Entities;
using System;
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
    /// Interaction logic for UCListaFacturaDevolucion.xaml
    /// </summary>
    public partial class UCListaFacturaDevolucion : UserControl, INotifyPropertyChanged

    {
        // fields
        private Controller.FaseII.FacturaDevolucionController controller;
        /// <summary>
        /// Result of the first load; null until the continuation assigns it, which refreshDataGrid
        /// and search check through null-conditional access or an early return.
        /// </summary>
        public List<FACTD> cache;
        /// <summary>
        /// Starts true so the first Loaded event fetches; once it turns false, later Loaded events,
        /// such as the control being added to the visual tree again, fetch nothing.
        /// </summary>
        private bool loading = true;
        public event PropertyChangedEventHandler PropertyChanged;



        // constructors
        public UCListaFacturaDevolucion(Controller.FaseII.FacturaDevolucionController controller)
        {
            this.InitializeComponent();
            this.DataContext = this;
            
            this.controller = controller;

            Loaded += UCListaFacturas_Loaded;
        }
        #region event handler
        private void UCListaFacturas_Loaded(object sender, RoutedEventArgs e)
        {
            if (Loading)
            {
                // Must be captured here on the UI thread, so the continuation runs on it and may
                // touch the grid and MessageBox.
                var UIContext = TaskScheduler.FromCurrentSynchronizationContext();
                List<FACTD> devoluciones = new List<FACTD>();


                Task.Factory.StartNew(() =>
                {
                    // If getAll throws, devoluciones stays empty and the continuation shows the
                    // error message.
                    devoluciones = controller.getAll().ToList();
                    // Holds the pool thread one more second before the continuation, so Loading
                    // stays true at least that long.
                    System.Threading.Thread.Sleep(1000);
                }).ContinueWith((prevTask) =>
                {
                    // The continuation runs whether or not the fetch faulted; on a fault it
                    // reports the innermost exception's message and still binds the list.
                    if (prevTask.IsFaulted)
                    {
                        MessageBox.Show(prevTask.Exception.GetBaseException().Message);
                    }
                    cache = devoluciones;
                    datagridDevoluciones.ItemsSource = cache;
                    // Set through the property so PropertyChanged fires for Loading.
                    Loading = false;
                }, UIContext);
            }

        }

        private void TabItem_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            refreshDataGrid();
        }
        #endregion
        #region Methods
        /// <summary>
        /// The constructor makes this control its own DataContext, so XAML bindings on its
        /// properties hear this event.
        /// </summary>
        public void notify(string propName)
        {
            if (PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }


        public bool Loading
        {
            get { return this.loading; }
            set
            {
                // Only a real change raises the event.
                if (value != this.loading)
                {
                    this.loading = value;
                    this.notify("Loading");
                }
            }
        }

        public void refreshDataGrid()
        {
            List<FACTD> list;
            // Indexes 0 to 2 keep cached rows whose FECHA_DOC passes the matching helper; 3 and
            // any other index keep every row. Each branch builds a new list, and a null cache
            // leaves ItemsSource null.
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
            datagridDevoluciones.ItemsSource = list;
        }

        public void search(string txtSearch)
        {
            if (cache == null) return;
            // Scans the whole cache by CVE_DOC, ignoring the selected tab; an empty string puts
            // back every cached row. A null txtSearch passes this check and makes Contains throw.
            if (txtSearch != "")
            {
                var items = from c in cache
                            where c.CVE_DOC.Contains(txtSearch)
                            select c;

                datagridDevoluciones.ItemsSource = items.ToList();
            }
            else
            {
                datagridDevoluciones.ItemsSource = cache.ToList();
            }
        }
        #endregion
    }
}
