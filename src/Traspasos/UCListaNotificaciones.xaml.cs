/*
 * Lists transfer notifications and imports selected ones as entries. On the first Loaded event,
 * its own controller's notifications are fetched in the background, cached and bound to the grid
 * on the UI thread, and Loading then turns false. importar() reads each selected row's remote
 * lines through that controller and turns the row into an entry through the view model. It saves
 * the entry with the transfers controller and counts the saves that succeed. search filters the
 * cache by folio text.
 */
using Model.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Sylania.Traspasos
{
    /// <summary>
    /// Lógica de interacción para UCListaNotificaciones.xaml
    /// </summary>
    public partial class UCListaNotificaciones : UserControl, System.ComponentModel.INotifyPropertyChanged
    {
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        private Controller.FaseII.TraspasoNotificacionesController controller;

        /// <summary>
        /// Null until the background load finishes; search before then does nothing.
        /// </summary>
        public List<AltaTraspasoSae> cache;

        /// <summary>
        /// True until a load succeeds; a failed load leaves it true, so the next Loaded event tries
        /// again.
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

        public UCListaNotificaciones()
        {
            InitializeComponent();
            this.DataContext = this;
            this.controller = Controller.FaseII.TraspasoNotificacionesController.getInstance();
            this.Loaded += UCListaNotificaciones_Loaded;
        }

        private void UCListaNotificaciones_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.Loading)
            {
                // Lets the continuation run on the UI thread, where the grid can be set.
                TaskScheduler taskScheduler = TaskScheduler.FromCurrentSynchronizationContext();
                List<AltaTraspasoSae> traspasos = new List<AltaTraspasoSae>();
                Task.Factory.StartNew(() =>
                {
                    traspasos = controller.getAll().ToList();
                    // Delays the result by one second after the fetch.
                    System.Threading.Thread.Sleep(1000);
                }).ContinueWith((Task prevTask) => {
                    // On failure cache stays null, so search does nothing until a later load
                    // succeeds.
                    if (prevTask.IsFaulted)
                    {
                        MessageBox.Show(prevTask.Exception.GetBaseException().Message);
                        return;
                    }
                    this.cache = traspasos;
                    datagridNotificaciones.ItemsSource = this.cache;
                    this.Loading = false;
                }, taskScheduler);
            }
        }

        /// <summary>
        /// Returns how many selected rows were saved. A false from saveEntrada only leaves that row
        /// out of the count, but an exception from any call ends the loop.
        /// </summary>
        public int importar()
        {
            var selectedItems = datagridNotificaciones.SelectedItems;
            // This local hides the field: this.controller reads remote lines, and the local
            // controller saves entries.
            Controller.FaseII.TraspasosController controller = Controller.FaseII.TraspasosController.getInstance();

            int importCounter = 0;
            foreach (var item in selectedItems)
            {
                // Every row is an AltaTraspasoSae, because the grid is bound to that list; it is
                // turned into its entry with its remote lines, as the double-click does.
                AltaTraspasoSae currentItem = (AltaTraspasoSae)item;
                // Sets Partidas on the row object itself, which is the same object held in cache.
                currentItem.Partidas = this.controller.getPartidasRemotas(currentItem.Id);
                if (controller.saveEntrada(ViewModel.VMTraspasoSae.createEntrada(currentItem).TraspasoSae))
                {
                    importCounter++;
                }
            }
            return importCounter;
        }

        public void search(String txtSearch)
        {
            if (cache == null) return;
            String text = txtSearch;
            // Empty text shows the whole cache; otherwise FolioDocumento must contain the text,
            // matched case-sensitively.
            if (text != "")
            {
                var tmp = cache.Where(c => c.FolioDocumento.Contains(text));
                datagridNotificaciones.ItemsSource = tmp.ToList();
            }
            else
            {
                datagridNotificaciones.ItemsSource = cache.ToList();
            }
        }

        public void notify(string propName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propName));
            }
        }
    }
}
