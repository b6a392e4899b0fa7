// STAND-IN: not the real viewer program, which cannot be had here. It reads the analysis result
// file it is given and prints its path and size in bytes, tab-separated, also appending that line
// to the file named by TAC_STUB_LOG where it is set. It fails (exit code 1) when it cannot read it.
using System;
using System.IO;

namespace TACViewer2
{
    /// <summary>
    /// Stand-in viewer program
    /// </summary>
    public static class Program
    {
        #region Public Methods/Functions

        /// <summary>
        /// Read the file named by the first argument and report it
        /// </summary>
        public static int Main(string[] args)
        {
            try
            {
                string line = args[0] + "\t" + File.ReadAllBytes(args[0]).Length;
                Console.WriteLine(line);
                string log = Environment.GetEnvironmentVariable("TAC_STUB_LOG");
                if (String.IsNullOrEmpty(log) == false)
                {
                    File.AppendAllText(log, line + Environment.NewLine);
                }
                return 0;
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex.Message);
                return 1;
            }
        }

        #endregion
    }
}
