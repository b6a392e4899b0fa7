using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using TACLibrary;
using Xunit;

namespace ExistingAnalysisResults.Tests
{
    /// <summary>
    /// The open and Explorer jobs, through the row and Utils as the view model joins them, reaching
    /// the stand-ins built beside the tests.
    /// </summary>
    public class OtherProgramsTests
    {
        #region Private Fields

        /// <summary>
        /// Where the stand-ins append what they did
        /// </summary>
        private static readonly string StubLog = Path.Combine(Path.GetTempPath(), "tac-stubs-" + Guid.NewGuid().ToString("N") + ".log");

        #endregion

        #region Constructor

        /// <summary>
        /// Tells the stand-ins where to log, and finds explorer.exe beside the tests
        /// </summary>
        static OtherProgramsTests()
        {
            Environment.SetEnvironmentVariable("TAC_STUB_LOG", StubLog);
            Environment.SetEnvironmentVariable("PATH", AppDomain.CurrentDomain.BaseDirectory + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));
        }

        #endregion

        #region Tests

        /// <summary>
        /// Selecting a row whose path has a space starts the viewer on that very file, and its
        /// Exited event is raised when it ends
        /// </summary>
        [Fact]
        public void SelectOpensTheFileInTheViewer()
        {
            string filePath = NewAnalysisResultFile(new byte[] { 1, 2, 3, 4, 5 });
            ExistingAnalysisResult row = NewRow(filePath);
            Process viewer = null;
            ManualResetEvent exited = new ManualResetEvent(false);
            row.OnSelected += (object sender, EventArgs e) =>
            {
                viewer = Utils.StartTACViewer2((sender as ExistingAnalysisResult).FilePath);
                viewer.Exited += (object s, EventArgs a) => { exited.Set(); };
            };

            row.SelectFileCommand.Execute(null);

            Assert.NotNull(viewer);
            Assert.True(viewer.WaitForExit(60000));
            Assert.True(exited.WaitOne(10000));
            Assert.Equal(0, viewer.ExitCode);
            Assert.Contains(filePath + "\t5", File.ReadAllLines(StubLog));
        }

        /// <summary>
        /// Show in Explorer selects exactly the row's file in its folder
        /// </summary>
        [Fact]
        public void OpenInExplorerSelectsTheRowsFile()
        {
            string filePath = NewAnalysisResultFile(new byte[] { 1 });
            ExistingAnalysisResult row = NewRow(filePath);

            row.OpenInExplorerCommand.Execute(null);

            string expected = Path.GetDirectoryName(filePath) + "\t" + Path.GetFileName(filePath);
            for (int i = 0; i < 600 && (File.Exists(StubLog) == false || File.ReadAllLines(StubLog).Contains(expected) == false); i++)
            {
                Thread.Sleep(100);
            }
            Assert.Contains(expected, File.ReadAllLines(StubLog));
        }

        #endregion

        #region Private Methods/Functions

        /// <summary>
        /// A new analysis result file, in a folder whose name has a space
        /// </summary>
        private static string NewAnalysisResultFile(byte[] content)
        {
            string folder = Path.Combine(Path.GetTempPath(), "tac results " + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string filePath = Path.Combine(folder, "Plate 1.tacx");
            File.WriteAllBytes(filePath, content);
            return filePath;
        }

        /// <summary>
        /// A row for a file, as Refresh makes it
        /// </summary>
        private static ExistingAnalysisResult NewRow(string filePath)
        {
            return new ExistingAnalysisResult(filePath, DateTime.Now, DateTime.Now, "Expression", "Gene Level", "Treatment");
        }

        #endregion
    }
}
