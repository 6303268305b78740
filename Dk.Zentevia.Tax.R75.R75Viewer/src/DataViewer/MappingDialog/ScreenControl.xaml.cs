/*
 * Shows one screen's fields as a list that expands and collapses under a button labelled with the
 * screen's name and short name. The control implements IFeltSelector and raises the same five
 * events as MappingControl, so FeltDialog handles it alike. Items are Felt objects matched by
 * their ID. HideItems collapses the list, and FocusButton also selects the first field.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Dk.Zentevia.Tax.R75.Model.Felter;

namespace Dk.Zentevia.Tax.R75.R75Viewer.DataViewer.MappingDialog
{
    /// <summary>
    /// Interaction logic for ScreenControl.xaml
    /// </summary>
    public partial class ScreenControl : IFeltSelector
    {
        public ScreenControl(Screen screen)
        {
            InitializeComponent();
            ShowButton.Content = screen.Name + " (" + screen.ShortName + ")";
            // The key handler casts this source to List<Felt>, so screen.Felter must be that type
            // at run time.
            ItemsListView.ItemsSource = screen.Felter;
        }

        public void HideItems()
        {
            ItemsListView.Visibility = Visibility.Collapsed;
        }
        public void FocusButton()
        {
            ShowButton.Focus();
            // Selecting index 0 raises SelectionChanged and therefore SelectItem. Moving into a
            // screen with the arrow keys thus also updates the dialog's chosen field.
            ItemsListView.SelectedIndex = 0;
        }
        /// <summary>
        /// Try to locate the felt and return its location on the screen. If its not found, return an empty rect
        /// </summary>
        /// <param name="feltID"></param>
        /// <returns></returns>
        public Rect SelectFelt(string feltID)
        {
            // Each item is cast to Felt, so every item in Felter must be a Felt.
            foreach (Felt felt in ItemsListView.ItemsSource)
            {
                if (felt.ID == feltID)
                {
                    ItemsListView.SelectedValue = felt;
                    ItemsListView.Visibility = Visibility.Visible;
                    var index = ItemsListView.SelectedIndex;
                    if (index != -1)
                    {
                        // A null container means the row has not been generated, and Rect.Empty is
                        // returned although the field is selected.
                        var element = (ListViewItem)ItemsListView.ItemContainerGenerator.ContainerFromIndex(index);
                        if (element != null)
                        {
                            var bounds = VisualTreeHelper.GetDescendantBounds(element);
                            element.Focus();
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
        #region Event Handlers
        /// <summary>
        /// Toggles the list. Only opening raises ShowItems, so the dialog hides the other lists;
        /// closing raises nothing.
        /// </summary>
        void OnShowButtonClick(object sender, RoutedEventArgs e)
        {
            if (ItemsListView.Visibility != Visibility.Visible)
            {
                ItemsListView.Visibility = Visibility.Visible;
                if (ShowItems != null) ShowItems(this, new EventArgs());
            }
            else
            {
                ItemsListView.Visibility = Visibility.Collapsed;
            }
        }

        private void ItemsListView_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Same rerouting as MappingControl, so the wheel scrolls the outer area instead of
            // this list.
            e.Handled = true;
            // manually rerouting PreviewMouseWheel event
            var forward = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta) { RoutedEvent = MouseWheelEvent, Source = sender };
            (((Control)sender).Parent as UIElement).RaiseEvent(forward);
        }

        private void OnItemDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (SelectAndClose != null && ItemsListView.SelectedValue != null)
            {
                var item = ItemsListView.SelectedValue as Felt;
                SelectAndClose(item.ID);
            }
        }

        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (SelectItem != null && ItemsListView.SelectedValue != null)
            {
                var item = ItemsListView.SelectedValue as Felt;
                // Reports the Felt's ID, which FeltDialog stores as the current choice.
                SelectItem(item.ID);
            }
        }

        private void ItemsListView_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Up on the first field raises MoveUp, and Down on the last raises MoveDown. With an
            // empty list, SelectedIndex -1 equals Count - 1, so Down also raises MoveDown.
            if (e.Key == Key.Up && ItemsListView.SelectedIndex == 0)
            {
                if (MoveUp != null)
                {
                    MoveUp(this, new EventArgs());
                    e.Handled = true;
                }
            }
            else if ((e.Key == Key.Down && ItemsListView.SelectedIndex == ((System.Collections.Generic.List<Felt>)ItemsListView.ItemsSource).Count - 1) && MoveDown != null)
            {
                MoveDown(this, new EventArgs());
                e.Handled = true;
            }
        }

        #endregion
    }
}
