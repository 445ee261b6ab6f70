/*
 * Backs a dialog in which the user builds a list of files and then submits the checked ones for
 * repair. Files can be picked one by one, gathered from a chosen folder, or searched for under a
 * drive or path. Each route produces FileInfoDataModel rows carrying a checked flag, the path and
 * the size in kilobytes, and assigns them to FileList, which raises PropertyChanged for the bound
 * grid. Folder and drive searches run on BackgroundWorker threads while a ProgressView reports
 * progress; the window and search controls are disabled first and re-enabled in the
 * RunWorkerCompleted handlers. The shared AbortSearch flag is set by the progress window's stop
 * event, reset when an add or search starts, and polled by every file loop. Submitting drops paths
 * already recorded in the main window view model's RepairedFiles and adds the rest to both
 * FilesToRepair and RepairedFiles.
 */
using OfficeRecoveryUIComponent.Classes.GridView;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using UIFrameworkUtils.Customizations;
using UIFrameworkUtils.Views;

namespace OfficeRecoveryUIComponent.Classes.ViewModels
{
    /// <summary>
    /// Every notifying setter routes through OnPropertyChanged with a literal property name, and
    /// that literal must match the property's own name for a binding to refresh.
    /// </summary>
    internal class AddFile_ViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Rows shown in the grid. The file and search paths replace this list wholesale, and a
        /// recursive walk also appends to it item by item on the UI thread. The FileList setter
        /// notifies only when the reference changes, so adding to the same list raises no FileList
        /// change event.
        /// </summary>
        private List<FileInfoDataModel> m_listFileList;
        private List<string> m_listDriveList;
        private string m_strSelectedDrive;
        private string m_strSelectedPath;
        private string m_strAddFileRadioBtnText;
        private string m_strSearchFileRadioBtnText;
        private string m_strSearchFilesIn;
        private string m_strSearchSubFolders;
        private string m_strAddFileLabel;
        private string m_strPathLabel;
        private string m_strSearchButton;
        private string m_strAddFileButton;
        private string m_strAddFolderButton;
        private string m_strSubmitButton;
        private string m_strCancelButton;
        private string m_strWindowIcon;
        /// <summary>
        /// Decides between ListFilesRecursively and FetchFilesWithoutRecursion. It is set only
        /// through the checkbox command and raises no change notification.
        /// </summary>
        private bool m_boolRecursiveSearch;
        /// <summary>
        /// Cooperative stop flag. The progress window's stop event sets it to true, the file and
        /// folder loops poll it, and BtnClick_SelectSource and SearchSelectedDrive reset it to
        /// false before starting work.
        /// </summary>
        private bool m_boolAbortSearch;
        /// <summary>
        /// Both this and m_boolallowSearch are cleared while a worker runs and set back to true in
        /// the completion handlers.
        /// </summary>
        private bool m_boolIsWindowEnabled;
        private bool m_boolIsSelectAllChecked;
        private bool m_boolallowSearch;
        private ICommand m_radioAddFile;
        private ICommand m_btnSourceSelect;
        private ICommand m_btnSearchLogicalDisk;
        private ICommand m_chkbxRecursiveSearch;
        private ICommand m_btnRepair;
        /// <summary>
        /// Static, so it is shared by every instance. Each new row takes its Select value from it,
        /// so rows start checked unless it has been set to false.
        /// </summary>
        internal static bool s_MasterCheckBoxStatus = true;
        /// <summary>
        /// Holds the most recent worker started by a recursive search or a folder add. The abort
        /// handler checks IsBusy on this worker only; the non-recursive search worker is a local
        /// and stops only through AbortSearch.
        /// </summary>
        private BackgroundWorker m_workerVolumeSearcher;
        /// <summary>
        /// Progress window shared by all operations. Its ModelReference is written from worker
        /// threads and from the UI thread. Every path that closes it sets Tag to "Completed" first,
        /// and most of them null this field so the next operation builds a new window.
        /// </summary>
        private ProgressView m_progressView;
        /// <summary>
        /// Starts as Visibility.Visible, the enum's zero value, while the constructor hides the
        /// search panel, so the dialog opens in add mode.
        /// </summary>
        private Visibility m_IsAddSourceVisible;
        private Visibility m_IsSearchSourceVisible;

        public event PropertyChangedEventHandler PropertyChanged;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal AddFile_ViewModel()
        {
            // Each label string starts empty rather than null, except m_strSelectedDrive, which
            // stays null until a drive is chosen.
            m_listFileList = new List<FileInfoDataModel>();
            m_listDriveList = new List<string>();
            m_strSelectedPath = string.Empty;
            m_strAddFileRadioBtnText = string.Empty;
            m_strSearchFileRadioBtnText = string.Empty;
            m_strSearchFilesIn = string.Empty;
            m_strSearchSubFolders = string.Empty;
            m_strAddFileLabel = string.Empty;
            m_strPathLabel = string.Empty;
            m_strSearchButton = string.Empty;
            m_strAddFileButton = string.Empty;
            m_strAddFolderButton = string.Empty;
            m_strSubmitButton = string.Empty;
            m_strCancelButton = string.Empty;
            m_strWindowIcon = string.Empty;
            m_boolIsWindowEnabled = true;
            m_boolallowSearch = true;
            m_IsSearchSourceVisible = Visibility.Hidden;
            // SetLabels goes through the property setters and raises PropertyChanged, but no
            // handler can be attached before the constructor returns, so these notifications reach
            // no one.
            SetLabels();
        }

        #region properties

        public string SearchSubfolders
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return m_strSearchSubFolders;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // The string setters here compare before assigning and raise PropertyChanged only
                // on an actual change, so setting the same text twice notifies once.
                if (m_strSearchSubFolders != value)
                {
                    m_strSearchSubFolders = value;
                    OnPropertyChanged("SearchSubfolders");
                }
            }
        }

        /// <summary>
        /// Backed by m_strSearchButton, not by a field named after the label; LabelAddFile and
        /// LabelAddFolder likewise use the add-file and add-folder button fields.
        /// </summary>
        public string LabelSearchFile
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return m_strSearchButton;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (m_strSearchButton != value)
                {
                    m_strSearchButton = value;
                    OnPropertyChanged("LabelSearchFile");
                }
            }
        }

        public string LabelAddFile
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return m_strAddFileButton;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (m_strAddFileButton != value)
                {
                    m_strAddFileButton = value;
                    OnPropertyChanged("LabelAddFile");
                }
            }
        }

        public string LabelAddFolder
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return m_strAddFolderButton;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (m_strAddFolderButton != value)
                {
                    m_strAddFolderButton = value;
                    OnPropertyChanged("LabelAddFolder");
                }
            }
        }

        public string SubmitButton
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return m_strSubmitButton;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (m_strSubmitButton != value)
                {
                    m_strSubmitButton = value;
                    OnPropertyChanged("SubmitButton");
                }
            }
        }

        public string CancelButton
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return m_strCancelButton;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (m_strCancelButton != value)
                {
                    m_strCancelButton = value;
                    OnPropertyChanged("CancelButton");
                }
            }
        }

        /// <summary>
        /// PopulateDriveList always assigns a freshly built list, so the reference check passes and
        /// DriveList notifies on every refresh.
        /// </summary>
        public List<string> DriveList
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return m_listDriveList;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (m_listDriveList != value)
                {
                    m_listDriveList = value;
                    OnPropertyChanged("DriveList");
                }
            }
        }

        /// <summary>
        /// Besides the UI thread, StartWorkerThread and F_workerNonRecursiveSearch_DoWork call this
        /// setter on worker threads, so PropertyChanged for FileList can be raised off the UI
        /// thread.
        /// </summary>
        public List<FileInfoDataModel> FileList
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return m_listFileList;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (m_listFileList != value)
                {
                    m_listFileList = value;
                    OnPropertyChanged("FileList");
                }
            }
        }

        public string SelectedDrive
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return m_strSelectedDrive;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (m_strSelectedDrive != value)
                {
                    m_strSelectedDrive = value;
                    OnPropertyChanged("SelectedDrive");
                }
            }
        }

        /// <summary>
        /// Raises no PropertyChanged; the search code reads it only when a search starts.
        /// </summary>
        public bool RecursiveSearch
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return m_boolRecursiveSearch;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (m_boolRecursiveSearch != value)
                {
                    m_boolRecursiveSearch = value;
                }
            }
        }

        public Visibility IsAddSourcePanelVisible
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return m_IsAddSourceVisible;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (m_IsAddSourceVisible != value)
                {
                    m_IsAddSourceVisible = value;
                    OnPropertyChanged("IsAddSourcePanelVisible");
                }
            }
        }

        public Visibility IsSearchSourcePanelVisible
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return m_IsSearchSourceVisible;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (m_IsSearchSourceVisible != value)
                {
                    m_IsSearchSourceVisible = value;
                    OnPropertyChanged("IsSearchSourcePanelVisible");
                }
            }
        }

        public bool IsWindowEnabled
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return m_boolIsWindowEnabled;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (m_boolIsWindowEnabled != value)
                {
                    m_boolIsWindowEnabled = value;
                }

                // Unlike most setters here, this raises PropertyChanged on every set, even when
                // the value is unchanged; IsSelectAllChecked behaves the same way.
                OnPropertyChanged("IsWindowEnabled");
            }
        }

        /// <summary>
        /// Raises no notification. It is read only by the loops polling it and written by the abort
        /// handler and by the starts of add and search operations.
        /// </summary>
        public bool AbortSearch
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return m_boolAbortSearch;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (m_boolAbortSearch != value)
                {
                    m_boolAbortSearch = value;
                }
            }
        }

        public bool IsSelectAllChecked
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return m_boolIsSelectAllChecked;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (m_boolIsSelectAllChecked != value)
                {
                    m_boolIsSelectAllChecked = value;
                }

                OnPropertyChanged("IsSelectAllChecked");
            }
        }

        public string WindowsIconPath
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return m_strWindowIcon;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (m_strWindowIcon != value)
                {
                    m_strWindowIcon = value;
                    OnPropertyChanged("WindowsIconPath");
                }
            }
        }

        public bool EnableSearch
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return m_boolallowSearch;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (m_boolallowSearch != value)
                {
                    m_boolallowSearch = value;
                    OnPropertyChanged("EnableSearch");
                }
            }
        }
        #endregion
        #region command

        public ICommand SelectSource
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // The command is created on the first read and cached in the field, so repeated
                // binding reads return the same instance; the other command properties follow the
                // same pattern.
                if (m_btnSourceSelect == null)
                {
                    m_btnSourceSelect = new Command.CommandRelay(BtnClick_SelectSource);
                }

                return m_btnSourceSelect;
            }
        }

        public ICommand FileSelectorRadio
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                if (m_radioAddFile == null)
                {
                    m_radioAddFile = new Command.CommandRelay(FileSelectorRadioButtons);
                }

                return m_radioAddFile;
            }
        }

        public ICommand SearchButtonClick
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                if (m_btnSearchLogicalDisk == null)
                {
                    m_btnSearchLogicalDisk = new Command.CommandRelay(SearchSelectedDrive);
                }

                return m_btnSearchLogicalDisk;
            }
        }

        public ICommand RecursiveSearchStatus
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                if (m_chkbxRecursiveSearch == null)
                {
                    m_chkbxRecursiveSearch = new Command.CommandRelay(CheckBox_RecursiveSearch);
                }

                return m_chkbxRecursiveSearch;
            }
        }

        public ICommand RepairButton
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                if (m_btnRepair == null)
                {
                    m_btnRepair = new Command.CommandRelay(BtnClick_Repair);
                }

                return m_btnRepair;
            }
        }

        #endregion

        #region methods

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetLabels()
        {
            try
            {
                // The literals "Search File(s)", "Add File(s)" and "Add Folder" also appear as
                // case labels in BtnClick_SelectSource and FileSelectorRadioButtons. Any other
                // parameter falls to those switches' default branch, which does nothing.
                SearchSubfolders = Strings.SEARCH_RECURSIVELY;
                LabelSearchFile = "Search File(s)";
                LabelAddFile = "Add File(s)";
                LabelAddFolder = "Add Folder";
                SubmitButton = Strings.SUBMIT_BUTTON;
                CancelButton = Strings.CANCEL_BUTTON;
            }
            catch (Exception Ex)
            {
                Common.LogFile.Error(Ex.Message);
                Common.LogFile.Error(Ex.StackTrace);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetWindowIcon(string p_strProductName)
        {
            // The check is case-sensitive and uses the ProductName spellings Word, Excel and
            // PowerPoint.
            if (p_strProductName.Contains("Word"))
            {
                // Each branch sets a pack URI to an icon resource in a separate assembly. When no
                // branch matches, WindowsIconPath keeps its previous value, which is empty after
                // construction.
                WindowsIconPath = @"/PrinoVex Word Recovery;component/logo-64.ico";
            }
            else if (p_strProductName.Contains("Excel"))
            {
                WindowsIconPath = @"/PrinoVex Excel Recovery;component/logo-64.ico";
            }
            else if (p_strProductName.Contains("PowerPoint"))
            {
                WindowsIconPath = @"/PrinoVex Powerpoint Recovery;component/logo-64.ico";
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void BtnClick_SelectSource(object parameter)
        {
            try
            {
                // Cleared first so that an abort left over from an earlier operation does not stop
                // this one at its first check.
                AbortSearch = false;
                switch (parameter as string)
                {
                    case "Add File(s)":
                        // SelectFiles runs its loop on the UI thread after showing the progress
                        // window modelessly, so the window is closed here once the loop returns.
                        // If that loop was aborted, SelectFiles returns null and FileList becomes
                        // null.
                        FileList = SelectFiles();
                        if(m_progressView != null)
                        {
                            m_progressView.Tag = "Completed";
                        }
                        m_progressView?.Close();
                        m_progressView = null;
                        break;
                    case "Add Folder":
                        // SelectFilesFromFolder only starts a worker and returns the current
                        // FileList reference, so this assignment raises nothing. The worker
                        // replaces FileList later, and F_workerVolumeSearcher_RunWorkerCompleted
                        // closes the progress window.
                        FileList = SelectFilesFromFolder();
                        break;
                    default:
                        {
                            break;
                        }
                }
            }
            catch (Exception Ex)
            {
                Common.LogFile.Error(Ex.Message);
                Common.LogFile.Error(Ex.StackTrace);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CheckBox_RecursiveSearch(object parameter)
        {
            // This is an unboxing cast, so the parameter must be a boxed bool. A null parameter
            // throws NullReferenceException and another type throws InvalidCastException, and
            // neither is caught here.
            RecursiveSearch = (bool)parameter;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FileSelectorRadioButtons(object Parameters)
        {
            try
            {
                string strRadioBtnName = Parameters as string;
                switch (strRadioBtnName)
                {
                    case "Add File(s)":
                        // Choosing search hides the add panel, shows the search panel and rebuilds
                        // the drive list each time. Choosing add leaves DriveList as it was.
                        IsSearchSourcePanelVisible = Visibility.Hidden;
                        IsAddSourcePanelVisible = Visibility.Visible;
                        break;
                    case "Search File(s)":
                        IsAddSourcePanelVisible = Visibility.Hidden;
                        IsSearchSourcePanelVisible = Visibility.Visible;
                        PopulateDriveList();
                        break;
                    default:
                        break;
                }
            }
            catch (Exception Ex)
            {
                Common.LogFile.Error(Ex.Message);
                Common.LogFile.Error(Ex.StackTrace);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SearchSelectedDrive(object Parameter)
        {
            try
            {
                AbortSearch = false;
                if (m_progressView == null)
                {
                    // Reuses a progress window that is still held; otherwise it builds one with
                    // the current product's theme colours. In either case the stop handler is
                    // attached on the next line.
                    m_progressView = new ProgressView(ConfigurationSettings.GetThemeColor(ConfigurationSettings.GetProductName()), ConfigurationSettings.m_strTextColor, ConfigurationSettings.GetProductName());
                }
                m_progressView.ProcessStopped += new StopProcess(P_ProgressWindow_event_AbortSearch);

                // Both branches start a worker with the same argument, disable the window and the
                // search button, then block in ShowDialog. Only the recursive branch keeps its
                // worker in m_workerVolumeSearcher, where the abort handler can reach it.
                if (RecursiveSearch)
                {
                    m_workerVolumeSearcher = new BackgroundWorker();
                    m_workerVolumeSearcher.RunWorkerCompleted += F_workerVolumeSearcher_RunWorkerCompleted;
                    m_workerVolumeSearcher.WorkerSupportsCancellation = true;
                    m_workerVolumeSearcher.DoWork += StartWorkerThread;
                    // A non-string parameter becomes null here. StartWorkerThread then throws on
                    // ToString inside its try block and only logs the error, leaving FileList
                    // untouched.
                    m_workerVolumeSearcher.RunWorkerAsync(Parameter as string);
                    IsWindowEnabled = false;
                    EnableSearch = false;

                    // RunWorkerAsync captures the UI synchronisation context, so
                    // RunWorkerCompleted is posted to the message loop that ShowDialog keeps
                    // running. That handler closes the dialog and lets this call return.
                    m_progressView.ShowDialog();
                }
                else
                {
                    BackgroundWorker workerNonRecursiveSearch = new BackgroundWorker();
                    workerNonRecursiveSearch.DoWork += F_workerNonRecursiveSearch_DoWork;
                    workerNonRecursiveSearch.RunWorkerCompleted += F_workerNonRecursiveSearch_RunWorkerCompleted;
                    workerNonRecursiveSearch.WorkerSupportsCancellation = true;
                    workerNonRecursiveSearch.RunWorkerAsync(Parameter as string);
                    EnableSearch = false;
                    IsWindowEnabled = false;
                    m_progressView.ShowDialog();
                }
            }
            catch (Exception Ex)
            {
                Common.LogFile.Error(Ex.Message);
                Common.LogFile.Error(Ex.StackTrace);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void BtnClick_Repair(object Parameters)
        {
            try
            {
                bool boolDuplicateFound = false;

                // FilesToRepair is emptied on every submit while RepairedFiles keeps growing, so
                // RepairedFiles is the record of which paths were already submitted.
                MainWindow_ViewModel.MainWindow_VMInstance.FilesToRepair?.Clear();

                // This is a deferred LINQ query over FileList. It is evaluated again at Count(),
                // inside RemoveAlreadyRepairedFiles, and in the foreach when nothing was filtered
                // out, so it reflects FileList each time.
                IEnumerable<string> selectedFiles = (from fileItem in FileList where fileItem.Select select fileItem.Path);

                // An empty selection shows an error and returns before anything is added, but the
                // Clear above has already run.
                if (selectedFiles == null || selectedFiles.Count() == 0)
                {
                    DialogBoxParams objAlertDialogBoxParams = new DialogBoxParams()
                    {
                        Mode = DialogBoxType.OK,
                        Level = DialogBoxLevel.ERROR
                    };

                    DialogBox.ShowAlert(Strings.NO_SELECT_REPAIR_ERROR, objAlertDialogBoxParams,
                        ConfigurationSettings.GetThemeColor(ConfigurationSettings.GetProductName()),
                        ConfigurationSettings.m_strTextColor, ConfigurationSettings.GetProductName(), "");
                    return;
                }

                // Example: if rows a, b and c are checked and RepairedFiles already holds b, the
                // result is a and c, and boolDuplicateFound is true.
                selectedFiles = RemoveAlreadyRepairedFiles(selectedFiles, out boolDuplicateFound);

                // The duplicate alert does not stop the submit: the remaining paths are still
                // added below. If every selected path was a duplicate, nothing is added, but
                // OnFilesAdded is still called.
                if (boolDuplicateFound)
                {
                    DialogBoxParams objAlertDialogBoxParams = new DialogBoxParams()
                    {
                        Mode = DialogBoxType.OK,
                        Level = DialogBoxLevel.ERROR
                    };

                    DialogBox.ShowAlert(Strings.FILE_DUPLICATE_ADD, objAlertDialogBoxParams,
                        ConfigurationSettings.GetThemeColor(ConfigurationSettings.GetProductName()),
                        ConfigurationSettings.m_strTextColor, ConfigurationSettings.GetProductName(), "");
                }

                foreach (var file in selectedFiles)
                {
                    // Each path goes into both lists, so submitting it again later is reported as
                    // a duplicate.
                    MainWindow_ViewModel.MainWindow_VMInstance.FilesToRepair?.Add(file);
                    MainWindow_ViewModel.MainWindow_VMInstance.RepairedFiles?.Add(file);
                }

                View.AddFile.AddFile_WindowInstance.OnFilesAdded();
            }
            catch (Exception Ex)
            {
                Common.LogFile.Error(Ex.Message);
                Common.LogFile.Error(Ex.StackTrace);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void StartWorkerThread(object sender, DoWorkEventArgs p_args)
        {
            List<FileInfoDataModel> objAllFiles = new List<FileInfoDataModel>();
            try
            {
                // The argument is the path given to RunWorkerAsync: either the folder chosen in
                // the folder dialog or the search command's parameter. A null argument throws here
                // and is only logged.
                string strPath = p_args.Argument.ToString();

                // An empty or missing path adds nothing. RunWorkerCompleted still runs afterwards
                // and closes the progress window.
                if (!string.IsNullOrEmpty(strPath) && Directory.Exists(strPath))
                {
                    DirectoryInfo path = new DirectoryInfo(strPath);
                    // The flag is checked again because the folder-dialog route also runs this
                    // worker. With it off, only the chosen folder's top level is read, through
                    // FetchFilesWithoutRecursion.
                    if (RecursiveSearch)
                    {
                        // Besides filling objAllFiles, ListFilesRecursively appends every match
                        // onto FileList as well, through the UI thread, while the walk is running.
                        ListFilesRecursively(path, ref objAllFiles);
                        if (objAllFiles != null && objAllFiles.Count > 0)
                        {
                            // The final list holds only the matches from this walk, so rows that
                            // were in FileList before the search are dropped.
                            FileList = objAllFiles;
                        }
                        else if (objAllFiles.Count == 0)
                        {
                            // Dispatcher.Invoke blocks this worker until the UI-thread delegate
                            // returns. Afterwards the completion handler finds m_progressView null
                            // and only re-enables the controls.
                            Application.Current.Dispatcher.Invoke(() =>
                            {
                                m_progressView.Tag = "Completed";
                                m_progressView?.Close();
                                m_progressView = null;
                                DialogBoxParams objDialogBoxParam = new DialogBoxParams()
                                {
                                    Level = DialogBoxLevel.ERROR,
                                    Mode = DialogBoxType.OK,
                                };
                                DialogBox.ShowAlert(Strings.FILES_NOT_FOUND, objDialogBoxParam,
                                        ConfigurationSettings.GetThemeColor(ConfigurationSettings.GetProductName()),
                                        "#FFFFFF", ConfigurationSettings.GetProductName(), "");
                            });
                        }
                    }
                    else
                    {
                        FileList = FetchFilesWithoutRecursion(path.FullName);
                    }
                }
            }
            catch (Exception Ex)
            {
                Common.LogFile.Error(Ex.Message);
                Common.LogFile.Error(Ex.StackTrace);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void F_workerVolumeSearcher_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                if (m_progressView != null)
                {
                    // Shared completion handler for recursive searches and folder adds, run on the
                    // UI thread. It also runs after an abort, because the walk simply returns
                    // early.
                    m_progressView.Tag = "Completed";
                }
                m_progressView?.Close();
                EnableSearch = true;
                m_progressView = null;
                IsWindowEnabled = true;
            }
            catch (Exception Ex)
            {
                Common.LogFile.Error(Ex.Message);
                Common.LogFile.Error(Ex.StackTrace);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void F_workerNonRecursiveSearch_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Runs on the worker thread. A null path makes FetchFilesWithoutRecursion log the
                // error and return an empty list, which still replaces FileList.
                FileList = FetchFilesWithoutRecursion(e.Argument as string);
            }
            catch (Exception Ex)
            {
                Common.LogFile.Error(Ex.Message);
                Common.LogFile.Error(Ex.StackTrace);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void F_workerNonRecursiveSearch_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // Performs the same cleanup as F_workerVolumeSearcher_RunWorkerCompleted, in a
                // different order, for the non-recursive search worker.
                IsWindowEnabled = true;
                if (m_progressView != null)
                {
                    m_progressView.Tag = "Completed";
                }
                m_progressView?.Close();
                EnableSearch = true;
                m_progressView = null;
            }
            catch (Exception Ex)
            {
                Common.LogFile.Error(Ex.Message);
                Common.LogFile.Error(Ex.StackTrace);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<FileInfoDataModel> SelectFiles()
        {
            double fprogress = 0;
            // Starts as the current FileList, so cancelling the dialog returns the list unchanged.
            // A confirmed selection replaces it with a new list holding only the chosen files.
            List<FileInfoDataModel> lstSelectedFileList = FileList;
            try
            {
                System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog()
                {
                    Filter = ConfigurationSettings.GetFileExtensionFilter(ConfigurationSettings.m_strProductName),
                    CheckFileExists = true,
                    CheckPathExists = true,
                    AutoUpgradeEnabled = true,
                    Multiselect = true,
                    Title = ConfigurationSettings.m_strProductName
                };

                if (System.Windows.Forms.DialogResult.OK == openFileDialog.ShowDialog())
                {
                    // Always builds a new progress window here, overwriting any reference still
                    // held in m_progressView.
                    m_progressView = new ProgressView(ConfigurationSettings.GetThemeColor(ConfigurationSettings.GetProductName()), ConfigurationSettings.m_strTextColor, ConfigurationSettings.GetProductName());
                    m_progressView.ProcessStopped += new StopProcess(P_ProgressWindow_event_AbortSearch);
                    IsWindowEnabled = false;
                    m_progressView.Show();

                    string[] lstSelectedFiles = openFileDialog.FileNames;

                    if (lstSelectedFiles != null && lstSelectedFiles.Length != 0)
                    {
                        lstSelectedFileList = new List<FileInfoDataModel>();
                        int fileCount = 1;

                        foreach (string filePath in lstSelectedFiles)
                        {
                            if (AbortSearch)
                            {
                                // Returns null rather than the partial list, and
                                // BtnClick_SelectSource assigns that null to FileList.
                                // IsWindowEnabled is not restored on this path.
                                return null;
                            }
                            try
                            {
                                FileInfo selectedFile = new FileInfo(filePath);

                                FileInfoDataModel selectedFileDataModel = new FileInfoDataModel
                                {
                                    Select = s_MasterCheckBoxStatus,
                                    Path = filePath,
                                    Size = selectedFile.Length / 1024
                                };
                                lstSelectedFileList?.Add(selectedFileDataModel);
                                m_progressView.ModelReference.ProgressItem = selectedFile.FullName;
                                // fileCount starts at 1 and is incremented after use, so with 4
                                // files the bar reads 25, 50, 75 and 100.
                                fprogress = ((double)fileCount++ / (double)lstSelectedFiles.Length) * 100;
                                m_progressView.ModelReference.ProgressPercentage = (int)fprogress;
                            }
                            catch (Exception Ex)
                            {
                                Common.LogFile.Error(Ex.Message);
                                Common.LogFile.Error(Ex.StackTrace);
                            }
                        }
                    }
                    IsWindowEnabled = true;
                }
            }
            catch (Exception Ex)
            {
                Common.LogFile.Error(Ex.Message);
                Common.LogFile.Error(Ex.StackTrace);
            }
            return lstSelectedFileList;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<FileInfoDataModel> SelectFilesFromFolder()
        {
            // Returned immediately, before the worker finds anything. The worker assigns the real
            // result to FileList later.
            List<FileInfoDataModel> lstSelectedFileList = FileList;
            try
            {
                System.Windows.Forms.FolderBrowserDialog folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog
                {
                    Description = Strings.FOLDER_DIALOG_TEXT,
                    ShowNewFolderButton = false
                };

                System.Windows.Forms.DialogResult userResult = folderBrowserDialog.ShowDialog();

                if (System.Windows.Forms.DialogResult.OK == userResult)
                {
                    if (m_progressView == null)
                    {
                        m_progressView = new ProgressView(ConfigurationSettings.GetThemeColor(ConfigurationSettings.GetProductName()), "#FFFFFF", ConfigurationSettings.GetProductName());
                    }
                    // Removing before adding keeps exactly one subscription on a reused window,
                    // because delegates to the same instance method compare equal.
                    m_progressView.ProcessStopped -= new StopProcess(P_ProgressWindow_event_AbortSearch);
                    m_progressView.ProcessStopped += new StopProcess(P_ProgressWindow_event_AbortSearch);
                    IsWindowEnabled = false;
                    m_progressView.Show();
                    m_workerVolumeSearcher = new BackgroundWorker();
                    m_workerVolumeSearcher.WorkerSupportsCancellation = true;
                    m_workerVolumeSearcher.DoWork += StartWorkerThread;
                    m_workerVolumeSearcher.RunWorkerCompleted += F_workerVolumeSearcher_RunWorkerCompleted;
                    // The chosen folder goes to StartWorkerThread, which walks it recursively or
                    // reads only its top level depending on RecursiveSearch.
                    m_workerVolumeSearcher.RunWorkerAsync(folderBrowserDialog.SelectedPath);
                }
            }
            catch (Exception Ex)
            {
                Common.LogFile.Error(Ex.Message);
                Common.LogFile.Error(Ex.StackTrace);
            }
            return lstSelectedFileList;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ListFilesRecursively(DirectoryInfo p_CurrentDirectory, ref List<FileInfoDataModel> p_listFiles)
        {
            try
            {
                double fprogress = 0;
                int fileCount = 1;
                // Progress restarts at 0 for each folder visited, so the bar shows progress within
                // one folder and the item text names that folder.
                m_progressView.ModelReference.ProgressItem = p_CurrentDirectory.FullName;
                m_progressView.ModelReference.ProgressPercentage = 0;
                string strProductName = ConfigurationSettings.GetProductName();
                string strSearchFilter = string.Empty;

                // The filter is chosen again on every folder visited. Contains is case-sensitive,
                // and each branch also accepts an upper-case extension spelling in the product
                // name.
                if (strProductName.Contains("Word") || strProductName.Contains("DOCX"))
                {
                    strSearchFilter = ConfigurationSettings.m_strFileSearchFilter_Word;
                }
                else if (strProductName.Contains("Excel") || strProductName.Contains("XLSX"))
                {
                    strSearchFilter = ConfigurationSettings.m_strFileSearchFilter_Excel;
                }
                else if (strProductName.Contains("PowerPoint") || strProductName.Contains("PPTX"))
                {
                    strSearchFilter = ConfigurationSettings.m_strFileSearchFilter_Powerpoint;
                }

                // GetFiles with a pattern looks only at this folder; subfolders are handled by the
                // recursion below. If access is denied, the outer catch skips this folder and its
                // whole subtree without logging.
                FileInfo[] allFiles = p_CurrentDirectory.GetFiles(strSearchFilter);
                foreach (FileInfo fileFoundInDirectory in allFiles)
                {
                    if (AbortSearch)
                    {
                        return;
                    }

                    try
                    {
                        FileInfo file = new FileInfo(fileFoundInDirectory.FullName);

                        FileInfoDataModel objFileInfoDataModel = new FileInfoDataModel
                        {
                            Select = s_MasterCheckBoxStatus,
                            Path = file.FullName,
                            Size = file.Length / 1024
                        };

                        // The same entry is also added to FileList, on the UI thread that reads
                        // it, and the caller later replaces FileList with p_listFiles when that
                        // list is not empty.
                        Application.Current.Dispatcher.Invoke(() => FileList?.Add(objFileInfoDataModel));
                        // p_listFiles is passed by ref and shared by every recursion level. It
                        // collects matches from the whole tree in visiting order, with a folder's
                        // files before those of its subfolders.
                        p_listFiles?.Add(objFileInfoDataModel);

                        // Example: a folder with 3 matches reports 34, 67 and 100, because
                        // Math.Ceiling rounds 33.3 and 66.7 up.
                        fprogress = ((double)fileCount++ / (double)allFiles.Length) * 100;

                        m_progressView.ModelReference.ProgressPercentage = (int)Math.Ceiling(fprogress);

                        // Pauses 20 ms after each match, so 500 matches add at least 10 seconds to
                        // the walk.
                        System.Threading.Thread.Sleep(20);
                    }
                    catch (System.Security.SecurityException Ex)
                    {
                        Common.LogFile.Error(Ex.Message);
                        Common.LogFile.Error(Ex.StackTrace);
                    }
                    catch (Exception e)
                    {
                        Common.LogFile.Error(e.Message);
                        Common.LogFile.Error(e.StackTrace);
                    }
                }
                // Set to 100 after the file loop, even for a folder with no matches. An abort
                // returns before reaching this line.
                m_progressView.ModelReference.ProgressPercentage = 100;

                DirectoryInfo[] allDirectoriesFoundInCurrentFolder = p_CurrentDirectory.GetDirectories();

                foreach (DirectoryInfo directoryFoundInCurrentFolder in allDirectoriesFoundInCurrentFolder)
                {
                    // The walk is depth-first, and the flag is checked between subfolders as well
                    // as between files. A return at any depth unwinds through the callers' loops,
                    // each of which sees the flag and returns too.
                    if (AbortSearch)
                    {
                        return;
                    }

                    try
                    {
                        DirectoryInfo subDirectory = new DirectoryInfo(directoryFoundInCurrentFolder.FullName);
                        // Errors from one subfolder are logged and the remaining subfolders are
                        // still visited.
                        ListFilesRecursively(subDirectory, ref p_listFiles);
                    }
                    catch (Exception Ex)
                    {
                        Common.LogFile.Error(Ex.Message);
                        Common.LogFile.Error(Ex.StackTrace);
                    }
                }
            }
            catch (System.UnauthorizedAccessException)
            {
            }
            catch (Exception Ex)
            {
                Common.LogFile.Error(Ex.Message);
                Common.LogFile.Error(Ex.StackTrace);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PopulateDriveList()
        {
            List<string> lstDriveList = new List<string>();
            try
            {
                // Each drive contributes its root name, such as "C:\", for every drive the system
                // reports. Any failure is logged and leaves DriveList unchanged.
                foreach (DriveInfo drive in DriveInfo.GetDrives())
                {
                    lstDriveList?.Add(drive.Name);
                }
                if (lstDriveList != null)
                {
                    DriveList = lstDriveList;
                }
            }
            catch (Exception Ex)
            {
                Common.LogFile.Error(Ex.Message);
                Common.LogFile.Error(Ex.StackTrace);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<FileInfoDataModel> FetchFilesWithoutRecursion(string f_strPath)
        {
            double fprogress = 0;
            int totalFileCount = 0;
            List<FileInfoDataModel> f_listFile = new List<FileInfoDataModel>();

            try
            {
                string strProductName = ConfigurationSettings.GetProductName();
                string strSearchFilter = string.Empty;

                if (strProductName.Contains("Word") || strProductName.Contains("DOCX"))
                {
                    strSearchFilter = ConfigurationSettings.m_strFileSearchFilter_Word;
                }
                else if (strProductName.Contains("Excel") || strProductName.Contains("XLSX"))
                {
                    strSearchFilter = ConfigurationSettings.m_strFileSearchFilter_Excel;
                }
                else if (strProductName.Contains("PowerPoint") || strProductName.Contains("PPTX"))
                {
                    strSearchFilter = ConfigurationSettings.m_strFileSearchFilter_Powerpoint;
                }

                // Reads only the top level of the folder. A missing folder throws, the catch below
                // logs it, and an empty list is returned without showing the not-found alert.
                string[] allFiles = Directory.GetFiles(f_strPath, strSearchFilter, SearchOption.TopDirectoryOnly);
                if (allFiles != null && allFiles.Length > 0)
                {
                    foreach (string file in allFiles)
                    {
                        if (AbortSearch)
                        {
                            // On abort, returns the rows gathered so far rather than null, unlike
                            // SelectFiles.
                            return f_listFile;
                        }
                        FileInfo objFileInfo = new FileInfo(file);

                        FileInfoDataModel objFileDataModel = new FileInfoDataModel
                        {
                            Select = s_MasterCheckBoxStatus,
                            Path = file,
                            Size = objFileInfo.Length / 1024
                        };

                        f_listFile?.Add(objFileDataModel);
                        m_progressView.ModelReference.ProgressItem = objFileInfo.FullName;
                        // totalFileCount starts at 0 and is incremented after use, so with 4 files
                        // the bar reads 0, 25, 50 and 75.
                        fprogress = (int)(((double)totalFileCount++ / (double)allFiles.Length) * 100);
                        m_progressView.ModelReference.ProgressPercentage = (int)fprogress;
                    }
                }
                else
                {
                    // When no file matches, the progress window is closed and an alert shown on
                    // the UI thread. The empty list is still returned, and callers assign it to
                    // FileList.
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        m_progressView.Tag = "Completed";
                        m_progressView?.Close();
                        m_progressView = null;

                        DialogBoxParams objDialogBoxParam = new DialogBoxParams()
                        {
                            Level = DialogBoxLevel.ERROR,
                            Mode = DialogBoxType.OK
                        };
                        DialogBox.ShowAlert(Strings.FILES_NOT_FOUND, objDialogBoxParam,
                            ConfigurationSettings.GetThemeColor(ConfigurationSettings.GetProductName()), "#FFFFFF",
                            ConfigurationSettings.GetProductName(), "");
                    });
                }
            }
            catch (Exception Ex)
            {
                Common.LogFile.Error(Ex.Message);
                Common.LogFile.Error(Ex.StackTrace);
            }
            return f_listFile;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private IEnumerable<string> RemoveAlreadyRepairedFiles(IEnumerable<string> f_filesToRepair, out bool p_boolDuplicateFound)
        {
            List<string> lstFilesToRepair = new List<string>();
            p_boolDuplicateFound = false;
            try
            {
                // Comparison uses List<string>.Contains, which is ordinal and case-sensitive, so
                // paths that differ only in letter case count as different files.
                List<string> repairedFiles = MainWindow_ViewModel.MainWindow_VMInstance.RepairedFiles;

                if (repairedFiles != null && repairedFiles.Count() > 0)
                {
                    foreach (string fileToRepair in f_filesToRepair)
                    {
                        if (!repairedFiles.Contains(fileToRepair))
                        {
                            lstFilesToRepair?.Add(fileToRepair);
                        }
                        else
                        {
                            p_boolDuplicateFound = true;
                        }
                    }
                    return lstFilesToRepair;
                }

                // With no earlier submissions, the input sequence is returned as is, possibly
                // still the deferred query, and the flag stays false.
                return f_filesToRepair;
            }
            catch (Exception Ex)
            {
                Common.LogFile.Error(Ex.Message);
                Common.LogFile.Error(Ex.StackTrace);
            }
            // Reached only after an exception; it returns the paths collected before the failure.
            return lstFilesToRepair;
        }

        /// <summary>
        /// Call when property changes
        /// </summary>
        /// <param name="p_strPropertyName"> Property name as a string parameter</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void OnPropertyChanged(string p_strPropertyName)
        {
            // The null-conditional call reads the event delegate once, so a handler removed
            // between the check and the call cannot cause a null dereference.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(p_strPropertyName));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void P_ProgressWindow_event_AbortSearch(object sender)
        {
            // Set before anything else, so running loops see the stop request even if the code
            // below throws.
            AbortSearch = true;
            try
            {

                // While the tracked worker is busy, only cancellation is requested; the loops stop
                // through AbortSearch, and the completion handler closes the window.
                if (m_workerVolumeSearcher != null && m_workerVolumeSearcher.IsBusy)
                {
                    m_workerVolumeSearcher.CancelAsync();
                    DialogBoxParams objAlertDialogBoxParams = new DialogBoxParams()
                    {
                        Level = DialogBoxLevel.ERROR,
                        Mode = DialogBoxType.OK
                    };
                }
                else
                {
                    if (sender == null)
                    {
                        return;
                    }
                    // Runs when no tracked worker is busy and the sender is non-null. It closes
                    // the window and re-enables the dialog, but m_progressView keeps its
                    // reference.
                    m_progressView.Tag = "Completed";
                    m_progressView?.Close();
                    IsWindowEnabled = true;
                }
            }
            catch (Exception Ex)
            {
                Common.LogFile.Error(Ex.Message);
                Common.LogFile.Error(Ex.StackTrace);
            }
        }
        #endregion
    }
}
