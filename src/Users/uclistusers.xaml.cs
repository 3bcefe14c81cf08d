/*
 * Users list control. On first load it fetches all users on a background task, keeps them in cache
 * and shows them in the grid. The control is its own DataContext and raises Loading through
 * INotifyPropertyChanged, so bindings can follow the load. A tab strip filters the cache by
 * status, and search matches text against the name fields. Both read only the cache and never call
 * the controller again.
 */
using Controller.FaseII;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Model.Entities;

namespace Sylania.Users
{
    /// <summary>
    /// Interaction logic for UCListUsers.xaml
    /// </summary>
    public partial class UCListUsers : UserControl, INotifyPropertyChanged
    {
        private UsersController controller;
        /// <summary>
        /// Null until the first fetch completes. Filtering and search work only on this copy.
        /// </summary>
        public List<Usuario> cache;
        public event PropertyChangedEventHandler PropertyChanged;
        public UCListUsers(UsersController controller)
        {
            this.InitializeComponent();
            DataContext = this;
            this.controller = controller;
            this.Loaded += UCListUsers_Loaded;
        }

        /// <summary>
        /// Starts true so the first Loaded fetches. It becomes false only after a successful fetch,
        /// after which later Loaded events skip the reload.
        /// </summary>
        private bool loading = true;
        public bool Loading
        {
            get { return loading; }
            set
            {
                // Assigning the current value raises no notification.
                if (value == loading) return;
                loading = value;
                notify("Loading");
            }
        }
        private void UCListUsers_Loaded(object sender, RoutedEventArgs e)
        {
            if (Loading)
            {
                // Captured on the UI thread so the continuation can touch the grid and raise
                // notifications there.
                var uiTaskScheduler = TaskScheduler.FromCurrentSynchronizationContext();
                List < Usuario > traspasos = new List<Usuario>();
                var task = Task.Factory.StartNew(() =>
                {
                    traspasos = controller.getAll().ToList();
                    // Adds a one-second delay after the fetch, before the grid is filled.
                    System.Threading.Thread.Sleep(1000);
                });
                task.ContinueWith((prevTask) =>
                {
                    // When the fetch throws, the error is shown and Loading stays true, so the
                    // next Loaded fetches again.
                    if (prevTask.IsFaulted)
                    {
                        MessageBox.Show(prevTask.Exception.GetBaseException().Message);
                        return;
                    }
                    // The list filled on the worker thread is read here only after the task has
                    // completed.
                    cache = traspasos;
                    datagridUsers.ItemsSource = cache;
                    Loading = false;
                }, uiTaskScheduler);
            }
        }

        public void notify(string propName)
        {
            if (this.PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }

        private void TabItem_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            refreshDataGrid();
        }
        public void refreshDataGrid()
        {
            List<Usuario> itemsFilter;
            // Index 1 keeps ACTIVO users, index 2 keeps SUSPENDIDO users, and any other index
            // shows everyone. Before the load finishes, cache is null and the grid gets null.
            switch (tabFilter.SelectedIndex)
            {
                case 1:
                    itemsFilter = cache?.Where(c => c.Estatus.Equals(Usuario.ACTIVO)).ToList();
                    break;
                case 2:
                    itemsFilter = cache?.Where(c => c.Estatus.Equals(Usuario.SUSPENDIDO)).ToList();
                    break;
                default:
                    itemsFilter = cache?.ToList();
                    break;
            }
            datagridUsers.ItemsSource = itemsFilter;
        }
        public void search(string txtSearch)
        {
            if (cache == null) return;
            string valueSearch = txtSearch;
            // The match is case-sensitive. Before the load finishes cache is null and nothing is
            // searched; a null text throws.
            if (valueSearch != "")
            {
                // A user matches when any of the four name fields contains the text. The search
                // starts from the full cache and ignores the selected status tab.
                var search = cache.Where(c =>
                    c.Name.Contains(valueSearch) ||
                    c.Nombre.Contains(valueSearch) ||
                    c.ApellidoPaterno.Contains(valueSearch) ||
                    c.ApellidoMaterno.Contains(valueSearch)
                    );
                datagridUsers.ItemsSource = search.ToList();
            }
            else
            {
                // Empty text restores the full cache, whatever tab is selected.
                datagridUsers.ItemsSource = cache.ToList();
            }
        }


    }
}
