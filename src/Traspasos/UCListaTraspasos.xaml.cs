/*
 * Lists transfers with date and document-type filters. The first Loaded event fetches all
 * transfers from the given controller in the background. The result is cached and bound to the
 * grid on the UI thread, and Loading turns false. Tab clicks choose a filter: today, this month,
 * previous month, non-"Salida", "Salida" or everything. The date tests come from the Helpers
 * extension methods on Fecha. search matches folio text over the whole cache, whatever tab is
 * selected.
 */
using Sylania.Helpers;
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
    /// Lógica de interacción para UCListaTraspasos.xaml
    /// </summary>
    public partial class UCListaTraspasos : UserControl, System.ComponentModel.INotifyPropertyChanged
    {
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        private Controller.FaseII.TraspasosController controller;

        /// <summary>
        /// Null until the first load completes. refreshDataGrid tolerates that via ?., and search
        /// then does nothing.
        /// </summary>
        public List<AltaTraspasoSae> cache;

        /// <summary>
        /// True until a load succeeds, so only the first successful load fills the cache; later
        /// Loaded events do not fetch again.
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

        public UCListaTraspasos(Controller.FaseII.TraspasosController controller)
        {
            InitializeComponent();
            this.DataContext = this;
            this.controller = controller;
            this.Loaded += UCListTraspasosEntrada_Loaded;
        }

        private void UCListTraspasosEntrada_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.Loading)
            {
                // Makes the continuation run on the UI thread so it can set the grid and raise
                // PropertyChanged.
                TaskScheduler taskScheduler = TaskScheduler.FromCurrentSynchronizationContext();
                List<AltaTraspasoSae> traspasos = new List<AltaTraspasoSae>();
                Task.Factory.StartNew(() =>
                {
                    traspasos = controller.getAll().ToList();
                    // Holds the task one second after the fetch.
                    System.Threading.Thread.Sleep(1000);
                }).ContinueWith((Task prevTask) => {
                    // On failure the message is shown and cache stays null; Loading stays true, so
                    // the next Loaded event retries.
                    if (prevTask.IsFaulted)
                    {
                        MessageBox.Show(prevTask.Exception.GetBaseException().Message);
                        return;
                    }
                    this.cache = traspasos;
                    datagridTraspasos.ItemsSource = this.cache;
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
            // Tabs 0 to 2 filter on Fecha, tabs 3 and 4 on TipoDocumento, and any other index
            // shows everything; e.g. a "Salida" row appears on tab 4 and not on tab 3. Before the
            // first load every case yields null, which clears the grid.
            switch (tabFilter.SelectedIndex)
            {
                case 0:
                    list = cache?.Where(c => c.Fecha.IsFromToday()).ToList();
                    break;
                case 1:
                    list = cache?.Where(c => c.Fecha.IsFromOfTheMonth()).ToList();
                    break;
                case 2:
                    list = cache?.Where(c => c.Fecha.IsFromOfThePreviousMonth()).ToList();
                    break;
                case 3:
                    list = cache?.Where(c => c.TipoDocumento != "Salida").ToList();
                    break;
                case 4:
                    list = cache?.Where(c => c.TipoDocumento == "Salida").ToList();
                    break;
                default:
                    list = cache?.ToList();
                    break;
            }
            this.datagridTraspasos.ItemsSource = list;
        }

        public void search(String txtSearch)
        {
            if (cache == null) return;
            String text = txtSearch;
            // Empty text shows the full cache; otherwise the filter is a case-sensitive match on
            // FolioDocumento.
            if (text != "")
            {
                var tmp = cache.Where(c => c.FolioDocumento.Contains(text));
                datagridTraspasos.ItemsSource = tmp.ToList();
            }
            else
            {
                datagridTraspasos.ItemsSource = cache.ToList();
            }
        }
    }
}
