using System.Linq;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Sylania.Helpers
{
    /// <summary>
    /// Reaches the cells of a DataGrid by row and column to focus or select them.
    /// </summary>
    public static class DataGridHelper
    {
        /// <summary>The cell of the row at the column's display index; null while it is not generated.</summary>
        public static DataGridCell GetCell(DataGrid dataGrid, DataGridRow row, int columnDisplayIndex)
        {
            if (row == null)
                return null;
            DataGridCellsPresenter presenter = new VisualChildren<DataGridCellsPresenter>().Find(row).FirstOrDefault();
            if (presenter == null)
            {
                row.ApplyTemplate();
                presenter = new VisualChildren<DataGridCellsPresenter>().Find(row).FirstOrDefault();
            }
            DataGridColumn column = dataGrid.Columns.FirstOrDefault(c => c.DisplayIndex == columnDisplayIndex);
            return column == null ? null : presenter?.ItemContainerGenerator.ContainerFromIndex(dataGrid.Columns.IndexOf(column)) as DataGridCell;
        }

        /// <summary>Makes the cell current and focuses it; false when the row or the cell does not exist.</summary>
        public static bool SelectCellByIndex(DataGrid dataGrid, int rowIndex, int columnIndex)
        {
            if (rowIndex < 0 || rowIndex >= dataGrid.Items.Count)
                return false;
            dataGrid.ScrollIntoView(dataGrid.Items[rowIndex]);
            dataGrid.UpdateLayout();
            DataGridCell cell = GetCell(dataGrid, dataGrid.ItemContainerGenerator.ContainerFromIndex(rowIndex) as DataGridRow, columnIndex);
            if (cell == null)
                return false;
            dataGrid.SelectedIndex = rowIndex;
            dataGrid.CurrentCell = new DataGridCellInfo(cell);
            return cell.Focus();
        }

        /// <summary>Focuses the text box of that name in the row, selecting its text.</summary>
        public static void SelectTextboxInCellByNameTextBox(DataGrid dataGrid, int rowIndex, string textBoxName)
        {
            if (rowIndex < 0 || rowIndex >= dataGrid.Items.Count)
                return;
            dataGrid.ScrollIntoView(dataGrid.Items[rowIndex]);
            dataGrid.UpdateLayout();
            TextBox textBox = new VisualChildren<TextBox>().Find(dataGrid.ItemContainerGenerator.ContainerFromIndex(rowIndex) as DataGridRow)
                                                           .FirstOrDefault(t => t.Name == textBoxName);
            textBox?.Focus();
            textBox?.SelectAll();
        }
    }
}
