using System.Linq;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Sylania.Helpers
{
    /// <summary>
    /// Reaches the cells of a DataGrid by row and column display index, to move the focus and the editing to them.
    /// </summary>
    public static class DataGridHelper
    {
        /// <summary>The cell of the row in the column shown at that position; null when it is not realised.</summary>
        public static DataGridCell GetCell(DataGrid grid, DataGridRow row, int columnDisplayIndex)
        {
            DataGridColumn column = grid.Columns.FirstOrDefault(c => c.DisplayIndex == columnDisplayIndex);
            if (row == null || column == null)
                return null;
            DataGridCellsPresenter presenter = new VisualChildren<DataGridCellsPresenter>().Find(row).FirstOrDefault();
            return presenter?.ItemContainerGenerator.ContainerFromIndex(grid.Columns.IndexOf(column)) as DataGridCell;
        }

        /// <summary>Selects the row, focuses the cell and starts editing it; false when the cell can't be reached.</summary>
        public static bool SelectCellByIndex(DataGrid grid, int rowIndex, int columnDisplayIndex)
        {
            if (rowIndex < 0 || rowIndex >= grid.Items.Count)
                return false;
            grid.SelectedIndex = rowIndex;
            grid.ScrollIntoView(grid.Items[rowIndex]);
            grid.UpdateLayout();
            DataGridCell cell = GetCell(grid, grid.ItemContainerGenerator.ContainerFromIndex(rowIndex) as DataGridRow, columnDisplayIndex);
            if (cell == null)
                return false;
            cell.Focus();
            grid.BeginEdit();
            return true;
        }

        /// <summary>Focuses and selects the text of the TextBox of that name in the row.</summary>
        public static bool SelectTextboxInCellByNameTextBox(DataGrid grid, int rowIndex, string nombre)
        {
            if (rowIndex < 0 || rowIndex >= grid.Items.Count)
                return false;
            grid.ScrollIntoView(grid.Items[rowIndex]);
            grid.UpdateLayout();
            TextBox textBox = new VisualChildren<TextBox>().Find(grid.ItemContainerGenerator.ContainerFromIndex(rowIndex)).FirstOrDefault(t => t.Name == nombre);
            if (textBox == null)
                return false;
            textBox.Focus();
            textBox.SelectAll();
            return true;
        }
    }
}
