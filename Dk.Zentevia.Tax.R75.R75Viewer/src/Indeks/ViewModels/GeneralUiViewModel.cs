/*
 * Offers two UI-thread helpers: overriding the application-wide mouse cursor, and letting queued
 * dispatcher work run.
 */
using System;
using System.Windows.Input;
using System.Windows.Threading;

namespace Dk.Zentevia.Tax.R75.R75Viewer.Indeks.ViewModels
{
    internal class GeneralUiViewModel
    {
        internal virtual void SetMouseCursor(Cursor cursorOrNull)
        {
            Mouse.OverrideCursor = cursorOrNull;
        }

        internal void DoEvents()
        {
            // Invoking an empty action at Background priority returns only after higher-priority
            // queued work, such as rendering, has been processed.
            Dispatcher.CurrentDispatcher.Invoke(DispatcherPriority.Background, new Action(() => { }));
        }        
    }
}
