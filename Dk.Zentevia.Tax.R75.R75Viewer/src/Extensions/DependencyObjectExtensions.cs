/*
 * Searches the WPF visual tree through VisualTreeHelper, recursing upward for the nearest ancestor
 * of a given type or downward for the first descendant of that type.
 */
using System.Windows;
using System.Windows.Media;

namespace Dk.Zentevia.Tax.R75.R75Viewer.Extensions
{
    public static class DependencyObjectExtensions
    {
        public static T FindVisualParent<T>(this DependencyObject child) where T : DependencyObject
        {
            DependencyObject parentObject = VisualTreeHelper.GetParent(child);

            if (parentObject == null) return null;

            // Returns the direct parent if it has the requested type, otherwise keeps climbing;
            // reaching the root returns null.
            T parent = parentObject as T ?? FindVisualParent<T>(parentObject);
            return parent;
        }

        public static T FindVisualChild<T>(this DependencyObject parent) where T : DependencyObject
        {
            T childType = null;
            var childCount = VisualTreeHelper.GetChildrenCount(parent);
            // Depth-first: each child's whole subtree is searched before the next sibling, and the
            // loop stops at the first match; childType is reset each pass so no match gives null.
            for (var i = 0; i < childCount; i++, childType = null)
            {
                var child = (Visual) VisualTreeHelper.GetChild(parent, i);
                childType = child as T;
                if (childType == null)                
                    childType = FindVisualChild<T>(child);
                if (childType != null)
                    break;
            }
            return childType;
        }
	}
}
