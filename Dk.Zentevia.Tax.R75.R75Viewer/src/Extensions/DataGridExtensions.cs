using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Dk.Zentevia.Tax.R75.R75Viewer.Extensions
{
    public static class DataGridExtensions
    {
        /// <summary>
        /// Returns null for a null row. Virtualized rows may have no cell presenter yet, so the
        /// grid scrolls to them and looks again. The column must be a valid index into
        /// grid.Columns.
        /// </summary>
        public static DataGridCell GetCell(this DataGrid grid, DataGridRow row, int column)
        {
            if (row != null)
            {
                var presenter = row.FindVisualChild<DataGridCellsPresenter>();

                if (presenter == null)
                {
                    grid.ScrollIntoView(row.Item, grid.Columns[column]);
                    presenter = row.FindVisualChild<DataGridCellsPresenter>();
                }

                return (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(column);
            }
            return null;
        }

        /// <summary>
        /// Returns null when the current item has no generated row or the current column is not in
        /// the grid.
        /// </summary>
        public static DataGridCell GetCurrentDataGridCell(this DataGrid grid)
        {
            DataGridCellInfo dataGridCellInfo = grid.CurrentCell;
            DataGridCell dataGridCell = null;

            DataGridRow dataGridRow = (DataGridRow)grid.ItemContainerGenerator.ContainerFromItem(dataGridCellInfo.Item);
            if (dataGridRow != null)
            {
                int columnIndex = grid.Columns.IndexOf(dataGridCellInfo.Column);
                if (columnIndex > -1)
                {
                    DataGridCellsPresenter presenter = dataGridRow.FindVisualChild<DataGridCellsPresenter>();
                    dataGridCell = presenter.ItemContainerGenerator.ContainerFromIndex(columnIndex) as DataGridCell;
                }
            }
            return dataGridCell;
        }
    }
}
