/*
 * Shows the customer list in a grid, loading it once in the background and then filtering it in
 * memory. On Loaded, while Loading is true, the controller's list is fetched on a worker thread. A
 * continuation on the UI thread stores it in cache, applies the current tab filter and clears
 * Loading. Tab clicks and searches afterwards only reread cache.
 */
using Controller;
using Model.Entities;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Linq;
using System.ComponentModel;
using System.Windows.Input;
using System.Threading.Tasks;
using System;

namespace Sylania.Catalogos
{
    /// <summary>
    /// Lógica de interacción para UCListaClientes.xaml
    /// </summary>
    public partial class UCListaClientes : UserControl,INotifyPropertyChanged
    {
        ClienteSaeController controller;
        /// <summary>
        /// The full list as returned by the controller. It stays null until the first load
        /// succeeds, and until then refreshDataGrid and search do nothing.
        /// </summary>
        public List<ClienteErp> cache;
        public event PropertyChangedEventHandler PropertyChanged;
        private bool loading=true;

        public UCListaClientes(ClienteSaeController controller)
        {
            InitializeComponent();
            // Bindings in this control's markup resolve against its own properties, such as
            // Loading, whose changes are raised through PropertyChanged.
            DataContext = this;
            this.controller = controller;
            this.Loaded += UCListaClientes_Loaded;
        }

        void UCListaClientes_Loaded(object sender, RoutedEventArgs e)
        {
            if (Loading)
            {
                // Captured on the UI thread, so the continuation may touch the grid and show
                // message boxes.
                TaskScheduler uiScheduler = TaskScheduler.FromCurrentSynchronizationContext();
                List<ClienteErp> clientes = new List<ClienteErp>();
                // Fetches on a worker thread, then waits 1000 ms before the continuation runs.
                Task.Factory.StartNew(() => { clientes = controller.getClientesErp().ToList(); System.Threading.Thread.Sleep(1000); })
                    .ContinueWith((prevTask) => {
                        // On failure Loading stays true and cache stays null, so the next Loaded
                        // tries again.
                        if (prevTask.IsFaulted) { MessageBox.Show(prevTask.Exception.GetBaseException().Message); return; }
                        cache = clientes; refreshDataGrid(); Loading = false; }
                    , uiScheduler);
            }
        }

        public void notify(string propName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }

        public bool Loading
        {
            get { return loading; }
            set
            {
                // Raises PropertyChanged only on a real change.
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

        /*
         *  HELP Índices de los Tabs
         *  0 -> Activos
         *  1 -> Inactivos
         *  2 -> Checar 
         */
        public void refreshDataGrid()
        {
            if (cache == null) return;
            List<ClienteErp> result;
            // ACTIVOS keeps rows whose STATUS is "A", and INACTIVOS keeps every other value, null
            // included. CHECAR and any other index show the whole list.
            switch (tabFilter.SelectedIndex)
            {
                case (int)TabClientes.ACTIVOS:
                    result = cache.Where(c => c.STATUS == "A").ToList();
                    break;
                case (int)TabClientes.INACTIVOS:
                    result = cache.Where(c => c.STATUS != "A").ToList();
                    break;
                case (int)TabClientes.CHECAR:
                    result = cache.ToList();
                    break;
                default:
                    result = cache.ToList();
                    break;
            }

            datagridClientes.ItemsSource = result;
        }

        public void search(string txtSearch)
        {
            if (cache == null) return;
            string filtro = txtSearch;
            if (filtro != "")
            {
                // A case-sensitive substring match on NOMBRE or RFC over the whole cache, ignoring
                // the selected tab; for example, "lo" matches "Carlos" but not "Lopez". An empty
                // filter shows every row.
                IEnumerable<ClienteErp> query = cache.Where(c => c.NOMBRE.Contains(filtro) || c.RFC.Contains(filtro));
                datagridClientes.ItemsSource = query.ToList();
            }
            else
            {
                datagridClientes.ItemsSource = cache.ToList();
            }
        }
    }
}
