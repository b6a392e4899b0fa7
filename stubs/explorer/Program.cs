// STAND-IN: not Windows Explorer, which cannot be had here. It takes /select,<path> and prints the
// folder and the selected item, tab-separated, also appending that line to the file named by
// TAC_STUB_LOG where it is set. It fails (exit code 1) when the item does not exist.
using System;
using System.IO;

namespace Explorer
{
    /// <summary>
    /// Stand-in Explorer
    /// </summary>
    public static class Program
    {
        #region Public Methods/Functions

        /// <summary>
        /// Show the item named by /select,&lt;path&gt;
        /// </summary>
        public static int Main(string[] args)
        {
            const string select = "/select,";
            string item = args.Length > 0 ? args[0] : String.Empty;
            if (item.StartsWith(select, StringComparison.OrdinalIgnoreCase))
            {
                item = item.Substring(select.Length);
            }

            if (File.Exists(item) == false && Directory.Exists(item) == false)
            {
                Console.Error.WriteLine("No such item: " + item);
                return 1;
            }

            string line = Path.GetDirectoryName(item) + "\t" + Path.GetFileName(item);
            Console.WriteLine(line);
            string log = Environment.GetEnvironmentVariable("TAC_STUB_LOG");
            if (String.IsNullOrEmpty(log) == false)
            {
                File.AppendAllText(log, line + Environment.NewLine);
            }
            return 0;
        }

        #endregion
    }
}
