/*
 * A window that loads point-of-sale records for a chosen day through ArsisController and lets the
 * user review them in dgPos and post a remission for that day. A search runs
 * controller.getRegistros inside a DialogProgress, which stores the results in registros and a
 * normalization text in resultNormalizacion. The callback then binds the grid, updates the counts
 * and totals, and enables remission generation only when no record has a negative Diferencia.
 * Other handlers consolidate rows by ProductID, filter by barcode, export to CSV, open previews,
 * and generate the remission. The date used for generation is fixed when the search runs, so a
 * search must come first.
 */
using Controller;
using Sylania.Helpers;
using Sylania.ViewModel;
using Microsoft.CSharp.RuntimeBinder;
using Microsoft.Win32;
using Model.Abstract;
using Model.Concrete;
using Model.Entities;
using Model.Shared;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Sylania.Zentedor
{
    /// <summary>
    /// Interaction logic for Arsis.xaml
    /// </summary>
    public partial class Arsis : Window
    {
        /// <summary>
        /// Created in Loaded, so no handler can use it before the window has loaded.
        /// </summary>
        private Controller.ArsisController controller;
        /// <summary>
        /// The list loaded by the last search; it stays null until then. Consolidation and
        /// filtering only change what the grid shows, not this field.
        /// </summary>
        private List<PosVsSae> registros;
        /// <summary>
        /// The date of the last search; it is used later for generation even if the picker has
        /// changed since.
        /// </summary>
        private DateTime day;
        /// <summary>
        /// Filled through the ref argument of getRegistros and shown by RegistrosNormalizados; it
        /// is null before the first search.
        /// </summary>
        private string resultNormalizacion;
        public Arsis()
        {
            InitializeComponent();
            Loaded += Arsis_Loaded;
        }

        private void Arsis_Loaded(object sender, RoutedEventArgs e)
        {
            var sqlConnDB = new TransactionSqlConnectionDB();
            // The repositories that take a connection all share the single sqlConnDB instance,
            // which is also passed to the controller itself.
            controller = new ArsisController(new SqlHistorialRemisionesRepository(), new SqlPosVsSaeRepository(), new SqlFolioRemisionRepository(sqlConnDB), new SqlTblControlRepository(sqlConnDB), new SqlClienteRepository(sqlConnDB), new SqlInfCliRepository(sqlConnDB), new SqlBitaRepository(sqlConnDB), new SqlRemisionRepository(sqlConnDB), new SqlProductoRemisionRepository(sqlConnDB), new SqlInveRepository(sqlConnDB), new SqlEsquemaRepository(), new SqlKardexRepository(sqlConnDB), new SqlConfiguracionRepository(), new SqlRemoteUpdaterExistenciasInventario(), new SqlRegistroHistorialInveRepository(sqlConnDB), new SqlRegistroHistorialMinveRepository(sqlConnDB), sqlConnDB);
            dpDay.SelectedDate = DateTime.Now;
            // Stays disabled until a search finds no negative differences.
            btnGenerarRemision.IsEnabled = false;
        }

        /*Carga los productos del día seleccionado */
        private void btnSearchPos_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Disabled again at the start of every search, so results from an earlier day
                // cannot be posted while a new load runs.
                btnGenerarRemision.IsEnabled = false;
                // If no date is selected, casting the null value throws InvalidOperationException,
                // which the catch below reports.
                day = (DateTime)dpDay.SelectedDate;
                DialogProgress dialog = new DialogProgress();

                dialog.Owner = Window.GetWindow(this);
                // The lambda writes straight into the fields, so the callback and later handlers
                // read the newly loaded list and normalization text.
                dialog.Action = () => registros = controller.getRegistros(day, ref resultNormalizacion).ToList();
                dialog.Callback = () =>
                {
                    dgPos.ItemsSource = registros;
                    // If registros is null, the interpolated count is empty and the text begins
                    // with a space.
                    labelNumReg.Content = $"{registros?.Count } Registro(s) cargado(s) con éxito.";
                    // Validation runs before totals, so the button state reflects this search
                    // before the confirmation message appears.
                    validarDiferencias();
                    setTotal();
                    MessageBox.Show($"{registros?.Count } Registro(s) cargado(s) con éxito.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Information);
                };
                dialog.ShowDialog();

            }
            catch (Exception ex)
            {
                MessageBox.Show($"Error al buscar ventas: {ex}", "FENIX", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnNormalizeNegatives_Click(object sender, RoutedEventArgs e)
        {
            RegistrosNormalizados registros_negativos = new RegistrosNormalizados(resultNormalizacion);
            registros_negativos.Owner = this;
            registros_negativos.ShowDialog();
        }

        private void setTotal()
        {
            // Totals cover the full loaded list, not the consolidated or filtered grid view. For
            // example, 2 units at 10.5 and 1 unit at 4 give 3.00 and 25.00, formatted with the
            // current culture.
            float unit = registros.Sum(r => r.Unit);
            float discountPrice = registros.Sum(r => r.DiscountPrice * r.Unit);
            txtCantidad.Text = unit.ToString("N2");
            txtTotalDiscountPrice.Text = discountPrice.ToString("N2");
        }

        private void validarDiferencias()
        {
            if (registros != null)
            {
                // A single negative difference disables generation. If registros is null, the
                // button keeps its current state.
                int countNegativos = registros.Where(r => r.Diferencia < 0).Count();
                if (countNegativos < 1)
                {
                    btnGenerarRemision.IsEnabled = true;
                }
                else
                {
                    btnGenerarRemision.IsEnabled = false;
                }
            }
        }

        private void btnExcel_Click(object sender, RoutedEventArgs e)
        {
            // If nothing has been searched yet, registros?.Count is null, the comparison is false,
            // and the click does nothing.
            if (registros?.Count > 0)
            {
                System.Windows.Forms.SaveFileDialog folder = new System.Windows.Forms.SaveFileDialog();
                folder.Filter = "Csv files (*.csv)|*.csv";
                if (folder.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    string path = folder.FileName;
                    DialogProgress dialog = new DialogProgress();
                    bool result = false;
                    dialog.Owner = Window.GetWindow(this);
                    // imprimir returns success as a bool; the callback reports it only after the
                    // dialog's action has finished.
                    dialog.Action = () => result = controller.imprimir(registros, path);
                    dialog.Callback = () =>
                    {
                        if (result)
                        {
                            MessageBox.Show("Reporte guardado con éxito", "Fenix", MessageBoxButton.OK, MessageBoxImage.Information);
                        }
                        else
                        {
                            MessageBox.Show("Error al generar reporte", "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                    };
                    dialog.ShowDialog();
                }
            }
        }

        private void dgPos_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Before the first search there is nothing to consolidate.
            if (registros == null) return;
            /*Agrupamos y sumamos las unidades de las coincidencias*/
            List<PosVsSae> grpPos = registros.GroupBy(p => p.ProductID).Select(g => agrupar(g)).ToList();
            // Two rows with ProductID 7 and Unit values 2 and 3 become one row with Unit 5; every
            // other field is copied from the first row of the group.
            dgPos.ItemsSource = grpPos;
            MessageBox.Show("Consolidado con éxito.", "FENIX", MessageBoxButton.OK, MessageBoxImage.Information);
        }

        private PosVsSae agrupar(IGrouping<int, PosVsSae> group)
        {
            PosVsSae pos = new PosVsSae();
            var consolidado = group.ToList();
            // Only Unit is summed; the price, cost and ticket fields of rows after the first are
            // dropped.
            pos.ID = group.First().ID;
            pos.IDT = group.First().IDT;
            pos.TicketID = group.First().TicketID;
            pos.TicketDate = group.First().TicketDate;
            pos.ProductID = group.First().ProductID;
            pos.ProductName = group.First().ProductName;
            pos.BarCode = group.First().BarCode;
            pos.Price = group.First().Price;
            pos.DiscountPrice = group.First().DiscountPrice;
            pos.TaxID = group.First().TaxID;
            pos.Unit = consolidado.Sum(x => x.Unit);
            pos.Exist = group.First().Exist;
            pos.ULT_COSTO = group.First().ULT_COSTO;
            pos.CreateDate = group.First().CreateDate;
            pos.costo_prom = group.First().costo_prom;
            pos.cveesqimp = group.First().cveesqimp;
            pos.precio1 = group.First().precio1;
            return pos;
        }

        private void btnGenerarRemision_Click(object sender, RoutedEventArgs e)
        {
            // Uses the date from the last search, not the date currently shown in the picker.
            DateTime selectedDate = day;

            // A remission already recorded for that date blocks a second one before any records
            // are checked.
            if (controller.remisionGenerada(selectedDate)) {
                MessageBox.Show($"Remision generada con éxito el dia {selectedDate.ToShortDateString()}. No se pueden generar remisiones duplicadas", "Fenix", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            if (registros != null && registros.Count > 0)
            {
                DialogProgress dialog = new DialogProgress();
                bool success = false;
                string errors = "";
                dialog.Owner = Window.GetWindow(this);
                // The full loaded list is sent, even if the grid currently shows consolidated or
                // filtered rows; any error text comes back through the ref argument.
                dialog.Action = () => success = controller.generarRemisionV2(registros, SingletonSession.Usuario, selectedDate, ref errors);
                dialog.Callback = () =>
                {
                    if (success)
                    {
                        /*Tomar la información que están en el dgv*/
                        registros = dgPos.ItemsSource as List<PosVsSae> ?? registros;
                        MessageBox.Show("Remisión generada con éxito", "Fenix", MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                    else
                    {
                        MessageBox.Show($"Error al realizar esta acción.\nError: {errors}", "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                };
                dialog.ShowDialog();
            }
            else
            {
                MessageBox.Show("No existen registros para generar la remision", "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void dgPos_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            DataGrid dg = sender as DataGrid;
            if (dg != null)
            {
                // When no row container exists for the selected index, dgr is null and Delete
                // passes through with no prompt.
                DataGridRow dgr = (DataGridRow)(dg.ItemContainerGenerator.ContainerFromIndex(dg.SelectedIndex));

                if (e.Key == Key.Delete && dgr != null && !dgr.IsEditing)
                {
                    MessageBoxResult result = MessageBox.Show("¿Desea eliminar las filas actuales?", "Fenix", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);

                    // Answering No marks the key handled and cancels the deletion; Yes leaves the
                    // key to the grid's own handling.
                    e.Handled = result == MessageBoxResult.No;
                }
            }
        }

        private void dgPos_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Re-runs the negative-difference check against registros on every selection change.
            validarDiferencias();
        }

        private void preview_Click(object sender, RoutedEventArgs e)
        {
            if (registros == null || !(registros.Count() > 0))
            {
                MessageBox.Show("No se puede generar la vista previa");
                return;
            }
            try
            {
                // The preview is built from the full loaded list, not from the grid's current
                // view.
                var productsRemision = controller.getProductosVistaPrevia(registros);
                ArsisVistaPreviaRemision vistaPreviaRemision = new ArsisVistaPreviaRemision(productsRemision);
                vistaPreviaRemision.ShowDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show($"Error: {ex}", "Fenix", MessageBoxButton.OK, MessageBoxImage.Error);
            }

        }

        private void previewNegativos_Click(object sender, RoutedEventArgs e)
        {
            //Productos negativos
            List<PosVsSae> pos = registros?.Where(p => p.Diferencia < 0).ToList();
            // Before any search pos is null, and the window opens with an empty grid.
            ArsisUnidadesNegativas arsisUnidadesNegativas = new ArsisUnidadesNegativas(pos);
            arsisUnidadesNegativas.ShowDialog();
        }

        private void previewPreciosNegativos_Click(object sender, RoutedEventArgs e)
        {
            //Productos negativos
            List<PosVsSae> pos = registros?.Where(p => p.DiscountPrice < 0).ToList();
            ArsisUnidadesNegativas arsisUnidadesNegativas = new ArsisUnidadesNegativas(pos);
            arsisUnidadesNegativas.ShowDialog();
        }

        private void btnFiltar_Click(object sender, RoutedEventArgs e)
        {
            // Clearing the text rebinds the full loaded list, which also undoes a consolidation.
            if (txtFiltrar.Text == "") { dgPos.ItemsSource = registros; }
            else
            {
                // The barcode must match exactly. The query runs again each time the grid
                // enumerates it, so it always uses the current text and list; before a search
                // there is no list, and the grid stays empty.
                var filtrados = registros?.Where(r => r.BarCode == txtFiltrar.Text);
                dgPos.ItemsSource = filtrados;
            }
        }
    }
}
