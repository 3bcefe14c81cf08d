using System.Linq;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Sylania.Helpers
{
    /// <summary>
    /// Reaches the cells of a DataGrid by row and column index.
    /// </summary>
    public static class DataGridHelper
    {
        /// <summary>
        /// The cell of a row at a column, scrolled into view if needed; null when the row is not realised.
        /// </summary>
        public static DataGridCell GetCell(DataGrid grid, DataGridRow row, int column)
        {
            if (row == null)
                return null;
            DataGridCellsPresenter presenter = new VisualChildren<DataGridCellsPresenter>().Find(row).FirstOrDefault();
            if (presenter == null)
            {
                row.ApplyTemplate();
                presenter = new VisualChildren<DataGridCellsPresenter>().Find(row).FirstOrDefault();
            }
            if (presenter == null)
                return null;
            var cell = presenter.ItemContainerGenerator.ContainerFromIndex(column) as DataGridCell;
            if (cell == null)
            {
                grid.ScrollIntoView(row.Item, grid.Columns[column]);
                cell = presenter.ItemContainerGenerator.ContainerFromIndex(column) as DataGridCell;
            }
            return cell;
        }

        /// <summary>
        /// Selects and focuses the cell at a row and column index, bringing the row into view first.
        /// </summary>
        public static void SelectCellByIndex(DataGrid grid, int rowIndex, int columnIndex)
        {
            if (rowIndex < 0 || rowIndex >= grid.Items.Count)
                return;
            grid.ScrollIntoView(grid.Items[rowIndex]);
            grid.UpdateLayout();
            DataGridCell cell = GetCell(grid, grid.ItemContainerGenerator.ContainerFromIndex(rowIndex) as DataGridRow, columnIndex);
            if (cell != null)
            {
                grid.SelectedCells.Clear();
                cell.IsSelected = true;
                cell.Focus();
            }
        }
    }
}
