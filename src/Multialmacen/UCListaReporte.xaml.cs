/*
 * Shows the multi-warehouse report in a grid. It keeps every loaded record in Cache and the rows
 * now shown in ListaActual. On Loaded the control sets itself as DataContext and calls refresh,
 * which fetches all records on a worker task and binds them on the UI thread. search filters Cache
 * by article code. The first applyFilters overload runs the controller's filters on Cache, then
 * each column filter in turn, then groups and sorts the rows. The second overload builds the three
 * root filter nodes from a saved favourite, applies them and returns the nodes.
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

namespace Sylania.Multialmacen
{
    /// <summary>
    /// Interaction logic for UCListaReporte.xaml
    /// </summary>
    public partial class UCListaReporte : UserControl, INotifyPropertyChanged
    {

        ReporteMultialmacenController controller;

        public event PropertyChangedEventHandler PropertyChanged;


        private bool loading = true;


        public UCListaReporte(ReporteMultialmacenController controller)
        {
            // Any exception is only written to the console; if InitializeComponent throws,
            // controller and the Loaded handler are left unset.
            try
            {
                InitializeComponent();
                this.controller = controller;
                this.Loaded += UCListaReporte_Loaded;
            }
            catch (Exception e)
            {
                Console.WriteLine(String.Format("Error: {0}", e));
            }
        }

        private void UCListaReporte_Loaded(object sender, RoutedEventArgs e)
        {
            this.DataContext = this;


            // Runs on every Loaded, but it only fetches while Loading is still true, so adding the
            // control to a window again does not reload it.
            refresh();
        }
        public void refresh()
        {
            if (Loading)
            {
                var ui = TaskScheduler.FromCurrentSynchronizationContext();
                var reporte = new List<RegistroReporteMultialmacen>();

                System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    // The continuation reads this captured local after the task finishes. If
                    // getAll throws, the continuation shows the error and Loading stays true.
                    reporte = controller.getAll().ToList();

                    System.Threading.Thread.Sleep(1000);

                }).ContinueWith(prevTask =>
                {
                    if (prevTask.IsFaulted)
                    {
                        MessageBox.Show(prevTask.Exception.GetBaseException().Message);
                        return;
                    }
                    Cache = reporte;

                    ListaActual = Cache;

                    datagridReporte.ItemsSource = ListaActual;

                    Loading = false;

                }, ui);
            }
        }
        public void search(string text)
        {
            // Cache stays null until the first load completes.
            if (Cache == null) return;
            if (text != "")
            {
                IEnumerable<RegistroReporteMultialmacen> registros = Cache.Where(c => c.CVE_ART.Contains(text) );

                ListaActual = registros.ToList();

                datagridReporte.ItemsSource = ListaActual;

            }
            else
            {
                // Binds a copy of the full Cache but leaves ListaActual holding the last search
                // result.
                datagridReporte.ItemsSource = Cache.ToList();
            }
        }
        public void applyFilters(FiltroInve filter, List<RootItemSelectable> root, System.Collections.ObjectModel.ObservableCollection<FiltroPropiedadValor>  filtrosPorColumna)
        {
            // With Cache null the null-conditional yields null, and null >= 1 is false, so an
            // unloaded or empty report is left untouched.
            if (Cache?.Count >= 1)
            {
                // Filtering always restarts from the full Cache, which drops any earlier search or
                // filter result.
                ListaActual = controller.applyFilters(Cache, filter, root);

                var filterSymbolController = FilterSymbolController<RegistroReporteMultialmacen>.getInstance();

                // Column filters run in collection order, and each narrows the previous result;
                // they are skipped when the controller returned no rows.
                if(ListaActual?.Count >= 1 && filtrosPorColumna != null)
                {
                    foreach (var filtro in filtrosPorColumna)
                    {
                        ListaActual = filterSymbolController.applyFilter(ListaActual, filtro.Symbol, filtro.PropName, filtro.PropValue);
                    }
                }

                agruparYOrdenar();

                datagridReporte.ItemsSource = ListaActual;
                datagridReporte.ItemsSource = ListaActual;
            }
        }
        /// <summary>
        /// Rebuilds the three root nodes from a saved favourite. Each of its index properties must
        /// lie between 0 and 2. Null is returned when nothing was applied.
        /// </summary>
        public List<RootItemSelectable> applyFilters(FiltroFavorito filtro)
        {
            // Three slots, one per root node; the favourite's index properties decide which slot
            // each node fills.
            List<RootItemSelectable> root = new List<RootItemSelectable>() { null, null, null };
            if (Cache?.Count >= 1 && filtro != null)
            {
                // The favourite stores each selection as a comma-separated label list, which
                // getItems turns into selected items.
                root[filtro.LineasIndex] = new RootItemSelectable(true, "Lineas")
                {
                    Items = getItems(filtro.Lineas)
                };
                root[filtro.ProveedoresIndex] = new RootItemSelectable(true, "Proveedores")
                {
                    Items = getItems(filtro.Proveedores)
                };

                root[filtro.CategoriasIndex] = new RootItemSelectable(true, "Categorias")
                {
                    Items = getItems(filtro.Categorias)
                };

                // Passing a null FiltroInve leaves the root nodes as the only filters applied
                // here.
                ListaActual = controller.applyFilters(Cache, null, root);

                agruparYOrdenar();

                datagridReporte.ItemsSource = ListaActual;
            }

            // root[0] is only filled when the block above ran. Example: with LineasIndex 2,
            // ProveedoresIndex 0 and CategoriasIndex 1, root becomes [Proveedores, Categorias,
            // Lineas].
            return root[0] == null ? null : root;
        }

        private void agruparYOrdenar()
        {
            // GroupBy keeps the order in which keys first appear, so sorting first makes the
            // groups follow CVE_PROVCAT ascending, each group sorted by CVE_ART. Example:
            // (B,2),(A,9),(B,1) becomes (A,9),(B,1),(B,2).
            ListaActual = ListaActual.OrderBy(r => r.CVE_PROVCAT).GroupBy(r => r.CVE_PROVCAT).Select(g => g.OrderBy(s => s.CVE_ART)).SelectMany(e => e).ToList();
        }
        private System.Collections.ObjectModel.ObservableCollection<ItemSelectable> getItems(string categorias)
        {
            System.Collections.ObjectModel.ObservableCollection<ItemSelectable> items = new System.Collections.ObjectModel.ObservableCollection<ItemSelectable>();

            // Labels are not trimmed: "a, b" gives "a" and " b", and an empty string gives one
            // empty label.
            List<string> labels = categorias.Split(',').ToList();

            foreach (var label in labels)
            {
                // Each label becomes an item that starts selected and has no children.
                items.Add(new ItemSelectable(label, true, new List<ItemSelectable>(), 0));
            }

            return items;
        }



        public void notify(string propName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }

        public List<RegistroReporteMultialmacen> Cache { get; set; }

        public List<RegistroReporteMultialmacen> ListaActual { get; set; }

        public bool Loading
        {
            get { return loading; }
            set
            {
                if (value != Loading)
                {
                    loading = value;
                    notify("Loading");
                }
            }
        }
    }
}
