/*
 * Lists reconciliation transfers in a grid. On the first Loaded event, the controller's
 * reconciliations are fetched on a background task. The result is kept in cache, bound to the grid
 * on the UI thread, and Loading turns false. Tab clicks filter the cache by document type, and
 * search filters it by folio text. Both rebuild ItemsSource from the cache, not from what the grid
 * shows. The control is its own DataContext, so XAML can bind to Loading through PropertyChanged.
 */
using Model.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace Sylania.Traspasos
{
    /// <summary>
    /// Lógica de interacción para UCListaConciliaciones.xaml
    /// </summary>
    public partial class UCListaConciliaciones : UserControl, System.ComponentModel.INotifyPropertyChanged
    {

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        private Controller.FaseII.TraspasosController controller;

        /// <summary>
        /// Stays null until the background load completes; refreshDataGrid and search then do
        /// nothing.
        /// </summary>
        public List<AltaTraspasoSae> cache;

        /// <summary>
        /// Starts true so the first Loaded event fetches. It turns false only after a successful
        /// load, so later Loaded events do not fetch again; after a failure, the next Loaded event
        /// retries.
        /// </summary>
        private Boolean loading = true;
        public Boolean Loading
        {
            set
            {
                if (value != this.loading)
                {
                    this.loading = value;
                    notify("Loading");
                }
            }
            get { return this.loading; }
        }

        public UCListaConciliaciones(Controller.FaseII.TraspasosController controller)
        {
            InitializeComponent();
            this.DataContext = this;
            this.controller = controller;
            this.Loaded += UCListaConciliaciones_Loaded;
        }

        private void UCListaConciliaciones_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.Loading)
            {
                // Taken on the UI thread so the continuation runs there and may touch the grid and
                // raise PropertyChanged.
                TaskScheduler taskScheduler = TaskScheduler.FromCurrentSynchronizationContext();
                List<AltaTraspasoSae> traspasos = new List<AltaTraspasoSae>();
                Task.Factory.StartNew(() =>
                {
                    traspasos = controller.getConciliaciones().ToList();
                    // Holds the task one second after the fetch, which delays filling the grid.
                    System.Threading.Thread.Sleep(1000);
                }).ContinueWith((Task prevTask) => {
                    // On failure the message is shown, cache stays null and Loading stays true.
                    if (prevTask.IsFaulted)
                    {
                        MessageBox.Show(prevTask.Exception.GetBaseException().Message);
                        return;
                    }
                    this.cache = traspasos;
                    datagridConciliaciones.ItemsSource = this.cache;
                    this.Loading = false;
                }, taskScheduler);
            }
        }

        public void notify(string propName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propName));
            }
        }

        private void TabItem_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            refreshDataGrid();
        }

        public void refreshDataGrid()
        {
            List<AltaTraspasoSae> list;
            if (cache == null)
            {
                return;
            }
            // Tab 0 shows everything except "Salida" documents, tab 1 only "Salida", and any other
            // index the whole cache; e.g. 3 entries with 1 "Salida" give 2 rows on tab 0.
            switch (tabFilter.SelectedIndex)
            {
                case 0:
                    list = cache.Where(c => c.TipoDocumento != "Salida").ToList();
                    break;
                case 1:
                    list = cache.Where(c => c.TipoDocumento == "Salida").ToList();
                    break;
                default:
                    list = cache.ToList();
                    break;
            }
            this.datagridConciliaciones.ItemsSource = list;
        }

        public void search(String txtSearch)
        {
            if (cache == null) return;
            String text = txtSearch;
            // Empty text restores the whole cache. Otherwise a row matches when its FolioDocumento
            // contains the text, case-sensitive; the selected tab filter is not applied.
            if (text != "")
            {
                var tmp = cache.Where(c => c.FolioDocumento.Contains(text));
                datagridConciliaciones.ItemsSource = tmp.ToList();
            }
            else
            {
                datagridConciliaciones.ItemsSource = cache.ToList();
            }
        }
    }
}
