/*
 * Shows a sequence's data elements as editable rows in a grid and keeps their selection flags in
 * step with a header select-all checkbox. Populate must run first: it stores the element and fills
 * the grid, and the handlers below read that stored element. Mouse and key handlers steer focus
 * and selection so that one click or keystroke reaches the intended cell. The row checkboxes act
 * on whichever row is selected. Ctrl+Enter or a row button opens a field dialog whose result is
 * written back to the row.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Dk.Zentevia.Tax.R75.Model;
using Dk.Zentevia.Tax.R75.R75Viewer.DataViewer.MappingDialog;
using Dk.Zentevia.Tax.R75.R75Viewer.DataViewer.ViewModels;
using Dk.Zentevia.Tax.R75.R75Viewer.Extensions;

namespace Dk.Zentevia.Tax.R75.R75Viewer.DataViewer
{
    /// <summary>
    /// Interaction logic for SekvensViewer.xaml
    /// </summary>
    public partial class SekvensViewer : UserControl
    {
        /// <summary>
        /// Property name passed to the data element's OnChanged after the row checkbox changes.
        /// </summary>
        private const string DataElementValgtName = "Valgt";

        /// <summary>
        /// Property name passed to OnChanged after the override-warning checkbox changes.
        /// </summary>
        private const string DataElementOverrideWarningName = "OverrideWarning";

        private const int FaktorColumnIndex = 3;

        /// <summary>
        /// Header checkbox, captured in CheckBox_Initialized; it stays null until the header is
        /// created, and CheckAllCheckbox does nothing while it is null.
        /// </summary>
        private CheckBox _allCheckBox;

        /// <summary>
        /// Set by Populate; the select-all handlers and CheckAllCheckbox read its DataElementer.
        /// </summary>
        private SekvensIndholdElement _element;

        /// <summary>
        /// Text held when a TextBox gains focus, so Escape can put it back.
        /// </summary>
        private string _textBoxTextAtGotFocus;

        /// <summary>
        /// Turned off while CheckAllCheckbox sets the header state, so the Checked/Unchecked
        /// handlers do not then rewrite every element.
        /// </summary>
        private bool _allCheckBoxEnabled = true;

        public SekvensViewer()
        {
            InitializeComponent();
        }

        public void Populate(SekvensIndholdElement sekvensElement)
        {
            _element = sekvensElement;

            // Each data element is wrapped in the view row that ResolveViewOrNull picks for it.
            IEnumerable<SimpleViewRow> data =
                from dataElement in _element.DataElementer
                select SimpleViewRow.ResolveViewOrNull(dataElement);

            SequenceGrid.ItemsSource = new ObservableCollection<SimpleViewRow>(data);

            // Setting each of the first three widths to 1 and then back to Auto forces them to be
            // measured again for the new rows; assigning Auto while it is already Auto would not
            // change the property.
            for (var index = 0; index < 3; index++)
            {
                DataGridColumn column = SequenceGrid.Columns[index];
                column.Width = 1;
                column.Width = DataGridLength.Auto;
            }

            CheckAllCheckbox();
        }

        private void DataGridCell_PreviewMouseLeftButtonDown(
            object sender, MouseButtonEventArgs e)
        {
            var cell = sender as DataGridCell;
            DataGridRow row = cell.Row();

            if (!row.IsEditing)
            {
                // Clearing the selection first leaves the clicked row as the selected one; the
                // checkbox handlers depend on this, since they act on SelectedValue.
                SequenceGrid.SelectedIndex = -1;

                if (!row.IsFocused)
                {
                    row.Focus();
                }

                if (!row.IsSelected)
                {
                    row.IsSelected = true;
                }
            }

            if (!cell.IsEditing && !cell.IsFocused)
            {
                cell.Focus();
            }
        }

        private void DataGridCell_PreviewKeyDown(
            object sender, KeyEventArgs e)
        {
            var cell = sender as DataGridCell;
            if (cell.Column is DataGridTextColumn
                || cell.Column is DataGridTemplateColumn
                || cell.Column is DataGridCheckBoxColumn)
            {
                if (e.Key == Key.Space)
                {
                    DataGridRow row = cell.Row();
                    if (row.Item is SimpleViewRow)
                    {
                        var item = (SimpleViewRow)row.Item;
                        // A null Valgt marks a row without a selection flag; this check also
                        // matters because negating a null bool? gives null.
                        if (item.Valgt != null)
                        {
                            item.Valgt = !item.Valgt;
                        }
                    }

                    // Space is consumed here, even on rows without a flag, so the grid does not
                    // handle it too.
                    e.Handled = true;
                }
                else if (e.Key == Key.Enter
                         && e.KeyboardDevice.Modifiers == ModifierKeys.Control)
                {
                    var row = (SimpleViewRow)cell.Row().DataContext;
                    // Ctrl+Enter opens the dialog only where the field target is shown; for
                    // BeloebView that means the element is mapped.
                    if (row.TargetFeltVisibility
                        == System.Windows.Visibility.Visible)
                    {
                        ShowFeltDialog(row);
                    }
                }
            }
        }

        private void DataGridCell_PreviewTextInput(
            object sender, TextCompositionEventArgs e)
        {
            if (e.Text.Length == 0)
            {
                return;
            }

            // The Escape character is not treated as typing into the cell.
            if (e.Text[0] == (char)27)
            {
                return;
            }

            var textBox = (sender as DataGridCell).FindVisualChild<TextBox>();
            if (textBox != null)
            {
                // Only the first keystroke moves focus into the editor and selects its content;
                // later keystrokes find the TextBox already focused.
                if (!textBox.IsFocused)
                {
                    textBox.Focus();

                    textBox.SelectAll();
                }
            }
        }

        private void SequenceGrid_BeginningEdit(object sender, DataGridBeginningEditEventArgs e)
        {
            var element =
                (SimpleViewRow)SequenceGrid.GetCell(e.Row, e.Column.DisplayIndex).DataContext;
            // Blocks editing in the Faktor column when the row shows no factor or is read-only; the
            // column is found by display index, so moving a column changes which one is guarded.
            if (e.Column.DisplayIndex == FaktorColumnIndex)
            {
                if (!element.DisplayFactor || element.ReadOnly)
                {
                    e.Cancel = true;
                }
            }
        }

        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            var textBox = (TextBox)sender;
            this._textBoxTextAtGotFocus = textBox.Text;
        }

        private void TextBox_PreviewKeyDown(
            object sender, KeyEventArgs e)
        {
            var textBox = (TextBox)sender;

            DataGridCell cell = SequenceGrid.GetCurrentDataGridCell();

            // Up and Down move focus back to the cell and leave the key unhandled, so the key
            // still reaches the grid.
            if (e.Key == Key.Up)
            {
                cell.Focus();
            }

            if (e.Key == Key.Down)
            {
                cell.Focus();
            }

            if (e.Key == Key.Escape)
            {
                // Escape puts back the text from when the box gained focus, then leaves the
                // editor.
                textBox.Text = this._textBoxTextAtGotFocus;
                cell.Focus();
                e.Handled = true;
            }
        }

        public void CheckBoxChanged(object sender, RoutedEventArgs e)
        {
            // Depends on the clicked row having been selected in
            // DataGridCell_PreviewMouseLeftButtonDown; with no selected row, only the header state
            // is refreshed.
            var viewRow = SequenceGrid.SelectedValue as SimpleViewRow;
            if (viewRow != null)
            {
                viewRow.Valgt = ((CheckBox)sender).IsChecked;
                viewRow.DataElement.OnChanged(DataElementValgtName);
            }

            CheckAllCheckbox();
        }

        public void OverrideCheckBoxChanged(object sender, RoutedEventArgs e)
        {
            SimpleViewRow viewRow = SequenceGrid.SelectedValue as SimpleViewRow;
            if (viewRow != null)
            {
                viewRow.OverrideWarning = ((CheckBox)sender).IsChecked;
                viewRow.DataElement.OnChanged(DataElementOverrideWarningName);
            }

            CheckAllCheckbox();
        }

        private void ShowFeltDialog(SimpleViewRow row)
        {
            // Rows with a forced field, and read-only rows, never open the dialog.
            if (row.DataElement.ForceFelt)
            {
                return;
            }

            if (row.ReadOnly)
            {
                return;
            }

            var dialog = new FeltDialog(row.DataElement);
            dialog.Felt = row.Felt;
            var result = dialog.ShowDialog();
            // Only a true result, not false or null, writes the chosen field back; if the Felt
            // setter throws, the exception is swallowed and nothing else happens.
            if (result == true)
            {
                try
                {
                    row.Felt = dialog.Felt;
                }
                catch
                {
                    // ignored
                }
            }
        }

        private void FeltButtonClick(object sender, RoutedEventArgs e)
        {
            // The button's Tag carries the row it belongs to.
            var row = ((Button)sender).Tag as SimpleViewRow;
            ShowFeltDialog(row);
        }

        private void CheckAllCheckbox()
        {
            if (_allCheckBox != null)
            {
                // The result is true only when every element is selected, and false when the list
                // is empty. Example: with three elements where the second is unselected, the loop
                // stops at the second element and the header is unchecked.
                var check = false;

                foreach (var dataElement in _element.DataElementer)
                {
                    if (!dataElement.Valgt)
                    {
                        check = false;
                        break;
                    }

                    check = true;
                }

                _allCheckBoxEnabled = false;
                _allCheckBox.IsChecked = check;
                _allCheckBoxEnabled = true;
            }
        }

        private void AllCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            // Only a user click reaches this loop; the guard skips it when CheckAllCheckbox sets
            // the state.
            if (_allCheckBoxEnabled)
            {
                foreach (var dataElement in _element.DataElementer)
                {
                    dataElement.Valgt = true;
                }
            }
        }

        private void AllCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            if (_allCheckBoxEnabled)
            {
                foreach (var dataElement in _element.DataElementer)
                {
                    dataElement.Valgt = false;
                }
            }
        }

        private void CheckBox_Initialized(object sender, EventArgs e)
        {
            this._allCheckBox = sender as CheckBox;
        }
    }
}
