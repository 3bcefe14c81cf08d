/*
 * A user control that shows the Registros list of inventory rows in a grid and turns that list
 * into document lines. Pressing Enter in the column at display index 9 moves the current cell down
 * one row, staying in that column. mostrarDiferencias and generarRemision both stop with a warning
 * unless every row has a FISICO value. generarRemision then splits the rows with AJUSTAR set: rows
 * with a negative DIF_PIEZAS become remission lines, and rows with a positive DIF_PIEZAS become
 * return lines, for a modal dialog. Registros must be assigned before the control loads.
 */
using Sylania.Helpers;
using Model.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace Sylania.InventarioRotativo
{
    /// <summary>
    /// Interaction logic for UCListaInventarioRotativo.xaml
    /// </summary>
    public partial class UCListaInventarioRotativo : UserControl
    {
        /// <summary>
        /// Display index of the column where Enter advances to the next row; it is also the column
        /// selected on the new row, so typing continues down one column.
        /// </summary>
        private int INDEX_COLUMN_END = 9;
        public UCListaInventarioRotativo()
        {
            InitializeComponent();
            // Binding waits for Loaded, so a Registros list assigned after construction but before
            // loading is still shown; replacing Registros after that does not rebind the grid.
            Loaded += UCListaInventarioRotativo_Loaded;
        }

        private void UCListaInventarioRotativo_Loaded(object sender, RoutedEventArgs e)
        {
            datagridInventarioRotativo.ItemsSource = Registros;
        }

        private void datagridInventarioRotativo_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // With no current cell the index is -1, which never matches INDEX_COLUMN_END, so the
            // key passes through untouched.
            int currentColumnIndex = datagridInventarioRotativo.CurrentCell.Column != null ? datagridInventarioRotativo.CurrentCell.Column.DisplayIndex : -1;
            var itemCurrent = datagridInventarioRotativo.CurrentCell.Item as Model.Entities.InventarioRotativo;
            if (e.Key == Key.Return)
            {
                if (itemCurrent != null && currentColumnIndex == INDEX_COLUMN_END)
                {
                    // The row's position in Registros is used directly as the row index to select.
                    int currentIndex = Registros.IndexOf(itemCurrent);
                    // Enter is marked handled before the bounds check, so on the last row it is
                    // swallowed and the cell stays where it is.
                    e.Handled = true;
                    // With 5 rows, Enter on index 3 selects index 4; on index 4 nothing moves.
                    if (currentIndex < Registros.Count - 1)
                    {
                        currentIndex++;
                        DataGridHelper.SelectCellByIndex(datagridInventarioRotativo, currentIndex, INDEX_COLUMN_END);
                    }
                }
                
            }
        }

        public void mostrarDiferencias()
        {
            if (!isFillRegistros()) {
                MessageBox.Show("Debe registrar las existencias fisicas para realizar esta acción.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            displayColumns();

        }

        private bool isFillRegistros()
        {
            // A list with no rows gives 0 here, so both actions go ahead with nothing to show or
            // post.
            int countNull = Registros.Where(p => !p.FISICO.HasValue).Count();

            return countNull == 0 ? true : false;
        }

        private void displayColumns()
        {
            // These indices are positions in the Columns collection, not display indices; column 9
            // is left unchanged.
            datagridInventarioRotativo.Columns[8].MaxWidth = 130d;
            datagridInventarioRotativo.Columns[10].MaxWidth = 130d;
            datagridInventarioRotativo.Columns[11].MaxWidth = 130d;
            datagridInventarioRotativo.Columns[12].MaxWidth = 130d;
        }

        public void generarRemision()
        {
            if (!isFillRegistros())
            {
                MessageBox.Show("Debe registrar las existencias fisicas para realizar esta acción.", "Fenix", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            displayRemision();
          
        }

        private void displayRemision()
        {
            SingleDocumentosInventarioRotativo dialog = new SingleDocumentosInventarioRotativo();
            dialog.PartidasDefaultRemision = getPartidasRemision();
            dialog.PartidasDefaultDevolucion = getPartidasDevolucion();
            // Owning the dialog with the host window keeps it in front of that window while the
            // modal call blocks.
            dialog.Owner = Window.GetWindow(this);
            dialog.ShowDialog();
        }

        private List<AltaFacturaRemisionSae_Partida> getPartidasRemision()
        {
            List<AltaFacturaRemisionSae_Partida> partidasRemision = new List<AltaFacturaRemisionSae_Partida>();

            // Only flagged rows with fewer pieces than expected qualify; negating the difference
            // makes the quantity positive, for example -3 becomes 3.
            List<Model.Entities.InventarioRotativo> productosAjustar = Registros.Where(p => p.AJUSTAR == true && p.DIF_PIEZAS < 0).ToList();

            foreach (var item in productosAjustar)
            {
                var partida = new AltaFacturaRemisionSae_Partida();
                partida.Producto = item.CVE_ART;
                partida.Cantidad = item.DIF_PIEZAS * -1;
                // Asignar is handed each line only after Producto and Cantidad are set.
                CatalogoFacturacion.AdapterProductoOrdenCompra.Asignar(partida);
                partidasRemision.Add(partida);
            }

            return partidasRemision;
        }

        private List<AltaFacturaDevolucionSae_Partida> getPartidasDevolucion()
        {
            List<AltaFacturaDevolucionSae_Partida> partidasDevolucion = new List<AltaFacturaDevolucionSae_Partida>();

            // Flagged rows with a positive difference go here unchanged; a difference of exactly 0
            // lands in neither list.
            List<Model.Entities.InventarioRotativo> productosAjustar = Registros.Where(p => p.AJUSTAR == true && p.DIF_PIEZAS > 0).ToList();

            foreach (var item in productosAjustar)
            {
                var partida = new AltaFacturaDevolucionSae_Partida();
                partida.Producto = item.CVE_ART;
                partida.Cantidad = item.DIF_PIEZAS;
                CatalogoFacturacion.AdapterProductoOrdenCompra.Asignar(partida);
                partidasDevolucion.Add(partida);
            }

            return partidasDevolucion;
        }
        /// <summary>
        /// Must be assigned before any validation or document action runs, because each of them
        /// queries it with LINQ.
        /// </summary>
        public List<Model.Entities.InventarioRotativo> Registros { get; set; }
    }
}
