/*
 * Shows the recently opened analysis result files that ConfigService reports, newest access first,
 * and opens a chosen file in a viewer process, or brings an already running viewer for that file
 * to the front. Refresh rebuilds Files from the config list and subscribes to each item's select
 * and remove events. While the tab is active, a FileSystemWatcher on the folder of the
 * recent-results info file calls Refresh on the UI thread. Started viewers are tracked by
 * lowercased path and are dropped from tracking when they exit. OnDispose unhooks the item events,
 * stops the watcher and disposes every tracked process.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using TACLibrary;
using TACLibrary.Config;
using TACResources;
using TACResources.ViewModels;

namespace ExistingAnalysisResults
{
    public class ExistingAnalysisResultsVM : TabVM
    {
        #region Private Fields

        /// <summary>
        /// Created in the constructor but left disabled there; it raises events only while the tab
        /// is active, as set in OnIsActiveChanged.
        /// </summary>
        private FileSystemWatcher _watcher = null;

        /// <summary>
        /// Maps a lowercased file path to the viewer process started for it, so the same file named
        /// with different letter case finds the same entry. Entries are added in
        /// OpenAnalysisResultFile and removed in P_Exited.
        /// </summary>
        private Dictionary<string, Process> _openedProcesses = new Dictionary<string, Process>();

        #region WinAPI GUIHacks

        /// <summary>
        /// WinAPI constants used by GUIHacks
        /// </summary>
        private const int SW_RESTORE = 9;

        /// <summary>
        /// Win API interop method used by GUIHacks
        /// </summary>
        [DllImport("User32.dll", EntryPoint = "SetForegroundWindow")]
        private static extern bool SetForegroundWindow(IntPtr handle);

        /// <summary>
        /// Win API interop method used by GUIHacks
        /// </summary>
        [DllImport("User32.dll", EntryPoint = "ShowWindow")]
        private static extern bool ShowWindow(IntPtr handle, int nCmdShow);

        /// <summary>
        /// Win API interop method used by GUIHacks
        /// </summary>
        [DllImport("User32.dll", EntryPoint = "IsIconic")]
        private static extern bool IsIconic(IntPtr handle);

        #endregion

        #endregion

        #region Public Fields

        /// <summary>
        /// Files Collection
        /// </summary>
        public ObservableCollection<ExistingAnalysisResult> Files { get; private set; }

        /// <summary>
        /// Files Count
        /// </summary>
        public int FilesCount
        {
            get
            {
                // Files is set to null by OnDispose, so the count is 0 after disposal.
                if (Files == null)
                {
                    return 0;
                }
                else
                {
                    return Files.Count;
                }
            }
        }

        /// <summary>
        /// Find Analysis Result File Command
        /// </summary>
        public ICommand FindAnalysisResultCommand { get; private set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Analysis Result Locator View Model
        /// </summary>
        public ExistingAnalysisResultsVM(string tabName) : base(tabName)
        {
            this.FindAnalysisResultCommand = new GenericCommand(FindAnalysisResult);

            // Files must exist before Refresh runs, because Refresh enumerates and clears it.
            this.Files = new ObservableCollection<ExistingAnalysisResult>();
            Refresh();

            #region Setup File Watcher

            this._watcher = new FileSystemWatcher();
            // The watcher covers the whole folder of the info file and not only that file, so a
            // write to any file there with the same extension also triggers a Refresh.
            this._watcher.Path = Path.GetDirectoryName(ConfigService.Instance.RecentAnalysisResultsInfoFilePath);
            this._watcher.NotifyFilter = NotifyFilters.LastWrite;
            this._watcher.Filter = "*" + Path.GetExtension(ConfigService.Instance.RecentAnalysisResultsInfoFilePath);
            // A single save can raise Changed more than once; each time, the list is rebuilt in
            // full.
            this._watcher.Changed += new FileSystemEventHandler(_watcher_Changed);

            #endregion
        }

        #endregion

        #region Public Methods/Functions

        /// <summary>
        /// File Watcher Changed
        /// </summary>
        private void _watcher_Changed(object sender, FileSystemEventArgs e)
        {
            // Changed is raised on a worker thread, while Files is an ObservableCollection bound
            // to the UI, so Refresh is run on the dispatcher. Invoke blocks the watcher thread
            // until Refresh has finished.
            Application.Current.Dispatcher.Invoke(() => { Refresh(); });
        }

        /// <summary>
        /// On IsActive Changed
        /// </summary>
        protected override void OnIsActiveChanged()
        {
            if (IsActive)
            {
                // Changes made while the watcher was off are missed, so the list is reloaded
                // before watching resumes.
                Refresh();
                _watcher.EnableRaisingEvents = true;
            }
            else
            {
                _watcher.EnableRaisingEvents = false;
            }
        }

        /// <summary>
        /// Refresh the informnation
        /// </summary>
        public void Refresh()
        {
            // clear
            foreach (ExistingAnalysisResult analysisInfo in Files)
            {
                // Removing a newly created delegate still works, because delegates compare equal
                // when they have the same target and method.
                analysisInfo.OnSelected -= new EventHandler(file_OnSelected);
                analysisInfo.OnRequestRemove -= new EventHandler(file_OnRequestRemove);
            }
            this.Files.Clear();

            // get list of files
            List<RecentAnalysisResultFile> fileInfos = ConfigService.Instance.GetListOfRecentAnalysisResults();

            // create file analysis objects
            List<ExistingAnalysisResult> analysisInfos = new List<ExistingAnalysisResult>();
            foreach (RecentAnalysisResultFile fileInfo in fileInfos)
            {
                // The config entry's LastOpened value becomes the item's LastAccessed, which the
                // sort below uses.
                ExistingAnalysisResult analysisInfo = new ExistingAnalysisResult(fileInfo.FilePath, fileInfo.LastOpened, fileInfo.Created, fileInfo.ArrayType, fileInfo.AnalysisType, fileInfo.FactorNames);
                analysisInfo.OnSelected += new EventHandler(file_OnSelected);
                analysisInfo.OnRequestRemove += new EventHandler(file_OnRequestRemove);
                analysisInfos.Add(analysisInfo);
            }

            // sort
            analysisInfos = new List<ExistingAnalysisResult>(analysisInfos.OrderByDescending(x => x.LastAccessed));

            // add to observable collection
            foreach (ExistingAnalysisResult info in analysisInfos)
            {
                this.Files.Add(info);
            }

            // FilesCount is computed and raises no notification of its own, so bindings are told
            // by hand after the collection changes.
            OnPropertyChanged("FilesCount");
        }

        /// <summary>
        /// Open File
        /// </summary>
        private void OpenAnalysisResultFile(string filePath)
        {
            // check if file is present
            if (File.Exists(filePath) == false)
            {
                DialogService.Instance.ShowMessage(String.Format("The file \"{0}\" does not exist.", filePath), "File Does Not Exist", DialogButton.OK);
                // The list is read again from config after the message, so it matches the current
                // recent-files data.
                Refresh();
                return;
            }

            // The same lowercased key is used for both the lookup and the store below.
            string filePathLower = filePath.ToLower();
            try
            {
                // see if file was already opened
                if (_openedProcesses.ContainsKey(filePathLower))
                {
                    Process p = _openedProcesses[filePathLower];
                    p.Refresh();
                    // If the tracked process exits within 250 ms, its entry is stale: the process
                    // is unhooked and disposed, and a new viewer is started below. If it is still
                    // running, its window is raised and no second viewer is opened.
                    if (p.WaitForExit(250))
                    {
                        p.Exited -= P_Exited;
                        p.Dispose();
                    }
                    else
                    {
                        BringProcessToFront(p);
                        return;
                    }
                }
            }
            catch { }

            // open file
            Process process = Utils.StartTACViewer2(filePath);
            // StartTACViewer2 can return null, and only a started process is tracked. The indexer
            // replaces a stale entry under the same key.
            if (process != null)
            {
                process.Exited += P_Exited;
                _openedProcesses[filePathLower] = process;
            }
        }

        /// <summary>
        /// Bring Associated Running process to the front using a hack
        /// </summary>
        public static void BringProcessToFront(Process process)
        {
            try
            {
                IntPtr handle = process.MainWindowHandle;
                // IsIconic is true when the window is minimized, so it is restored with SW_RESTORE
                // first. Otherwise SetForegroundWindow would focus a window that stays minimized.
                if (IsIconic(handle))
                {
                    ShowWindow(handle, SW_RESTORE);
                }

                SetForegroundWindow(handle);
            }
            catch { }
        }

        /// <summary>
        /// Process Exited
        /// </summary>
        private void P_Exited(object sender, EventArgs e)
        {
            // Any failure, such as reading a process that has already gone, is ignored, so an exit
            // notification never throws.
            try
            {
                // The dictionary is only touched on the UI thread; queued rather than waited for, as
                // the worker raising Exited holds the process's lock, which Dispose also takes.
                if (Application.Current.Dispatcher.CheckAccess() == false)
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() => P_Exited(sender, e)));
                    return;
                }
                Process process = sender as Process;
                // _openedProcesses is null after OnDispose, so a late exit notification skips
                // cleanup.
                if (process != null && _openedProcesses != null)
                {
                    process.Exited -= P_Exited;
                    string key = null;
                    // Only the process is known here, not its path, so the key is found by
                    // matching the reference. The entry is removed after the loop because a
                    // dictionary cannot be changed while it is being enumerated.
                    foreach (var item in _openedProcesses)
                    {
                        if (item.Value == process)
                        {
                            key = item.Key;
                            break;
                        }
                    }
                    if(key != null)
                    {
                        _openedProcesses.Remove(key);
                    }
                    process.Dispose();
                }
            }
            catch { }
        }

        /// <summary>
        /// File OnSelected Event
        /// </summary>
        private void file_OnSelected(object sender, EventArgs e)
        {
            if (sender != null && sender is ExistingAnalysisResult)
            {
                OpenAnalysisResultFile((sender as ExistingAnalysisResult).FilePath);
            }
        }

        /// <summary>
        /// File OnRequestRemove Event
        /// </summary>
        private void file_OnRequestRemove(object sender, EventArgs e)
        {
            if (sender != null && sender is ExistingAnalysisResult)
            {
                // Only the config is changed here. The visible list changes on the next Refresh,
                // for example when the watcher sees the info file written while the tab is active.
                ConfigService.Instance.RemoveFromRecentAnalysisResults((sender as ExistingAnalysisResult).FilePath);
            }
        }

        /// <summary>
        /// Command: Find Existing Result
        /// </summary>
        private void FindAnalysisResult()
        {
			// Lets the user pick one existing .tacx file, starting in the configured results
			// directory. The chosen file then goes through the same open-or-reuse path as a
			// selected recent entry.
			Microsoft.Win32.OpenFileDialog openDialog = new Microsoft.Win32.OpenFileDialog
			{
				CheckFileExists = true,
				DefaultExt = ".tacx",
				Filter = "TAC Analysis Result|*.tacx",
				InitialDirectory = ConfigService.Instance.AnalysisResultsDirectory,
				Multiselect = false,
				ValidateNames = true
			};

			bool? result = openDialog.ShowDialog();
            // ShowDialog returns null or false when the dialog is cancelled, and only true opens
            // the file.
            if (result.HasValue && result.Value)
            {
                OpenAnalysisResultFile(openDialog.FileName);
            }
        }

        #endregion

        #region Protected Functions

        /// <summary>
        /// Dispose
        /// </summary>
        protected override void OnDispose()
        {
            // files
            if (this.Files != null)
            {
                // The event handlers are removed before the list is dropped, so an item that
                // outlives the view model does not call back into it.
                foreach (ExistingAnalysisResult analysisInfo in this.Files)
                {
                    analysisInfo.OnRequestRemove -= new EventHandler(file_OnRequestRemove);
                    analysisInfo.OnSelected -= new EventHandler(file_OnSelected);
                }
                // With Files null, FilesCount returns 0.
                this.Files = null;
            }

            // file watcher
            if (_watcher != null)
            {
                _watcher.EnableRaisingEvents = false;
                _watcher.Changed -= new FileSystemEventHandler(_watcher_Changed);
                _watcher = null;
            }

            // opened processess
            if (_openedProcesses != null)
            {
                foreach(var pair in _openedProcesses)
                {
                    // Each process is handled in its own try block, so a failure on one does not
                    // stop the others from being disposed.
                    try
                    {
                        pair.Value.Exited -= P_Exited;
                        pair.Value.Dispose();
                    }
                    catch { }
                }
                // Setting this to null makes any P_Exited call still queued skip its cleanup.
                _openedProcesses = null;
            }
        }

        /// <summary>
        /// Override to create new instance of the view
        /// </summary>
        protected override FrameworkElement CreateNewView()
        {
            return new ExistingAnalysisResultsView();
        }

        #endregion
    }
}
