using System;

namespace TACLibrary.Config
{
    /// <summary>
    /// One entry of the recents file: an analysis result and what the grid shows of it.
    /// </summary>
    public class RecentAnalysisResultFile
    {
        #region Public Properties

        /// <summary>
        /// Analysis File Path
        /// </summary>
        public string FilePath { get; set; }

        /// <summary>
        /// When the file was last opened
        /// </summary>
        public DateTime LastOpened { get; set; }

        /// <summary>
        /// When the file was created
        /// </summary>
        public DateTime Created { get; set; }

        /// <summary>
        /// Array Type
        /// </summary>
        public string ArrayType { get; set; }

        /// <summary>
        /// Type of Analysis
        /// </summary>
        public string AnalysisType { get; set; }

        /// <summary>
        /// Factor Names
        /// </summary>
        public string FactorNames { get; set; }

        #endregion
    }
}
