/*
 * Code-behind for the recent-results grid. A row double-click and the open button both run the
 * item's SelectFileCommand, which raises the item's OnSelected event. The open button is enabled
 * only while a row is selected.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ExistingAnalysisResults
{
    public partial class ExistingAnalysisResultsView : UserControl
    {
        public ExistingAnalysisResultsView()
        {
            InitializeComponent();
        }

        #region Private Class Methods

        /// <summary>
        /// Activate File On Row Double Click
        /// </summary>
        private void DataGridRow_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (sender != null && sender is FrameworkElement)
            {
                FrameworkElement el = sender as FrameworkElement;
                // The row's DataContext is the ExistingAnalysisResult item bound to it, so a row
                // bound to anything else is ignored.
                if (el.DataContext != null && el.DataContext is ExistingAnalysisResult)
                {
                    (el.DataContext as ExistingAnalysisResult).SelectFileCommand.Execute(null);
                }
            }
        }

        /// <summary>
        /// Enable Buttons Depending on Selection
        /// </summary>
        private void DataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (sender != null && sender is DataGrid)
            {
                DataGrid dataGrid = sender as DataGrid;
                // The button is disabled whenever nothing is selected, including after the list is
                // rebuilt.
                _openSelectedButton.IsEnabled = dataGrid.SelectedItem != null;
            }
        }

        /// <summary>
        /// Open Selected File
        /// </summary>
        private void OpenSelected_Click(object sender, RoutedEventArgs e)
        {
            // This repeats the enable check, because the click must not act without a selected
            // item.
            if (_dataGrid.SelectedItem != null && _dataGrid.SelectedItem is ExistingAnalysisResult)
            {
                (_dataGrid.SelectedItem as ExistingAnalysisResult).SelectFileCommand.Execute(null);
            }
        }

        #endregion
    }
}
