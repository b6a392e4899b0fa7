using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TACLibrary.Config;
using Xunit;

namespace ExistingAnalysisResults.Tests
{
    /// <summary>
    /// The list and remove jobs, through ConfigService and the row as the view model joins them.
    /// </summary>
    public class RecentAnalysisResultsTests
    {
        #region Private Fields

        /// <summary>
        /// Two entries in the README's form, the older first
        /// </summary>
        private const string TwoEntries =
            "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n" +
            "<ArrayOfRecentAnalysisResultFile>\n" +
            "  <RecentAnalysisResultFile>\n" +
            "    <FilePath>C:\\Users\\ana\\Documents\\Plate 1.tacx</FilePath>\n" +
            "    <LastOpened>2026-11-30T16:45:00</LastOpened>\n" +
            "    <Created>2026-11-28T14:05:00</Created>\n" +
            "    <ArrayType>Expression</ArrayType>\n" +
            "    <AnalysisType>Gene Level</AnalysisType>\n" +
            "    <FactorNames>Treatment; Time</FactorNames>\n" +
            "  </RecentAnalysisResultFile>\n" +
            "  <RecentAnalysisResultFile>\n" +
            "    <FilePath>C:\\Users\\ana\\Documents\\Plate 2.tacx</FilePath>\n" +
            "    <LastOpened>2026-12-01T09:30:00</LastOpened>\n" +
            "    <Created>2026-11-29T10:00:00</Created>\n" +
            "    <ArrayType>Expression</ArrayType>\n" +
            "    <AnalysisType>Exon Level</AnalysisType>\n" +
            "    <FactorNames>Treatment</FactorNames>\n" +
            "  </RecentAnalysisResultFile>\n" +
            "</ArrayOfRecentAnalysisResultFile>\n";

        #endregion

        #region Constructor

        /// <summary>
        /// Points ApplicationData (XDG_CONFIG_HOME under Mono) at a folder of this run's own
        /// before ConfigService is first used
        /// </summary>
        static RecentAnalysisResultsTests()
        {
            string config = Path.Combine(Path.GetTempPath(), "tac-tests-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", config);
        }

        #endregion

        #region Tests

        /// <summary>
        /// No recents file lists nothing; two entries come back in file order with every field,
        /// and as rows, ordered as Refresh orders them, the newest comes first
        /// </summary>
        [Fact]
        public void ListsRecentAnalysisResults()
        {
            string recentsFile = ConfigService.Instance.RecentAnalysisResultsInfoFilePath;
            Assert.True(Directory.Exists(Path.GetDirectoryName(recentsFile)));
            File.Delete(recentsFile);
            Assert.Empty(ConfigService.Instance.GetListOfRecentAnalysisResults());

            File.WriteAllText(recentsFile, TwoEntries);
            List<RecentAnalysisResultFile> entries = ConfigService.Instance.GetListOfRecentAnalysisResults();

            Assert.Equal(2, entries.Count);
            RecentAnalysisResultFile first = entries[0];
            Assert.Equal("C:\\Users\\ana\\Documents\\Plate 1.tacx", first.FilePath);
            Assert.Equal(new DateTime(2026, 11, 30, 16, 45, 0), first.LastOpened);
            Assert.Equal(new DateTime(2026, 11, 28, 14, 5, 0), first.Created);
            Assert.Equal("Expression", first.ArrayType);
            Assert.Equal("Gene Level", first.AnalysisType);
            Assert.Equal("Treatment; Time", first.FactorNames);
            Assert.Equal("Exon Level", entries[1].AnalysisType);

            List<ExistingAnalysisResult> rows = entries
                .Select(x => new ExistingAnalysisResult(x.FilePath, x.LastOpened, x.Created, x.ArrayType, x.AnalysisType, x.FactorNames))
                .OrderByDescending(x => x.LastAccessed)
                .ToList();
            Assert.Equal(new[] { entries[1].FilePath, entries[0].FilePath }, rows.Select(x => x.FilePath));
        }

        /// <summary>
        /// Remove on a row whose path differs from the entry's in casing leaves only the other entry
        /// </summary>
        [Fact]
        public void RemoveTakesTheRowOffTheRecentsIgnoringCase()
        {
            string recentsFile = ConfigService.Instance.RecentAnalysisResultsInfoFilePath;
            File.WriteAllText(recentsFile, TwoEntries);
            RecentAnalysisResultFile entry = ConfigService.Instance.GetListOfRecentAnalysisResults()[0];
            ExistingAnalysisResult row = new ExistingAnalysisResult(entry.FilePath.ToUpperInvariant(), entry.LastOpened, entry.Created, entry.ArrayType, entry.AnalysisType, entry.FactorNames);
            object removedSender = null;
            row.OnRequestRemove += (object sender, EventArgs e) =>
            {
                removedSender = sender;
                ConfigService.Instance.RemoveFromRecentAnalysisResults((sender as ExistingAnalysisResult).FilePath);
            };

            row.RequestRemoveCommand.Execute(null);

            Assert.Same(row, removedSender);
            List<RecentAnalysisResultFile> left = ConfigService.Instance.GetListOfRecentAnalysisResults();
            Assert.Equal(new[] { "C:\\Users\\ana\\Documents\\Plate 2.tacx" }, left.Select(x => x.FilePath));
        }

        #endregion
    }
}
