/*
 * Shows the selected pre-order rows in a grid, recalculates them with a chosen formula, and lets
 * the user filter them, edit quantities and go on to a purchase order or a goods distribution.
 * Recalculation runs on a background task and returns to the UI thread to bind dgPreview to
 * Asistente.PreOrden.RegistrosSeleccionados. Cache holds the unfiltered rows. Filtering always
 * starts from Cache and writes its result back into RegistrosSeleccionados, so that collection may
 * show only a subset. The same Asistente instance is handed to the next page, which reads the rows
 * left here.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;

using Controller.FaseII;

using Model.Entities;

using Sylania.Filtros;
using Sylania.Helpers;
using Sylania.Multialmacen;
using Sylania.ViewModel;

namespace Sylania.PreOrdenCompra
{
    /// <summary>
    /// Interaction logic for PagePreviewOrden.xaml
    /// </summary>
    public partial class PagePreviewOrden : Page, INotifyPropertyChanged
    {
        /// <summary>
        /// Obtained from getInstance on the first Loaded; refresh needs it to be set.
        /// </summary>
        private PreviewOrdenController controller;
        /// <summary>
        /// Last filters accepted in the filter dialog; null until then. A non-empty value makes
        /// refresh recalculate Cache instead of the visible subset.
        /// </summary>
        private ObservableCollection<FiltroPropiedadValor> filtros;

        /// <summary>
        /// Compared with the current column's DisplayIndex, so these are positions in displayed
        /// order; Enter moves CM to CB to FM, then to CM of the next row.
        /// </summary>
        private int INDEX_COLUMN_CANTCM = 23;
        private int INDEX_COLUMN_CANTCB = 24;
        private int INDEX_COLUMN_CANTFM = 25;

        public event PropertyChangedEventHandler PropertyChanged;

        public VMAsistentePreOrden Asistente { get; internal set; }

        /// <summary>
        /// Full, unfiltered list of rows; set by refresh after a successful recalculation or by the
        /// first filter, null before either.
        /// </summary>
        public List<PreOrdenFenix> Cache { get; private set; }

        public PagePreviewOrden()
        {
            InitializeComponent();
            Loaded += DialogPreviewOrden_Loaded;
        }

        private void DialogPreviewOrden_Loaded(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigating += NavigationService_Navigating;
            if (controller == null)
            {
                controller = PreviewOrdenController.getInstance();
            }
            // Bindings read from the pre-order itself, not from this page.
            DataContext = Asistente.PreOrden;
            // Opens the formula dialog at once, so arriving on the page asks for a formula; if it
            // is cancelled the grid stays unbound.
            refresh();
        }

        private void NavigationService_Navigating(object sender, NavigatingCancelEventArgs e)
        {
            // On a Back navigation, when the sender is the NavigationHost, the most recent
            // back-journal entry is dropped; for any other sender the null-conditional call does
            // nothing.
            if (e.NavigationMode.Equals(NavigationMode.Back))
            {
                NavigationHost host = sender as NavigationHost;
                host?.RemoveBackEntry();
            }
        }

        private void rbFormula_Click(object sender, RoutedEventArgs e)
        {
            refresh();
        }

        private void refresh()
        {
            DialogFormulaPreOrden dialog = new DialogFormulaPreOrden(Asistente.PreOrden.Formula);
            dialog.Owner = Window.GetWindow(this);
            if (dialog.ShowDialog() == true)
            {
                Asistente.PreOrden.Loading = true;
                // With active filters the visible list is a subset, so the whole Cache is
                // recalculated; otherwise a copy of the selected rows is taken, so the loop below
                // does not depend on later changes to the collection.
                List<PreOrdenFenix> registros = filtros?.Count > 0 && Cache != null ? Cache : Asistente.PreOrden.RegistrosSeleccionados.ToList();
                // Captured here, on the UI thread, so the continuation can touch the grid and show
                // dialogs.
                TaskScheduler uiScheduler = TaskScheduler.FromCurrentSynchronizationContext();
                Task.Factory.StartNew(() =>
                {
                    // Runs off the UI thread; the controller updates each row in place for the
                    // formula's From to To range.
                    foreach (PreOrdenFenix registro in registros)
                    {
                        controller.setDatosPreOrden(registro, Asistente.PreOrden.Formula.From, Asistente.PreOrden.Formula.To);
                    }
                }).ContinueWith(prevTask =>
                {
                    // A failure in any row stops the whole batch; the inner exception's message is
                    // preferred because the task wraps errors in an AggregateException.
                    if (prevTask.IsFaulted)
                    {
                        Asistente.PreOrden.Loading = false;
                        MessageBox.Show(prevTask.Exception.InnerException?.Message ?? prevTask.Exception.Message, "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
                        return;
                    }
                    dgPreview.ItemsSource = Asistente.PreOrden.RegistrosSeleccionados;
                    // Cache becomes the set just recalculated, so a later filter starts from fresh
                    // values.
                    Cache = registros;
                    Asistente.PreOrden.setListenChanges();
                    Asistente.PreOrden.Loading = false;
                }, uiScheduler);
            }
        }

        private void dgPreview_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // The handler removes itself after its first call, so only the first generated row
            // gets the focus-and-edit behaviour of Row_Loaded.
            e.Row.Loaded += Row_Loaded;
            dgPreview.LoadingRow -= dgPreview_LoadingRow;
        }

        private void Row_Loaded(object sender, RoutedEventArgs e)
        {
            DataGridRow row = (DataGridRow)sender;
            // Detaches so later Loaded events of this row, for example after scrolling, do not
            // refocus it.
            row.Loaded -= Row_Loaded;
            // Puts the caret in the CantCM column and starts editing; if the helper returns no
            // cell, BeginEdit still acts on the grid's current cell.
            DataGridCell cell = DataGridHelper.GetCell(dgPreview, row, INDEX_COLUMN_CANTCM);
            if (cell != null)
            {
                cell.Focus();
            }
            dgPreview.BeginEdit();
        }

        private void btnOrdenCompra_Click(object sender, RoutedEventArgs e)
        {
            // Zero rows can be removed on request; declining keeps them and continues.
            if (existenRegistrosEnCero())
            {
                MessageBoxResult respuesta = MessageBox.Show("Existen Partidas en cero. ¿Desea quitar las partidas en cero?", "Fenix", MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (respuesta == MessageBoxResult.Yes)
                {
                    Asistente.quitarPartidasEnCero();
                }
            }

            // Checked after the optional removal, because removing the zero rows can leave the
            // list empty.
            if (Asistente.PreOrden.RegistrosSeleccionados.Count > 0)
            {
                PageMultiCompra page = new PageMultiCompra();
                page.Asistente = Asistente;
                NavigationService.Navigate(page);
            }
            else
            {
                MessageBox.Show("No se puede generar la orden por que no existen datos.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }

        private void btnReparticion_Click(object sender, RoutedEventArgs e)
        {
            // Unlike the purchase-order path, zero rows here block navigation entirely.
            if (existenRegistrosEnCero())
            {
                MessageBox.Show("Existen Partidas en cero.Asegurese de que las partidas tengan cantidades asignadas", "Fenix", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            else
            {
                PageReparticionMercancia page = new PageReparticionMercancia();
                page.Asistente = Asistente;
                NavigationService.Navigate(page);
            }
        }

        private void btnFilter_Click(object sender, RoutedEventArgs e)
        {
            if (Asistente.PreOrden.RegistrosSeleccionados?.Count > 0)
            {
                // The first filter freezes the current rows as the base set; later filters reuse
                // it.
                Cache = Cache ?? Asistente.PreOrden.RegistrosSeleccionados.ToList();
                DialogFilterPreOrden dialog = new DialogFilterPreOrden(filtros, Cache);
                dialog.Owner = Window.GetWindow(this);
                // Only an accepted dialog changes the grid and the remembered filters.
                if (dialog.ShowDialog() == true)
                {
                    applyFilters(dialog.Filtros);
                    filtros = dialog.Filtros;
                }
            }
            else
            {
                MessageBox.Show("No existe productos.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }

        private void applyFilters(ObservableCollection<FiltroPropiedadValor> filtrosPorColumna)
        {
            FilterSymbolController<PreOrdenFenix> filterController = FilterSymbolController<PreOrdenFenix>.getInstance();
            List<PreOrdenFenix> listaActual = new List<PreOrdenFenix>();
            // Copies the list so filtering never shrinks Cache itself.
            Cache.ForEach(registro => listaActual.Add(registro));

            // Filters are chained, each narrowing the previous result, so they combine as AND;
            // with no filters or no rows, the whole Cache is shown in its stored order.
            if (listaActual.Count >= 1 && filtrosPorColumna != null)
            {
                foreach (FiltroPropiedadValor filtro in filtrosPorColumna)
                {
                    listaActual = filterController.applyFilter(listaActual.ToList(), filtro.Symbol, filtro.PropName, filtro.PropValue);
                }
                listaActual = agruparYOrdenar(listaActual);
            }

            // Clearing and refilling keeps the same collection instance, so Asistente and the next
            // pages holding it see the filtered rows.
            Asistente.PreOrden.RegistrosSeleccionados.Clear();
            listaActual.ForEach(registro => Asistente.PreOrden.RegistrosSeleccionados.Add(registro));
            dgPreview.ItemsSource = Asistente.PreOrden.RegistrosSeleccionados;
        }

        private List<PreOrdenFenix> agruparYOrdenar(List<PreOrdenFenix> listaActual)
        {
            // Same result as sorting by Proveedor2 then Producto: rows (B,x), (A,z), (A,y) come
            // out as (A,y), (A,z), (B,x).
            listaActual = listaActual
                .OrderBy(r => r.Proveedor2)
                .GroupBy(r => r.Proveedor2)
                .Select(grupo => grupo.OrderBy(s => s.Producto))
                .SelectMany(grupo => grupo)
                .ToList();
            return listaActual;
        }

        private bool existenRegistrosEnCero()
        {
            // Exact float comparison, so only rows whose total is exactly 0 count.
            return Asistente.PreOrden.RegistrosSeleccionados.Any(r => r.CompraSugeridaTotalPZ == 0f);
        }

        private void btnSearchProveedor_Click(object sender, RoutedEventArgs e)
        {
            Button button = sender as Button;
            PreOrdenFenix registro = button.DataContext as PreOrdenFenix;
            // Five candidate suppliers from the row, offered in this order; the dialog starts with
            // Proveedor1 selected.
            string[] proveedores = new string[] { registro.Proveedor1, registro.ProveedorG, registro.ProveedorM1, registro.ProveedorM2, registro.ProveedorM3 };
            DialogSelectedProveedor dialog = new DialogSelectedProveedor(proveedores);
            dialog.Owner = Window.GetWindow(this);
            dialog.ProveedorSeleccionado = registro.Proveedor1;
            if (dialog.ShowDialog() == true)
            {
                // Set only on accept; this is the value the distribution page later reads from the
                // first row.
                registro.ProveedorSeleccionado = dialog.ProveedorSeleccionado;
            }
        }

        private void rbColors_Click(object sender, RoutedEventArgs e)
        {
            DialogColoresPorDepartamento dialog = new DialogColoresPorDepartamento();
            dialog.Owner = Window.GetWindow(this);
            dialog.ShowDialog();
        }

        private void rbSubtotales_Click(object sender, RoutedEventArgs e)
        {
            // Computed from the Asistente's current data before the dialog opens.
            List<SubtotalPorProveedor> subtotales = Asistente.createSubtotales();
            DialogSubtotalesPorProveedor dialog = new DialogSubtotalesPorProveedor();
            dialog.Subtotales = subtotales;
            dialog.Owner = Window.GetWindow(this);
            dialog.ShowDialog();
        }

        private void dgPreview_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            DataGrid grid = sender as DataGrid;
            PreOrdenFenix registro = grid.CurrentItem as PreOrdenFenix;
            int columnIndex = grid.CurrentCell.Column?.DisplayIndex ?? -1;

            // With no current row, every key is swallowed.
            if (registro == null)
            {
                e.Handled = true;
            }
            else if (e.Key == Key.Return)
            {
                // Row position is taken from the bound collection, which is the grid's
                // ItemsSource.
                int rowIndex = Asistente.PreOrden.RegistrosSeleccionados.IndexOf(registro);
                if (columnIndex == INDEX_COLUMN_CANTCM)
                {
                    DataGridHelper.SelectCellByIndex(dgPreview, rowIndex, INDEX_COLUMN_CANTCB);
                    e.Handled = true;
                }
                if (columnIndex == INDEX_COLUMN_CANTCB)
                {
                    DataGridHelper.SelectCellByIndex(dgPreview, rowIndex, INDEX_COLUMN_CANTFM);
                    e.Handled = true;
                }
                // On the last row, Enter in CantFM is left unhandled and falls through to the
                // grid's default handling.
                if (columnIndex == INDEX_COLUMN_CANTFM && rowIndex < dgPreview.Items.Count - 1)
                {
                    DataGridHelper.SelectCellByIndex(dgPreview, rowIndex + 1, INDEX_COLUMN_CANTCM);
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Raises PropertyChanged for the given property name, if anyone subscribed.
        /// </summary>
        public void notify(string propName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propName));
        }
    }
}
