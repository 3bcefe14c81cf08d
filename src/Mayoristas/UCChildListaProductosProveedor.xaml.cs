/*
 * Shows one wholesaler's product list in a grid. The list is fetched in the background and then
 * filtered in memory by article code. Refresh asks the controller for the products of MayoristaId
 * on a worker task, then runs a continuation on the calling thread. That continuation stores the
 * result in cache, binds the grid and clears Loading, which raises PropertyChanged for the view.
 * Set MayoristaId before calling Refresh. After the first successful load, Refresh does nothing
 * unless forzar is true, and search works over the list that load stored in cache.
 */
using Controller.FaseII;
using Microsoft.Win32;
using Model.Entities;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace Sylania.Mayoristas
{
    /// <summary>
    /// Interaction logic for UCChildListaProductosProveedor.xaml
    /// </summary>
    public partial class UCChildListaProductosProveedor : UserControl, INotifyPropertyChanged
    {
        private MayoristasProveedorController controller;
        /// <summary>
        /// Holds the full list from the last load; search always filters from this list, so
        /// clearing the search text brings every product back.
        /// </summary>
        public List<MayoristaProveedorProducto> cache;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Starts true so the first Refresh loads data; only a successful load sets it to false.
        /// </summary>
        private bool loading = true;

        public int MayoristaId { get; set; }

        public UCChildListaProductosProveedor(MayoristasProveedorController controller)
        {
            this.InitializeComponent();
            this.controller = controller;
            this.Loaded += this.UCListaProductos_Loaded;
        }

        private void UCListaProductos_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Bindings in the XAML, such as the one on Loading, resolve against this control.
            this.DataContext = this;
        }

        public void Refresh(bool forzar = false)
        {
            if (Loading || forzar)
            {
                // Taken on the calling thread, so the continuation can touch the grid; it throws
                // if that thread has no synchronization context.
                var ui = TaskScheduler.FromCurrentSynchronizationContext();
                var productos = new List<MayoristaProveedorProducto>();

                Task.Factory.StartNew(() =>
                {
                    // If this throws, the continuation reports the error and leaves the list as it was.
                    productos = controller.getProductosBy(MayoristaId).ToList();

                    // Keeps the worker busy for one more second after the fetch, so the grid never
                    // fills sooner than that.
                    System.Threading.Thread.Sleep(1000);

                }).ContinueWith(prevTask =>
                {
                    if (prevTask.IsFaulted)
                    {
                        MessageBox.Show(prevTask.Exception.GetBaseException().Message);
                        return;
                    }
                    cache = productos;
                    this.datagridProductos.ItemsSource = cache;
                    Loading = false;
                }, ui);
            }
        }

        public void notify(string propName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }

        public void search(string txtSearch)
        {
            string text = txtSearch;

            if (text != "")
            {
                // Contains is ordinal and case-sensitive: "AB" matches code "XAB1", but "ab" does
                // not.
                IEnumerable<MayoristaProveedorProducto> productos = cache.Where(c => c.CveArt.Contains(text));
                this.datagridProductos.ItemsSource = productos.ToList();
            }
            else
            {
                this.datagridProductos.ItemsSource = cache.ToList();
            }
        }

        public bool Loading
        {
            get { return loading; }
            set
            {
                // PropertyChanged is raised only on a real change, so setting the same value twice
                // notifies once.
                if (value != Loading)
                {
                    loading = value;
                    notify("Loading");
                }
            }
        }

    }
}
