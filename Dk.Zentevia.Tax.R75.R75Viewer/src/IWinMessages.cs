/*
 * Contract for showing an error message box and returning the clicked button.
 */
using System.Windows;

namespace Dk.Zentevia.Tax.R75.R75Viewer
{
    internal interface IWinMessages
    {
        MessageBoxResult ShowError(string text, string caption);
    }
}
