using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace TACLibrary.Config
{
    /// <summary>
    /// The program's settings and the recents file, one instance per program.
    /// </summary>
    public class ConfigService
    {
        #region Private Fields

        /// <summary>
        /// The one instance
        /// </summary>
        private static readonly ConfigService _instance = new ConfigService();

        /// <summary>
        /// Reads and writes the recents file
        /// </summary>
        private readonly XmlSerializer _recentsSerializer = new XmlSerializer(typeof(List<RecentAnalysisResultFile>));

        #endregion

        #region Public Properties

        /// <summary>
        /// The one instance
        /// </summary>
        public static ConfigService Instance
        {
            get
            {
                return _instance;
            }
        }

        /// <summary>
        /// The recents file, an XML file in the program's folder under the user's application data
        /// </summary>
        public string RecentAnalysisResultsInfoFilePath { get; private set; }

        /// <summary>
        /// Where the Find dialog opens: the user's documents folder
        /// </summary>
        public string AnalysisResultsDirectory
        {
            get
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Config Service; creates the recents file's folder, which the view model's watcher needs
        /// </summary>
        private ConfigService()
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "TAC");
            Directory.CreateDirectory(folder);
            this.RecentAnalysisResultsInfoFilePath = Path.Combine(folder, "RecentAnalysisResults.xml");
        }

        #endregion

        #region Public Methods/Functions

        /// <summary>
        /// The entries of the recents file in file order; empty when there is no file yet
        /// </summary>
        public List<RecentAnalysisResultFile> GetListOfRecentAnalysisResults()
        {
            if (File.Exists(this.RecentAnalysisResultsInfoFilePath) == false)
            {
                return new List<RecentAnalysisResultFile>();
            }

            using (FileStream stream = File.OpenRead(this.RecentAnalysisResultsInfoFilePath))
            {
                return (List<RecentAnalysisResultFile>)this._recentsSerializer.Deserialize(stream);
            }
        }

        /// <summary>
        /// Drop the entries with this path, in any casing, and write the recents file back
        /// </summary>
        public void RemoveFromRecentAnalysisResults(string filePath)
        {
            List<RecentAnalysisResultFile> recents = GetListOfRecentAnalysisResults();
            recents.RemoveAll(x => string.Equals(x.FilePath, filePath, StringComparison.OrdinalIgnoreCase));

            using (FileStream stream = File.Create(this.RecentAnalysisResultsInfoFilePath))
            {
                this._recentsSerializer.Serialize(stream, recents);
            }
        }

        #endregion
    }
}
