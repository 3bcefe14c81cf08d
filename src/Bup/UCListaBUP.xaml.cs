/*
 * Lists saved bulletins, loading them on a background task when the control is shown and keeping
 * the result as a cache for searches. Loading starts true, so the first display fetches the data,
 * and the dashboard sets it true again to force a reload the next time it re-adds the control.
 * Search filters the cached list by bulletin Id.
 */
using Model.Entities;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;


namespace Sylania.Bup
{
    /// <summary>
    /// Lógica de interacción para UCListaBUP.xaml
    /// </summary>
    public partial class UCListaBUP : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Full result of the last successful load; search filters this list and never fetches
        /// again.
        /// </summary>
        private List<BoletinUnico> cache;
        private bool loading= true;
        private Controller.FaseII.BupController controller;
        public event PropertyChangedEventHandler PropertyChanged;

        public UCListaBUP(Controller.FaseII.BupController controller)
        {
            InitializeComponent();
            // Using itself as DataContext lets XAML bind to Loading.
            this.DataContext = this;
            this.controller = controller;
            this.Loaded += UCListaBUP_Loaded;     
        }

        private void UCListaBUP_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            if (Loading)
            {
                // Captured on the UI thread during Loaded, so the continuation that updates the
                // grid runs back on that thread.
                var taskScheduler = TaskScheduler.FromCurrentSynchronizationContext();
                List<BoletinUnico> boletines = new List<BoletinUnico>();
                Task.Factory.StartNew(() =>
                {
                    boletines = controller.getBoletinesCreados().ToList();
                    // Delays completion by at least one more second after the fetch returns.
                    System.Threading.Thread.Sleep(1000);
                }).ContinueWith((prevTask) =>
                {
                    if (prevTask.IsFaulted)
                    {
                        // On failure Loading stays true, so the fetch runs again the next time the
                        // control is loaded.
                        MessageBox.Show(prevTask.Exception.GetBaseException().Message);
                        return;
                    }
                    // cache stays null until the first load finishes, and search reads it, so
                    // searching earlier does nothing.
                    cache = boletines;
                    datagridBoletines.ItemsSource = cache;
                    Loading = false;
                }, taskScheduler);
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
            set {
                if (value != loading)
                {
                    loading = value;
                    notify("Loading");
                }
            }
        }

        public void search(string text)
        {
            if (cache == null)
            {
                return;
            }
            if (text != "")
            {
                // Matches any Id whose digits contain the text; for example, "12" matches Ids 12,
                // 112 and 1203.
                var result = cache.Where(c => c.Id.ToString().Contains(text));
                datagridBoletines.ItemsSource = result.ToList();
            }
            else
            {
                // Empty text restores the whole cache as a fresh copy.
                datagridBoletines.ItemsSource = cache.ToList();
            }
        }

    }
}
