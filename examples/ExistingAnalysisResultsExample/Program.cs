using System;
using System.Windows;
using ExistingAnalysisResults;

namespace ExistingAnalysisResultsExample
{
    /// <summary>
    /// Hosts the tab in a window of its own, as the host program does.
    /// </summary>
    public static class Program
    {
        #region Public Methods/Functions

        /// <summary>
        /// Start
        /// </summary>
        [STAThread]
        public static void Main()
        {
            Application application = new Application();
            ExistingAnalysisResultsVM tab = new ExistingAnalysisResultsVM("Existing Analysis Results");
            Window window = new Window();
            window.Title = tab.TabName;
            window.Content = tab.View;
            window.Closed += (object sender, EventArgs e) => { tab.Dispose(); };
            tab.IsActive = true;
            application.Run(window);
        }

        #endregion
    }
}
