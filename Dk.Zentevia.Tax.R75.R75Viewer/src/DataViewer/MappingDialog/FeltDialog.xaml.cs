/*
 * Builds a modal picker for a field ID. MainPanel holds an optional suggestion list
 * (MappingControl) on top, then one ScreenControl for each screen in FeltManager.Current whose
 * ShortName is not "SYS". Each child gets the same five handlers. Opening one list hides the
 * others, arrow keys at a list's edge move focus to the next child, and any selection updates the
 * felt field. On Loaded the stored felt is selected again and scrolled into view. The caller reads
 * the result from Felt once DialogResult has been set.
 */
using System;
using System.Linq;
using System.Windows;
using Dk.Zentevia.Tax.R75.Model.DataElementer;
using Dk.Zentevia.Tax.R75.Model.Felter;

namespace Dk.Zentevia.Tax.R75.R75Viewer.DataViewer.MappingDialog
{
    /// <summary>
    /// Interaction logic for FeltDialog.xaml
    /// </summary>
    public partial class FeltDialog
    {
        /// <summary>
        /// True only when a mapping set exists and at least one of its mappings has a Felt not
        /// starting with "SYS". For example, a set holding only "SYS1" and "SYS2" gives false.
        /// </summary>
        static bool HasValidMappingSet(DataElement dataElement)
        {
            return dataElement.MappingSet != null && dataElement.MappingSet.Mappings.Count(e => !e.Felt.StartsWith("SYS")) > 0;
        }
        internal FeltDialog(DataElement dataElement)
        {
            InitializeComponent();
            // if element is matcherElement, is mapped or has rules, show mapping dialog
            if (dataElement.IsMatcherElement || HasValidMappingSet(dataElement) || dataElement.ValidByRule.Count > 0)
            {
                // The suggestion list can still come out empty even when the test above passed.
                // For example, every non-"SYS" mapping might carry rules that ValidByRule does not
                // name. HasElements keeps such an empty list out of the panel.
                var mapping = new MappingControl(dataElement);
                if (mapping.HasElements)
                {
                    mapping.ShowItems += OnShowItems;
                    mapping.SelectItem += OnSelectItem;
                    mapping.SelectAndClose += OnSelectAndClose;
                    mapping.MoveUp += OnMoveUp;
                    mapping.MoveDown += OnMoveDown;
                    MainPanel.Children.Add(mapping);
                }
            }
            // create a feltscreen dialog for each feltscreen in Manager
            foreach (var screen in FeltManager.Current.Screens)
            {
                // Screens with ShortName "SYS" are never offered, in line with the "SYS" filtering
                // of mappings.
                if (screen.ShortName != "SYS")
                {
                    var screenDialog = new ScreenControl(screen);
                    screenDialog.ShowItems += OnShowItems;
                    screenDialog.SelectItem += OnSelectItem;
                    screenDialog.SelectAndClose += OnSelectAndClose;
                    screenDialog.MoveUp += OnMoveUp;
                    screenDialog.MoveDown += OnMoveDown;
                    MainPanel.Children.Add(screenDialog);
                }
            }
            // Selection and scrolling wait for Loaded so that the children are in the visual tree
            // when SelectFelt measures item positions.
            Loaded += FeltDialog_Loaded;
        }

        #region Properties 

        /// <summary>
        /// Backing field for the chosen ID. The selection handlers write it directly rather than
        /// through the Felt setter, so a user's selection does not trigger SelectFelt on every
        /// child again.
        /// </summary>
        string felt;
        public string Felt
        {
            get { return felt; }
            set
            {
                felt = value;
                // The loop casts each child to IFeltSelector, so every control added to MainPanel
                // must implement it or the loop throws InvalidCastException. A child that lacks
                // the ID returns Rect.Empty and stays as it was.
                foreach (IFeltSelector child in MainPanel.Children)
                {
                    child.SelectFelt(felt);
                }
            }
        }
        #endregion
        #region Events
        private void OnMoveUp(object sender, EventArgs e)
        {
            // Sender is the child that raised MoveUp. At index 0 there is no child above it, so
            // nothing happens.
            var index = MainPanel.Children.IndexOf((UIElement)sender);
            if (index > 0) ((IFeltSelector)MainPanel.Children[index - 1]).FocusButton();
        }

        private void OnMoveDown(object sender, EventArgs e)
        {
            var index = MainPanel.Children.IndexOf((UIElement)sender);
            // With 3 children and the sender at index 2, 3 < 3 fails and focus stays put.
            if (index + 1 < MainPanel.Children.Count) ((IFeltSelector)MainPanel.Children[index + 1]).FocusButton();
        }

        private void FeltDialog_Loaded(object sender, RoutedEventArgs e)
        {
            // make sure all items are hidden initially
            foreach (IFeltSelector child in MainPanel.Children)
            {
                // MappingControl's HideItems is empty, so only screen lists are collapsed here.
                child.HideItems();
            }
            // find the selected felt and move the scroll view to it.
            foreach (IFeltSelector child in MainPanel.Children)
            {
                // The first child that finds the ID wins, and the break below stops later children
                // from also selecting it.
                var feltpos = child.SelectFelt(felt);
                if (feltpos != Rect.Empty)
                {
                    // SelectFelt returns screen coordinates, so the top-left is mapped back into
                    // ScrollView's own coordinates before comparing.
                    feltpos = new Rect(ScrollView.PointFromScreen(feltpos.TopLeft), feltpos.Size);
                    if (feltpos.Bottom > ScrollView.ActualHeight + ScrollView.VerticalOffset)
                    {
                        // Places the item's bottom at about two-thirds of the viewport. With
                        // ActualHeight 300 and Bottom 500, the offset is 500 - 201 = 299.
                        ScrollView.ScrollToVerticalOffset(feltpos.Bottom - ScrollView.ActualHeight * .67);
                    }
                    break;
                }
            }
        }

        void OnSelectItem(string selectedFelt)
        {
            // A null ID, as from a cleared selection, leaves the previous choice in place.
            if (selectedFelt != null) felt = selectedFelt;
        }
        void OnSelectAndClose(string selectedFelt)
        {
            if (selectedFelt != null)
            {
                felt = selectedFelt;
                DialogResult = true;
                Close();
            }
        }
        /// <summary>
        /// The sender is skipped so that the list that just opened stays visible.
        /// </summary>
        void OnShowItems(object sender, EventArgs e)
        {
            // hide other items
            foreach (IFeltSelector child in MainPanel.Children)
            {
                if (child != sender) child.HideItems();
            }
        }
        void OnCancelClick(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult ends a dialog opened with ShowDialog. On OK, Felt holds the
            // last selection made.
            DialogResult = false;
        }
        void OnOKClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
        #endregion
    }
}
