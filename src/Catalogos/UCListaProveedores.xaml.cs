/*
 * Shows the supplier list in a grid, loading it once in the background and then filtering it in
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
using System.Threading.Tasks;
using System.Windows.Input;

namespace Sylania.Catalogos
{
    /// <summary>
    /// Lógica de interacción para UCListaProveedores.xaml
    /// </summary>
    public partial class UCListaProveedores : UserControl, INotifyPropertyChanged
    {
        public ProveedorSaeController controller;
        /// <summary>
        /// The full supplier list from the controller. It stays null until the first load succeeds,
        /// and until then refreshDataGrid and search return at once.
        /// </summary>
        public List<ProveedorErp> cache;
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Starts true, so the first Loaded triggers the fetch; after success it is false, and
        /// later Loaded events do nothing.
        /// </summary>
        private bool loading=true;

        public UCListaProveedores(ProveedorSaeController controller)
        {
            InitializeComponent();
            this.controller = controller;
            this.Loaded += UCListaProveedores_Loaded;
            // Bindings in this control's markup resolve against its own properties, such as
            // Loading.
            this.DataContext = this;
        }

        void UCListaProveedores_Loaded(object sender, RoutedEventArgs e)
        {
            if (Loading)
            {
                // Captured on the UI thread, so the continuation may set the grid and show message
                // boxes.
                TaskScheduler uiScheduler = TaskScheduler.FromCurrentSynchronizationContext();
                List<ProveedorErp> proveedores = new List<ProveedorErp>();
                // Fetches on a worker thread, then waits 3000 ms before the continuation runs.
                Task.Factory.StartNew(() => { proveedores = controller.getProveedoresErp().ToList(); System.Threading.Thread.Sleep(3000); })
                    .ContinueWith((prevTask) => {
                        // On failure Loading stays true and cache stays null, so the next Loaded
                        // tries again.
                        if (prevTask.IsFaulted) { MessageBox.Show(prevTask.Exception.GetBaseException().Message); return; }
                        cache = proveedores; refreshDataGrid(); Loading = false; }
                    , uiScheduler);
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
            // Starts as a full copy; every branch of the switch replaces it.
            List<ProveedorErp> result = cache.ToList();
            switch (tabFilter.SelectedIndex)
            {
                // ACTIVOS keeps rows whose STATUS is "A", and INACTIVOS keeps every other value,
                // null included. CHECAR and any other index show every supplier.
                case (int)TabProveedores.ACTIVOS:
                    result = cache.Where(c => c.STATUS == "A").ToList();
                    break;
                case (int)TabProveedores.INACTIVOS:
                    result = cache.Where(c => c.STATUS != "A").ToList();
                    break;
                case (int)TabProveedores.CHECAR:
                    result = cache.ToList();
                    break;
                default:
                    result = cache.ToList();
                    break;
            }
            // The grid receives a separate list, not the cache itself.
            datagridProveedores.ItemsSource = result.ToList(); ;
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

        public void search(string txtSearch)
        {
            if (cache == null) return;
            string filtro = txtSearch;
            if (filtro != "")
            {
                // A case-sensitive substring match on NOMBRE or RFC over the whole cache,
                // regardless of the selected tab. An empty filter shows every supplier.
                IEnumerable<ProveedorErp> query = cache.Where(c => c.NOMBRE.Contains(filtro) || c.RFC.Contains(filtro));
                datagridProveedores.ItemsSource = query.ToList();
            }
            else
            {
                datagridProveedores.ItemsSource = cache.ToList();
            }
        }

    }
}
