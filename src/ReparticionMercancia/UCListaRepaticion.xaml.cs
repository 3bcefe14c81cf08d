/*
 * Lists distribution records. The first Loaded event fetches all of them on a background task,
 * stores them in cache, binds the grid and flips Loading. Flipping Loading raises PropertyChanged
 * for bindings, because the control is its own DataContext. Tab clicks and search calls then
 * filter only the in-memory cache, never the controller.
 */
using Controller.FaseII;
using Sylania.Helpers;
using Model.Entities;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Sylania.ReparticionMercancia
{
    /// <summary>
    /// Lógica de interacción para UCListaRepaticion.xaml
    /// </summary>
    public partial class UCListaRepaticion : UserControl, INotifyPropertyChanged
    {
        private ReparticionMercanciaController controller;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Holds every record from the last successful load; until then it is null, and the filters
        /// below bind a null source.
        /// </summary>
        public List<AltaReparticionMercancia> cache;
        private bool loading = true;

        public UCListaRepaticion(ReparticionMercanciaController controller)
        {
            InitializeComponent();
            this.DataContext = this;
            this.controller = controller;
            this.Loaded += UCListaRepaticion_Loaded;
        }

        private void UCListaRepaticion_Loaded(object sender, RoutedEventArgs e)
        {
            // Loading starts true and becomes false only after a successful fetch, so later Loaded
            // events skip reloading, while a failed fetch is retried the next time the control
            // loads.
            if (Loading)
            {
                // The continuation runs on this UI scheduler because it touches the grid, which
                // must happen on the thread that created it.
                var taskSchedurer = TaskScheduler.FromCurrentSynchronizationContext();
                var traspasos = new List<AltaReparticionMercancia>();
                Task taskSearch = Task.Factory.StartNew(() =>
                {
                    traspasos = controller.getAll().ToList();
                    Thread.Sleep(1000);
                }).ContinueWith((prevTask) =>
                {
                    if (prevTask.IsFaulted)
                    {
                        MessageBox.Show(prevTask.Exception.GetBaseException().Message);
                        return;
                    }
                    cache = traspasos;
                    datagridReparticiones.ItemsSource = cache;
                    Loading = false;
                }, taskSchedurer);
            }
        }

        public void notify(string propName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }

        private void TabItem_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            refreshDataGrid();
        }

        public void refreshDataGrid()
        {
            List<AltaReparticionMercancia> list;
            // The tab index selects the date test on FechaElaboracion: 0 uses IsFromToday, 1
            // IsFromOfTheMonth and 2 IsFromOfThePreviousMonth, while any other index shows the
            // whole cache.
            switch (tabFilter.SelectedIndex)
            {
                case 0:
                    list = cache?.Where(c => c.FechaElaboracion.IsFromToday()).ToList();
                    break;
                case 1:
                    list = cache?.Where(c => c.FechaElaboracion.IsFromOfTheMonth()).ToList();
                    break;
                case 2:
                    list = cache?.Where(c => c.FechaElaboracion.IsFromOfThePreviousMonth()).ToList();
                    break;
                default:
                    list = cache?.ToList();
                    break;
            }

            datagridReparticiones.ItemsSource = list;
        }


        public void search(string txtSearch)
        {
            // An empty string restores the full cache; any other text keeps records whose
            // Observaciones or Folio contain it, compared case-sensitively and regardless of the
            // selected tab.
            switch (txtSearch)
            {
                case "":
                    datagridReparticiones.ItemsSource = cache?.ToList();
                    break;

                default:
                    var query = cache?.Where(c => c.Observaciones.Contains(txtSearch) || c.Folio.Contains(txtSearch));
                    datagridReparticiones.ItemsSource = query?.ToList();
                    break;
            }
        }

        public bool Loading
        {
            get { return loading; }
            set
            {
                // PropertyChanged fires only when the value actually changes.
                if (value != this.loading)
                {
                    this.loading = value;
                    this.notify("Loading");
                }
            }
        }
    }
}
