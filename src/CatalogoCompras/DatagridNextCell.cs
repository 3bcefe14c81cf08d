/*
 * Moves focus across a DataGrid row when Enter is pressed, following a caller-supplied ordered
 * list of column display indexes. When the current column is the last one in that list, it runs
 * the supplied add-product callback instead of moving.
 */
using Sylania.Helpers;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Sylania.CatalogoCompras
{
    public class DatagridNextCell
    {
        /// <summary>
        /// Ordered column display indexes that Enter steps through. The list is kept by reference,
        /// so later changes made by the caller alter the navigation.
        /// </summary>
        private List<int> FLUJO_FOCUS_DATAGRID;

        public DatagridNextCell(List<int> flujo)
        {
            this.FLUJO_FOCUS_DATAGRID = flujo;
        }

        public void Move(object sender, KeyEventArgs e, System.Action<object, RoutedEventArgs> btnAddProduct_Click)
        {
            if (e.Key == Key.Return)
            {
                // Every Return is marked handled, even in columns outside the list, so the grid
                // never applies its own Enter behaviour.
                e.Handled = true;
                DataGrid dg = (sender as DataGrid);
                // Yields -1 when there is no current column. That matches no entry unless the list
                // itself holds -1, so nothing moves.
                int currentColumnIndex = dg.CurrentCell.Column?.DisplayIndex ?? -1;
                int idx = dg.Items.IndexOf(dg.CurrentCell.Item);//row idx
                DataGridRow currentRow = dg.ItemContainerGenerator.ContainerFromIndex(idx) as DataGridRow;
                if (FLUJO_FOCUS_DATAGRID.Contains(currentColumnIndex))
                {
                    int index = FLUJO_FOCUS_DATAGRID.IndexOf(currentColumnIndex);
                    // Example: with list [2,4,5] and current column 5, index 2 equals Count-1, so
                    // the callback runs. At column 4, index 1 advances to column 5.
                    if (index >= (FLUJO_FOCUS_DATAGRID.Count - 1))
                    {
                        btnAddProduct_Click(this, e);// se ejecuta cuando se llega a la columna maxima del abanico
                    }
                    else
                    {
                        DataGridCell nextCell = DataGridHelper.GetCell(dg, currentRow, FLUJO_FOCUS_DATAGRID[++index]);
                        if (nextCell != null)
                        {
                            nextCell.IsSelected = true;
                            nextCell.Focus();
                            dg.BeginEdit();
                            dg.SelectedCells.Remove(dg.CurrentCell);
                        }
                    }
                }
            }
        }
    }
}
