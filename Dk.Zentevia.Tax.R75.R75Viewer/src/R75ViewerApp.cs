using System;
using System.Windows;

namespace Dk.Zentevia.Tax.R75.R75Viewer
{
    /// <summary>
    /// The program's WPF application. Program creates it and runs it with the main window; it has
    /// no start page and no resources of its own.
    /// </summary>
    internal class R75ViewerApp : Application
    {
        /// <summary>
        /// 1 after the export, 0 on "Annuller"; handed to the process when the application exits.
        /// </summary>
        public static int ExitCode { get; set; }

        public void InitializeComponent()
        {
        }

        protected override void OnExit(ExitEventArgs e)
        {
            e.ApplicationExitCode = ExitCode;
            Environment.ExitCode = ExitCode;
            base.OnExit(e);
        }
    }
}
