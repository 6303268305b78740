/*
 * Walks up the WPF visual tree from a cell until it reaches the enclosing DataGridRow, returning
 * null if there is none.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Dk.Zentevia.Tax.R75.R75Viewer.Extensions
{
    public static class DataGridCellExtensions
    {
		public static DataGridRow Row(this DataGridCell cell)
		{
			DependencyObject dep = cell;
			while ((dep != null) && !(dep is DataGridRow))
			{
				dep = VisualTreeHelper.GetParent(dep);
			}
			return (DataGridRow)dep;
		}
    }
}
