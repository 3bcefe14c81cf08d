/*
 * User control that downloads bulletins from a remote source into a local cache, shows them in a
 * grid, filters them by Id and saves them one by one through RecepcionBupController. Downloads run
 * on a background task, and the results are applied on the UI thread. The Loading flag raises
 * PropertyChanged so bindings can show a busy state. On load the user is asked whether to
 * download; importar starts the same download on demand.
 */
using System;
using System.Threading.Tasks;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Controller;
using Controller.FaseII;
using Model.Entities;
using System.Linq;


namespace Sylania.Bup
{
    /// <summary>
    /// Interaction logic for UCListaBUPRecepcion.xaml
    /// </summary>
    public partial class UCListaBUPRecepcion : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Null until a download finishes. After a failed download it is an empty list, because the
        /// continuation always stores the list it started with.
        /// </summary>
        private List<BoletinUnico> cache;
        RecepcionBupController controller;
        private bool loading = false;
        public event PropertyChangedEventHandler PropertyChanged;

        public UCListaBUPRecepcion(RecepcionBupController controller)
        {
            InitializeComponent();
            // The control is its own DataContext, so XAML bindings such as Loading resolve against
            // these properties.
            this.DataContext = this;
            this.controller = controller;
            this.Loaded += UCListaBUPRecepcion_Loaded;
        }

        void UCListaBUPRecepcion_Loaded(object sender, RoutedEventArgs e)
        {
          var result=  MessageBox.Show("¿Desea descargar los boletines?", "Fenix", MessageBoxButton.YesNo, MessageBoxImage.Question);
          if (result == MessageBoxResult.Yes)
          {
              loadRemote();
          }
        }

        public void notify(string propName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }

        public void importar()
        {
            loadRemote();
        }

        /// <summary>
        /// Does nothing before a download. Otherwise it counts successful saves, and the controller
        /// appends messages to errors by reference; with 5 bulletins and 4 successes, it reports "4
        /// de 5".
        /// </summary>
        public void saveAll()
        {
            if (cache == null) return;
            int current = 0;
            string errors = "";
            foreach (var b in cache)
            {
                if (controller.save(b, ref errors))
                {
                    current++;
                }
            }

            string msg = string.Format("{0} de {1} registros guardados con éxito.", current, cache.Count);
            if (string.IsNullOrEmpty(errors))
            {
                MessageBox.Show(msg, Utils.CurrentVersion(),
                                 MessageBoxButton.OK, MessageBoxImage.Information);
            }
            else
            {
                MessageBox.Show(String.Format("{0}.\nErrores: {1}", msg, errors), Utils.CurrentVersion(),
                   MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }



        /// <summary>
        /// Matches the typed text anywhere in the Id's string form, so "12" matches both 112 and
        /// 1203; empty text shows every cached bulletin.
        /// </summary>
        public void search(string text)
        {
            if (text != "")
            {
                var collection = from c in cache where c.Id.ToString().Contains(text) select c;
                datagridBoletines.ItemsSource = collection.ToList();
            }
            else
            {
                datagridBoletines.ItemsSource = cache.ToList();
            }
        }

        public bool Loading
        {
            get { return loading; }
            // PropertyChanged is raised only when the value actually changes.
            set
            {
                if (value != loading)
                {
                    loading = value;
                    notify("Loading");
                }
            }
        }

        private void loadRemote()
        {
            // Captured on the calling thread, which must be the UI thread, so the continuation can
            // touch the grid.
            var uiContext = TaskScheduler.FromCurrentSynchronizationContext();
            List<BoletinUnico> boletines = new List<BoletinUnico>();

            this.Loading = true;

            Task.Factory.StartNew(() =>
            {
                // Runs on a thread pool thread; if getFromRemote throws, the task becomes faulted
                // and the list stays empty.
                boletines = controller.getFromRemote().ToList();
              
            }).ContinueWith(prevTask =>
            {
                // Only the base exception's message is shown. The grid is still rebound to the
                // empty list, and Loading is reset.
                if (prevTask.IsFaulted)
                {
                    MessageBox.Show(prevTask.Exception.GetBaseException().Message);
                }
                cache = boletines;
                datagridBoletines.ItemsSource = cache;
                this.Loading = false;
        
            }, uiContext);


        }
    }
}
