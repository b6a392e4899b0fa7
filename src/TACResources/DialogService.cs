using System.Windows;

namespace TACResources
{
    /// <summary>
    /// Buttons a message shows; each value equals the MessageBoxButton of the same name.
    /// </summary>
    public enum DialogButton
    {
        /// <summary>
        /// OK button only
        /// </summary>
        OK = MessageBoxButton.OK
    }

    /// <summary>
    /// Shows messages to the user, one instance per program.
    /// </summary>
    public class DialogService
    {
        #region Private Fields

        /// <summary>
        /// The one instance
        /// </summary>
        private static readonly DialogService _instance = new DialogService();

        #endregion

        #region Public Properties

        /// <summary>
        /// The one instance
        /// </summary>
        public static DialogService Instance
        {
            get
            {
                return _instance;
            }
        }

        #endregion

        #region Public Methods/Functions

        /// <summary>
        /// Show a message box with the given text, caption and button
        /// </summary>
        public void ShowMessage(string message, string caption, DialogButton button)
        {
            MessageBox.Show(message, caption, (MessageBoxButton)button);
        }

        #endregion
    }
}
