/*
 * Shows the data elements of one sequence element as editable rows in a DataGrid, and handles the
 * mouse, keyboard and focus behaviour of those rows. Populate filters the elements, wraps each one
 * in a SimpleViewRow, rebinds the grid and then syncs a select-all checkbox. The cell handlers
 * steer clicks and typing into the row and its text box. The text box handlers take a copy of the
 * text on focus and restore it on Escape, or when the row is invalid as focus leaves. The checkbox
 * handlers write Valgt or OverrideWarning to the selected row, while the select-all box writes
 * Valgt to every element.
 */
using Dk.Zentevia.Tax.R75.Model;
using Dk.Zentevia.Tax.R75.Model.DataElementer;
using Dk.Zentevia.Tax.R75.R75Viewer.DataViewer.MappingDialog;
using Dk.Zentevia.Tax.R75.R75Viewer.DataViewer.ViewModels;
using Dk.Zentevia.Tax.R75.R75Viewer.Extensions;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Dk.Zentevia.Tax.R75.R75Viewer.DataViewer
{
    /// <summary>
    /// Interaction logic for ReducedSekvensViewer.xaml
    /// </summary>
    public partial class ReducedSekvensViewer : UserControl
    {
        /// <summary>
        /// Set by CheckBox_Initialized. While it is null, CheckAllCheckbox does nothing.
        /// </summary>
        private CheckBox _allCheckBox;
        private bool _allCheckBoxEnabled = true;
        /// <summary>
        /// Assigned by Populate. The select-all logic reads and writes its full DataElementer list,
        /// not only the rows shown.
        /// </summary>
        private SekvensIndholdElement _element;
        /// <summary>
        /// One copy of the text is shared by all text boxes. It is filled on GotFocus and restored
        /// by the LostFocus and Escape paths.
        /// </summary>
        private string _textBoxTextAtGotFocus;


        public ReducedSekvensViewer()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A hidden element is always dropped. A visible empty element is kept only if it has
        /// visible slaves, and a visible non-empty element is always kept.
        /// </summary>
        private static bool IsDataElementOfInterest(DataElement e)
        {
            return !e.Hidden && (!e.IsEmpty || e.HasVisibleSlaves);
        }

        public void Populate(SekvensIndholdElement sekvensElement)
        {
            _element = sekvensElement;
            var dataElements = _element.DataElementer
                    .Where(IsDataElementOfInterest)
                    .Select(SimpleViewRow.ResolveViewOrNull);
            SequenceGrid.ItemsSource = new ObservableCollection<SimpleViewRow>(dataElements);

            foreach (var column in SequenceGrid.Columns)
            {
                // Switching an Auto column to a fixed width and back makes the grid size it again
                // for the newly bound rows.
                if (column.Width.IsAuto)
                {
                    // remmeber last width in Auto
                    column.Width = 1; // assign something else than Auto
                    column.Width = DataGridLength.Auto; // ...and assign back Auto
                }
            }
            CheckAllCheckbox();
        }

        private void DataGridCell_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Selection is cleared and then set to the clicked row, so SequenceGrid.SelectedValue,
            // which the checkbox handlers read, points at the row just clicked.
            var cell = (sender as DataGridCell);

            var row = cell.Row();
            if (!row.IsEditing)
            {
                // remove sekvens selection, when interacting with row
                SequenceGrid.SelectedIndex = -1;
                if (!row.IsFocused)
                    row.Focus();
                if (!row.IsSelected)
                    row.IsSelected = true;
            }
            if (!cell.IsEditing && !cell.IsFocused)
                cell.Focus();
        }

        private void DataGridCell_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            var cell = (sender as DataGridCell);
            if(null == cell)
                return;
            // Keys in any other column type are left to the DataGrid.
            if (!(cell.Column is DataGridTextColumn || cell.Column is DataGridTemplateColumn || cell.Column is DataGridCheckBoxColumn))
                return;


            // Space toggles Valgt only when it has a value. It is marked handled even when nothing
            // toggles, so the grid does not act on it as well.
            if (e.Key == Key.Space)
            {
                var viewRow =  cell.Row().Item as SimpleViewRow;
                if (null != viewRow && viewRow.Valgt != null)
                    viewRow.Valgt = !viewRow.Valgt.Value;
                e.Handled = true;
            }
            else if (e.Key == Key.Return && e.KeyboardDevice.Modifiers == ModifierKeys.Control)
            {
                var viewRow = (SimpleViewRow)cell.Row().DataContext;
                if (viewRow.TargetFeltVisibility == Visibility.Visible)
                {
                    ShowFeltDialog(viewRow);
                }
            }
        }

        private void DataGridCell_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (e.Text.Length == 0)
                return;

            // Ignore the escapekey key
            if (e.Text[0] == 27)
                return;

            // Typing into a cell of an editable row moves focus into its TextBox and selects the
            // whole content. Read-only rows are left alone.
            var cell = (sender as DataGridCell);
            var row = cell.Row().Item as SimpleViewRow;
            if (null != row && row.ReadOnly)
                return;

            // Move focus to the text box and select its content
            var textBox = cell.FindVisualChild<TextBox>();
            if (null != textBox && !textBox.IsFocused)
            {
                textBox.Focus();
                textBox.SelectAll();
            }
        }

        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            var textBox = (TextBox)sender;
            _textBoxTextAtGotFocus = textBox.Text;
        }

        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            var textBox = (TextBox)sender;

            var row = textBox.DataContext as SimpleViewRow;
            // On leaving an invalid row, the text goes back to the copy taken at GotFocus. A row
            // whose Certainty is -1 is first reverted to its original, and RevertIfInvalid runs in
            // both cases.
            if (null != row && !row.IsValid)
            {
                textBox.Text = _textBoxTextAtGotFocus;
                if (row.Certainty == -1)
                {
                    row.RevertToOriginal();
                }
                row.RevertIfInvalid();
            }
        }

        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            var textBox = (TextBox)sender;
            // Up and Down give focus back to the grid's current cell without marking the key
            // handled. Escape also restores the copied text and stops the key there.
            var cell = SequenceGrid.GetCurrentDataGridCell();
            switch (e.Key)
            {
                case Key.Up: cell.Focus(); break;
                case Key.Down: cell.Focus(); break;
                case Key.Escape:
                    textBox.Text = _textBoxTextAtGotFocus;
                    cell.Focus();
                    e.Handled = true;
                    break;
            }
        }

        public void CheckBoxChanged(object sender, RoutedEventArgs e)
        {
            // Acts on the row the mouse handler selected, raises the element's change notification
            // by property name, then syncs the select-all box.
            var viewRow = SequenceGrid.SelectedValue as SimpleViewRow;
            if (null != viewRow)
            {
                viewRow.Valgt = ((CheckBox) sender).IsChecked;
                viewRow.DataElement.OnChanged("Valgt");
            }
            CheckAllCheckbox();
        }
        public void OverrideCheckBoxChanged(object sender, RoutedEventArgs e)
        {
            var viewRow = SequenceGrid.SelectedValue as SimpleViewRow;
            if (null != viewRow)
            {
                viewRow.OverrideWarning = ((CheckBox)sender).IsChecked;
                viewRow.DataElement.OnChanged("OverrideWarning");
            }
            CheckAllCheckbox();
        }

        private void SequenceGrid_BeginningEdit(object sender, DataGridBeginningEditEventArgs e)
        {
            var row = (SimpleViewRow) SequenceGrid.GetCell(e.Row, e.Column.DisplayIndex).DataContext;
            // The check uses DisplayIndex, so it follows whichever column is displayed fourth.
            // Edits in every other column are never cancelled here.
            switch (e.Column.DisplayIndex)
            {
                case 3: // Multiplicering
                    if (!row.DisplayFactor || row.ReadOnly || !row.FactorEditable)
                        e.Cancel = true;
                    break;
            }
        }

        private static void ShowFeltDialog(SimpleViewRow row)
        {
            if (!row.DataElement.ForceFelt && !row.ReadOnly)
            {
                var dialog = new FeltDialog(row.DataElement) { Felt = row.Felt };
                var result = dialog.ShowDialog();
                // ShowDialog returns a nullable bool, so a null result counts as cancelled. Any
                // exception raised while assigning Felt is discarded.
                if (result ?? false)
                {
                    try
                    {
                        row.Felt = dialog.Felt;
                    }
                    catch
                    {
                    }
                }
            }
        }

        private void FeltButtonClick(object sender, RoutedEventArgs e)
        {
            // The button's Tag carries the row it belongs to.
            ShowFeltDialog(((Button)sender).Tag as SimpleViewRow);
        }

        private void CheckAllCheckbox()
        {
            if (null == _allCheckBox)
                return;
            // TrueForAll is true for an empty list, so with no elements the box shows as checked.
            var check = _element.DataElementer.TrueForAll(x => x.Valgt);
            // Clearing the flag makes the Checked and Unchecked handlers return early, so syncing
            // the box does not write Valgt back to every element.
            _allCheckBoxEnabled = false;
            _allCheckBox.IsChecked = check;
            _allCheckBoxEnabled = true;
        }

        private void AllCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            if (!_allCheckBoxEnabled)
                return;
            // Sets Valgt on every element, including the hidden or empty ones that Populate left
            // out of the grid.
            foreach (var dataElement in _element.DataElementer)
                dataElement.Valgt = true;      
        }

        private void AllCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!_allCheckBoxEnabled)
                return;
            foreach (var dataElement in _element.DataElementer)
                dataElement.Valgt = false;   
        }
        private void CheckBox_Initialized(object sender, EventArgs e)
        {
            _allCheckBox = sender as CheckBox;
        }
    }
}
