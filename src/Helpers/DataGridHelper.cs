using System.Linq;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Sylania.Helpers
{
    /// <summary>Moves the keyboard focus of a DataGrid to one cell.</summary>
    public static class DataGridHelper
    {
        /// <summary>Selects and focuses the cell of the row and column; a row index out of range does nothing.</summary>
        public static void SelectCellByIndex(DataGrid grid, int rowIndex, int columnDisplayIndex)
        {
            if (rowIndex < 0 || rowIndex >= grid.Items.Count)
                return;
            object item = grid.Items[rowIndex];
            DataGridColumn column = grid.Columns.FirstOrDefault(c => c.DisplayIndex == columnDisplayIndex);
            grid.SelectedItem = item;
            grid.ScrollIntoView(item);
            grid.UpdateLayout();
            grid.CurrentCell = new DataGridCellInfo(item, column);
            var row = grid.ItemContainerGenerator.ContainerFromIndex(rowIndex) as DataGridRow;
            GetCell(grid, row, columnDisplayIndex)?.Focus();
        }

        /// <summary>The cell of the row in the column, or null while the row or its cells are not realised.</summary>
        public static DataGridCell GetCell(DataGrid grid, DataGridRow row, int columnIndex)
        {
            if (row == null)
                return null;
            var presenter = new VisualChildren<DataGridCellsPresenter>().Find(row).FirstOrDefault();
            return presenter?.ItemContainerGenerator.ContainerFromIndex(columnIndex) as DataGridCell;
        }
    }
}
