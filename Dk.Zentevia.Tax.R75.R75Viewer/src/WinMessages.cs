/*
 * Shows an error text and caption in a modal message box with an OK button and an error icon, and
 * returns the button pressed.
 */
using System.Windows;
using Dk.Zentevia.Tax.R75.R75Viewer.Properties;

namespace Dk.Zentevia.Tax.R75.R75Viewer
{
    internal class WinMessages : IWinMessages
    {
        public MessageBoxResult ShowError(string text, string caption)
        {
            return MessageBox.Show(text, caption, MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }
}
