using System;
using System.Diagnostics;
using System.IO;

namespace TACLibrary
{
    /// <summary>
    /// Starts the other programs that the tabs hand work to.
    /// </summary>
    public static class Utils
    {
        #region Public Methods/Functions

        /// <summary>
        /// Start the viewer program, installed beside this one, on a file; null when none was started
        /// </summary>
        public static Process StartTACViewer2(string filePath)
        {
            Process process = new Process();
            process.StartInfo.FileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TACViewer2.exe");
            process.StartInfo.Arguments = "\"" + filePath + "\"";
            // Without this the process never raises Exited.
            process.EnableRaisingEvents = true;
            if (process.Start())
            {
                return process;
            }

            process.Dispose();
            return null;
        }

        /// <summary>
        /// Open each path's folder in Explorer with the path selected
        /// </summary>
        public static void OpenFilesOrFoldersInExplorer(string[] paths)
        {
            foreach (string path in paths)
            {
                using (Process.Start("explorer.exe", "/select,\"" + path + "\""))
                {
                }
            }
        }

        #endregion
    }
}
