using System;
using System.IO;
using System.Windows.Input;
using TACLibrary;
using TACResources;

namespace ExistingAnalysisResults
{
    /// <summary>
    /// One row in the recents grid; it raises events for open and remove, and the owning view model
    /// decides what they do.
    /// </summary>
    public class ExistingAnalysisResult
    {
        #region Private Fields

        #region Events

        /// <summary>
        /// On Selected Event
        /// </summary>
        public event System.EventHandler OnSelected;

        /// <summary>
        /// On Request Remove Event
        /// </summary>
        public event System.EventHandler OnRequestRemove;

        #endregion

        #endregion

        #region Public Properties

        /// <summary>
        /// Analysis File Path
        /// </summary>
        public string FilePath { get; private set; }

        /// <summary>
        /// Name (just file name)
        /// </summary>
        public string Name
        {
            get
            {
                // Shows only the file name; FilePath keeps the full path used for opening, removal
                // and Explorer.
                return Path.GetFileName(this.FilePath);
            }
        }

        /// <summary>
        /// Array Type
        /// </summary>
        public string ArrayType { get; private set; }

        /// <summary>
        /// Last accessed time
        /// </summary>
        public DateTime LastAccessed { get; private set; }

        /// <summary>
        /// LastAccessed as a string
        /// </summary>
        public string LastAccessedString
        {
            get
            {
                // Formatted with the current culture's default date and time pattern.
                return this.LastAccessed.ToString();
            }
        }

        /// <summary>
        /// Created time
        /// </summary>
        public DateTime Created { get; private set; }

        /// <summary>
        /// Created as a string
        /// </summary>
        public string CreatedString
        {
            get
            {
                return this.Created.ToString();
            }
        }

        /// <summary>
        /// Type of Analysis
        /// </summary>
        public string AnalysisType { get; private set; }

        /// <summary>
        /// Factor Names
        /// </summary>
        public string FactorNames { get; private set; }

        /// <summary>
        /// Select File Command
        /// </summary>
        public ICommand SelectFileCommand { get; private set; }

        /// <summary>
        /// Remove File from Recents
        /// </summary>
        public ICommand RequestRemoveCommand { get; private set; }

        /// <summary>
        /// Open File's Location In Explorer Command
        /// </summary>
        public ICommand OpenInExplorerCommand { get; private set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Existing Analysis Info
        /// </summary>
        public ExistingAnalysisResult(string filePath, DateTime lastAccessed, DateTime created, string arrayType, string analysisType, string factorNames)
        {
            this.FilePath = filePath;
            this.LastAccessed = lastAccessed;
            this.Created = created;
            this.ArrayType = arrayType;
            this.AnalysisType = analysisType;
            this.FactorNames = factorNames;

            // Commands ignore their parameter, so both the grid buttons and the code-behind can
            // Execute them with null.
            this.SelectFileCommand = new GenericCommand<object>((object param) => { Select(); });
            this.RequestRemoveCommand = new GenericCommand<object>((object param) => { RequestRemove(); });
            this.OpenInExplorerCommand = new GenericCommand<object>((object param) => { OpenInExplorer(); });
        }

        #endregion

        #region Public Methods/Functions

        /// <summary>
        /// Select
        /// </summary>
        private void Select()
        {
            // With no subscriber attached, selecting does nothing.
            if (this.OnSelected != null)
            {
                this.OnSelected(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Remove From Recents Request
        /// </summary>
        private void RequestRemove()
        {
            if (this.OnRequestRemove != null)
            {
                this.OnRequestRemove(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Open File's Location in Explorer
        /// </summary>
        private void OpenInExplorer()
        {
            // Receives a single-item array holding this file's full path.
            Utils.OpenFilesOrFoldersInExplorer(new string[] { this.FilePath });
        }

        #endregion
    }
}
