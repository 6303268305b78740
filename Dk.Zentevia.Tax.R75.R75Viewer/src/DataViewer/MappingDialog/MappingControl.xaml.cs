/*
 * Shows suggested field IDs for one DataElement. The list is built once in the constructor from
 * the first source that applies: a matcher element's ValidByRule, else its mapping set without
 * "SYS" fields, else ValidByRule. _mappedIDs drops IDs already listed. The control implements
 * IFeltSelector and raises the same five events as ScreenControl, so FeltDialog treats both alike.
 * Unlike ScreenControl, its button only expands the list and HideItems has no effect.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Dk.Zentevia.Tax.R75.Model.DataElementer;
using Dk.Zentevia.Tax.R75.Model.Felter;
using Dk.Zentevia.Tax.R75.Model.Mappings;
using System.Linq;

namespace Dk.Zentevia.Tax.R75.R75Viewer.DataViewer.MappingDialog
{
    /// <summary>
    /// Contract FeltDialog uses for every panel child. SelectFelt returns the item's screen
    /// rectangle, or Rect.Empty when the ID is not in that child's list.
    /// </summary>
    public interface IFeltSelector
    {
        Rect SelectFelt(string feltID);
        void HideItems();
        void FocusButton();
    }
    /// <summary>
    /// Receives the field ID of the selected or double-clicked item.
    /// </summary>
    public delegate void SelectItemHandler(string feltid);
    /// <summary>
    /// Interaction logic for MappingControl.xaml
    /// </summary>
    public partial class MappingControl : IFeltSelector
    {
        /// <summary>
        /// IDs already added to the list, used so that an ID appearing twice in a source is listed
        /// only once.
        /// </summary>
        readonly HashSet<string> _mappedIDs = new HashSet<string>();
        internal MappingControl(DataElement element)
        {
            InitializeComponent();
            ShowButton.Content = "Forslag";
            // For matcher elements the mapping set is not consulted at all, and only the
            // ValidByRule IDs are offered.
            if (element.IsMatcherElement)
            {
                var itemSource = new List<MappingItem>();
                foreach (var item in element.ValidByRule)
                {
                    if (!_mappedIDs.Contains(item))
                    {
                        _mappedIDs.Add(item);
                        itemSource.Add(new MappingItem(item));
                        HasElements = true;
                    }
                }
                // ItemsSource is a List<MappingItem>, and both SelectFelt and the key handler cast
                // it back to that type.
                ItemsListView.ItemsSource = itemSource;
            }
            else if (element != null && element.MappingSet != null && element.MappingSet.Mappings.Any(e => !e.Felt.StartsWith("SYS")))
            {
                var itemSource = new List<MappingItem>();
                // Fields starting with "SYS" are never offered, and a set of only those counts as
                // none, matching FeltDialog's check for a usable mapping set.
                foreach (var mapping in element.MappingSet.Mappings.Where(e => !e.Felt.StartsWith("SYS")))
                {
                    // Mappings without rules are always offered. A mapping with rules is offered
                    // only if its field is in ValidByRule. For example, a ruled mapping "A" with
                    // ValidByRule = {"B"} is skipped.
                    if (mapping.Rules.Any()) // vis kun sære mappings med regel, hvis den er valgt
                    {
                        if (!element.ValidByRule.Contains(mapping.Felt)) continue;
                    }
                    if (!_mappedIDs.Contains(mapping.Felt)) // der må ikke vises 2 gange
                    {
                        _mappedIDs.Add(mapping.Felt);
                        itemSource.Add(new MappingItem(mapping));
                        HasElements = true;
                    }
                }
                ItemsListView.ItemsSource = itemSource;
            }
            else if (element.ValidByRule.Count > 0)
            {
                // regler specificeret i datafilen <A token="1" /> skal gennemgås. Hver regel skal findes som felt.
                var itemSource = new List<MappingItem>();
                foreach (var item in element.ValidByRule)
                {
                    if (!_mappedIDs.Contains(item))
                    {
                        _mappedIDs.Add(item);
                        itemSource.Add(new MappingItem(item));
                        HasElements = true;
                    }
                }
                ItemsListView.ItemsSource = itemSource;
            }
        }
        /// <summary>
        /// Set to true by the first item added. It stays false when every candidate was filtered
        /// out or was a duplicate.
        /// </summary>
        public bool HasElements { get; private set; }
        /// <summary>
        /// Empty, so FeltDialog's hide calls never change this list's visibility.
        /// </summary>
        public void HideItems()
        {
        }
        public void FocusButton()
        {
            // Unlike ScreenControl, this does not select the first item.
            ShowButton.Focus();
        }

        /// <summary>
        /// Try to locate the felt and return its location on the screen. If its not found, return an empty rect
        /// </summary>
        /// <param name="feltID"></param>
        /// <returns></returns>
        public Rect SelectFelt(string feltID)
        {
            // Linear search by field ID. The cast requires ItemsSource to have been assigned as a
            // List<MappingItem>.
            foreach (var item in (List<MappingItem>)ItemsListView.ItemsSource)
            {
                if (item.Felt == feltID)
                {
                    ItemsListView.SelectedValue = item;
                    ItemsListView.Visibility = Visibility.Visible;
                    var index = ItemsListView.SelectedIndex;
                    if (index != -1)
                    {
                        // ContainerFromIndex returns null when no container has been generated for
                        // that index. In that case the item stays selected but Rect.Empty is
                        // returned.
                        var element = (ListViewItem)ItemsListView.ItemContainerGenerator.ContainerFromIndex(index);
                         if (element != null)
                        {
                            var bounds = VisualTreeHelper.GetDescendantBounds(element);
                            element.Focus();
                            // Container bounds are turned into screen coordinates so FeltDialog
                            // can map them into its own scroll area.
                            return new Rect(element.PointToScreen(bounds.TopLeft), bounds.Size);
                        }
                    }
                    return Rect.Empty;
                }
            }
            return Rect.Empty;
        }
        #region Events
        public event EventHandler ShowItems;
        public event SelectItemHandler SelectItem;
        public event SelectItemHandler SelectAndClose;
        public event EventHandler MoveUp;
        public event EventHandler MoveDown;
        #endregion

        /// <summary>
        /// Expands only. A second click leaves the list open. ShowItems lets the dialog hide the
        /// other lists.
        /// </summary>
        void OnShowButtonClick(object sender, RoutedEventArgs e)
        {
            if (ItemsListView.Visibility != Visibility.Visible)
            {
                ItemsListView.Visibility = Visibility.Visible;
                if (ShowItems != null) ShowItems(this, new EventArgs());
            }
        }
        private void ItemsListView_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // The list would otherwise consume the wheel. Marking it handled and raising a new
            // MouseWheel on the list's parent lets the event bubble up to the enclosing scroll
            // viewer.
            e.Handled = true;
            // manually rerouting PreviewMouseWheel event
            var forward = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta) { RoutedEvent = MouseWheelEvent, Source = sender };
            (((Control)sender).Parent as UIElement).RaiseEvent(forward);
        }

        private void OnItemDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (SelectAndClose != null && ItemsListView.SelectedValue != null)
            {
                var item = ItemsListView.SelectedValue as MappingItem;
                SelectAndClose(item.Felt);
            }
        }

        /// <summary>
        /// This also fires for selections made in code by SelectFelt, so the dialog's stored ID
        /// follows them.
        /// </summary>
        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (SelectItem != null && ItemsListView.SelectedValue != null)
            {
                var item = ItemsListView.SelectedValue as MappingItem;
                SelectItem(item.Felt);
            }
        }

        /// <summary>
        /// Up on the first item raises MoveUp, and Down on the last item raises MoveDown. With 4
        /// items, Down at index 3 hands focus to the next child. The key is marked handled only
        /// when an event was raised, so otherwise normal list navigation applies.
        /// </summary>
        private void ItemsListView_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Up && ItemsListView.SelectedIndex == 0)
            {
                if (MoveUp != null)
                {
                    MoveUp(this, new EventArgs());
                    e.Handled = true;
                }
            }
            else if ((e.Key == Key.Down && ItemsListView.SelectedIndex == ((List<MappingItem>)ItemsListView.ItemsSource).Count - 1) && MoveDown != null)
            {
                MoveDown(this, new EventArgs());
                e.Handled = true;
            }
        }
    }
}
