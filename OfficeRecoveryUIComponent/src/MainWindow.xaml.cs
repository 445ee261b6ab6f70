/*
 * Runs the application's main window and how it starts and shuts down. The constructor first
 * checks for a second running copy, then builds the view model and routes its ApplicationClosed
 * event into the same OnClosing confirmation used by the close button. It sets the demo flag from
 * the product name or the command line, and shows only the placeholder image at start. A double
 * click on a tree check box chooses which preview surface to show for the product and, unless
 * loading is aborted, hands the sender to the view model. Closing asks for confirmation, closes
 * the hosted control, starts a thread that deletes temporary folders, and shuts the application
 * down.
 */
using OfficeRecoveryUIComponent.AxContainer;
using OfficeRecoveryUIComponent.Classes.ViewModels;
using System;
using System.Diagnostics;
using System.Windows;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Threading;
using System.Collections.ObjectModel;
using System.IO;
using UIFrameworkUtils.Customizations;
using UIFrameworkUtils.Views;

namespace OfficeRecoveryUIComponent
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        #region Public Variables

        /// <summary>
        /// Filled in by the constructor from the host control declared in XAML, and null until a
        /// MainWindow has been constructed; OnClosing reaches the hosted control through the static
        /// property.
        /// </summary>
        private static OfficeRecoveryUIComponent.AxContainer.ObjectHolder m_objAxObjectHolder;
        public static OfficeRecoveryUIComponent.AxContainer.ObjectHolder Obj_AxObjectHolder
        {
            get { return m_objAxObjectHolder; }
            set { }
        }

        /// <summary>
        /// Assigned as the constructor's last step, so it is null while the constructor runs and
        /// afterwards refers to the most recently constructed window.
        /// </summary>
        private static MainWindow m_SelfReference;
        public static MainWindow MainWindow_WindowInstance
        {
            get { return m_SelfReference; }
        }

        #endregion Public Variables

        #region Private Variables

        private OfficeRecoveryUIComponent.Classes.ViewModels.MainWindow_ViewModel m_Model;

        #endregion Private Variables

        #region Public Methods

        /// <summary>
        /// To Initialize Control, Perform Demo Checks, etc
        /// </summary>
        public MainWindow()
        {
            // Runs before InitializeComponent; if another process with the same name exists and
            // the dialog returns true, the application is asked to shut down.
            IsInstanceAlreadyRunning();
            System.Threading.Thread.Sleep(2000);
            InitializeComponent();
          

            // The view model must exist and become the DataContext before the framework is
            // initialised, because DemoVersion and InitializeUIFramework act on this same
            // instance.
            m_Model = new MainWindow_ViewModel();
            m_Model.ApplicationClosed += new ApplicationClosedEventHandler(OnClosing);
            this.DataContext = m_Model;

            // Published through Obj_AxObjectHolder so that OnClosing can call CloseExcel or
            // ClosePowerPoint on it.
            m_objAxObjectHolder = this.controlActiveXHolder;

            // Sets m_Model.DemoVersion before InitializeUIFramework runs.
            CheckIfProductIsDemoVersion(this.m_Model);
            m_Model.InitializeUIFramework();

            // Start state: both preview surfaces are hidden and only the substitute image shows,
            // until a double click calls SetVisibilityOfDependentContent.
            this.documentViewer.Visibility = Visibility.Hidden;
            this.winFormHost.Visibility = Visibility.Hidden;
            this.DocViewSubstitute.Visibility = Visibility.Visible;

            m_SelfReference = this;
        }
        #endregion Public Methods

        #region Private Methods
        
        /// <summary>
        ///     To Set Visibility of controls according to the Software.
        /// </summary>
        /// <param name="f_strProductName"> Pleases provide Product Name </param>
        private void SetVisibilityOfDependentContent(string f_strProductName, out bool p_boolAbortLoading)
        {
            // Loading goes on by default; only the branch for a missing installation with an
            // "Excel" or "PowerPoint" product name sets this to true.
            p_boolAbortLoading = false;
            // When the installation check passes, one preview surface is shown, chosen by a
            // substring of the product name: the document viewer for "Word" or "DOCX", and the
            // WinForms host with the ActiveX holder for the other four substrings. A name that
            // matches none of them leaves visibility as it was.
            if(ConfigurationSettings.CheckForOfficeInstallation(f_strProductName))
            {
                if (f_strProductName.Contains("Word") || f_strProductName.Contains("DOCX"))
                {
                    this.documentViewer.Visibility = Visibility.Visible;
                    this.DocViewSubstitute.Visibility = Visibility.Hidden;
                    this.winFormHost.Visibility = Visibility.Hidden;
               }
                else if (f_strProductName.Contains("Excel") || f_strProductName.Contains("XLSX"))
                {
                    this.documentViewer.Visibility = Visibility.Hidden;
                    this.DocViewSubstitute.Visibility = Visibility.Hidden;
                    this.winFormHost.Visibility = Visibility.Visible;
                    this.controlActiveXHolder.Visible = true;
                }
                else if (f_strProductName.Contains("PowerPoint") || f_strProductName.Contains("PPTX"))
                {
                    this.documentViewer.Visibility = Visibility.Hidden;
                    this.DocViewSubstitute.Visibility = Visibility.Hidden;
                    this.winFormHost.Visibility = Visibility.Visible;
                    this.controlActiveXHolder.Visible = true;
                }
            }
            else
            {
                // Installation missing: both previews are hidden and a warning image, chosen by
                // product substring, goes into the substitute. "Word" is tested before "DOCX", so
                // a name containing both gets the first image.
                this.documentViewer.Visibility = Visibility.Hidden;
                this.controlActiveXHolder.Visible = false;
                this.winFormHost.Visibility = Visibility.Hidden;

                // set image
                Uri DocViewSubstituteImageSource = null;
                if (f_strProductName.Contains("Word"))
                {
                    DocViewSubstituteImageSource = new Uri("/PrinoVex Word Recovery;component/Images/InteropMissing.png", UriKind.Relative);
                }
                else if (f_strProductName.Contains("Excel"))
                {
                    DocViewSubstituteImageSource = new Uri("/PrinoVex Excel Recovery;component/Images/InteropMissing_Excel.png", UriKind.Relative);
                    // For example, a product name containing "Excel" that fails the installation
                    // check shows this image and makes CheckBox_MouseDoubleClick return before
                    // ClickPreview; the "Word", "DOCX", "XLSX" and "PPTX" cases still go on to
                    // ClickPreview.
                    p_boolAbortLoading = true;
                }
                else if (f_strProductName.Contains("PowerPoint"))
                {
                    DocViewSubstituteImageSource = new Uri("/PrinoVex Powerpoint Recovery;component/Images/InteropMissing_PowerPoint.png", UriKind.Relative);
                    p_boolAbortLoading = true;
                }
                else if (f_strProductName.Contains("DOCX"))
                {
                    DocViewSubstituteImageSource = new Uri("/PrinoVex DOCX Viewer;component/Images/docx-viewer-step-warning.png", UriKind.Relative);
                }
                else if (f_strProductName.Contains("XLSX"))
                {
                    DocViewSubstituteImageSource = new Uri("/PrinoVex XLSX Viewer;component/Images/xlsx-viewer-step-warning.png", UriKind.Relative);
                }
                else if (f_strProductName.Contains("PPTX"))
                {
                    DocViewSubstituteImageSource = new Uri("/PrinoVex PPTX Viewer;component/Images/pptx-viewer-step-warning.png", UriKind.Relative);
                }
                // The image is loaded from a relative component resource URI, and the substitute
                // is made visible only after its source has been set.
                DocViewSubstitute.Source = new BitmapImage(DocViewSubstituteImageSource);
                this.DocViewSubstitute.Visibility = Visibility.Visible;
                
            }
        }
        #region Resolved Crisis Environment Issues
        /// <summary>
        /// Reports whether any running process has exactly this name, compared case-sensitively and
        /// ordinally; the loop does not stop at the first match. A failure while listing processes
        /// is logged and reported as false.
        /// </summary>
        private bool IsOfficeProductRunning(string p_strOfficeProduct)
        {
            bool result = false;
            try
            {
                foreach (Process item in Process.GetProcesses())
                {
                    if (item.ProcessName == p_strOfficeProduct)
                    {
                        result = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Common.LogFile.Error(ex.Message);
                Common.LogFile.Error(ex.StackTrace);
            }
            return result;
        }
        #endregion  Resolved Crisis Environment Issues

        /// <summary>
        /// Shows an informational OK dialog when another copy is running, and requests Shutdown
        /// only if ShowAlert returns true. Any exception, including one from the dialog, is logged
        /// and the constructor goes on.
        /// </summary>
        private void IsInstanceAlreadyRunning()
        {
            try
            {
                if (CheckIfAppRunning())
                {
                    DialogBoxParams dialogBoxParams = new DialogBoxParams();
                    dialogBoxParams.Level = DialogBoxLevel.INFO;
                    dialogBoxParams.Mode = DialogBoxType.OK;

                    if (DialogBox.ShowAlert(Strings.APP_ALREADY_RUNNING, dialogBoxParams, ConfigurationSettings.GetThemeColor(ConfigurationSettings.GetProductName()),
                                                                       "#" + "FFFFFF", ConfigurationSettings.GetProductName(), string.Empty))
                    {
                        System.Windows.Application.Current.Shutdown();
                    }
                }
            }
            catch (Exception ex)
            {
                Common.LogFile.Error(ex.Message);
                Common.LogFile.Error(ex.StackTrace);
            }
        }
        /// <summary>
        ///     Used to close the application process on click on closing 'X'
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // Asks for a yes or no confirmation. On yes, the hosted control is closed before
            // shutdown; on no, the close is cancelled and the window stays open.
            DialogBoxParams dialogBoxParams = new DialogBoxParams();
            dialogBoxParams.Level = DialogBoxLevel.CONFIRM;
            dialogBoxParams.Mode = DialogBoxType.YESNO;
            if (DialogBox.ShowAlert(Strings.EXIT_APPLICATION, dialogBoxParams, ConfigurationSettings.GetThemeColor(ConfigurationSettings.GetProductName()), ConfigurationSettings.m_strTextColor,
                                           ConfigurationSettings.GetProductName(), string.Empty))
            {
                // The product name is matched by substring; names containing neither "Excel" nor
                // "PowerPoint" skip the cleanup of the hosted control.
                if ((ConfigurationSettings.GetProductName().Contains("Excel")))
                {
                    MainWindow.Obj_AxObjectHolder.CloseExcel();
                }
                else if ((ConfigurationSettings.GetProductName().Contains("PowerPoint")))
                {
                    MainWindow.Obj_AxObjectHolder.ClosePowerPoint();
                }
                base.OnClosing(e);

                // Start a new thread to remove temp files. It is a foreground thread, so the
                // process waits for it after Shutdown.
                DoWorkEventArgs argsGarbageCleaner = new DoWorkEventArgs(OfficeRecoveryUIComponent.Classes.ViewModels.MainWindow_ViewModel.MainWindow_VMInstance.FolderTree);
                // FolderTree is read from the view model's static instance before Shutdown, and
                // the worker method is called directly with a null sender instead of through a
                // BackgroundWorker.
                new Thread(() => F_workerGarbageCleaner_DoWork(null, argsGarbageCleaner)).Start();

                System.Windows.Application.Current.Shutdown();
            }
            else
            {
                // Cancel is set before the base call, so subscribers to the Closing event see a
                // cancelled close.
                e.Cancel = true;
                base.OnClosing(e);
            }
        }

        /// <summary>
        /// Walks each root of the tree collection and recursively deletes each item's
        /// TemporaryLocation and PreviewMetaData folders when they exist. A failure on one item is
        /// logged and the loop moves on; a failure outside the per-item block, such as a null
        /// argument or one of the wrong type, ends the whole pass and is logged.
        /// </summary>
        private void F_workerGarbageCleaner_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            { 
            ObservableCollection<OfficeRecoveryUIComponent.Classes.Tree_FolderView.Tree_DataModel> rootCollection = (ObservableCollection<OfficeRecoveryUIComponent.Classes.Tree_FolderView.Tree_DataModel>)e.Argument;
            foreach (OfficeRecoveryUIComponent.Classes.Tree_FolderView.Tree_DataModel root in rootCollection)
                {
                    foreach (OfficeRecoveryUIComponent.Classes.Tree_FolderView.TreeItem item in root.ItemList)
                    {
                        try
                        {
                            // Directory.Exists returns false for null or empty paths, so items
                            // without these folders are skipped rather than thrown on.
                            if (Directory.Exists(item.FileInfo.TemporaryLocation))
                                Directory.Delete(item.FileInfo.TemporaryLocation, true);

                            if (Directory.Exists(item.FileInfo.PreviewMetaData))
                                Directory.Delete(item.FileInfo.PreviewMetaData, true);
                        }
                        catch (Exception ex)
                        {
                            Common.LogFile.Error("On Close Garbage Collector :: " + ex.Message);
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                Common.LogFile.Error(ex.Message);
                Common.LogFile.Error(ex.StackTrace);
            }
        }
        /// <summary>
        ///     Return True or False based on instance found.
        /// </summary>
        /// <returns>
        ///     True if instance already running. False otherwise.
        /// </returns>
        private static bool CheckIfAppRunning()
        {
            try
            {
                // Counts the processes that share the current process name; a count above one
                // means another copy is running. Any exception is treated as not running, so this
                // check does not stop startup.
                if (Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName).Length > 1) return true;
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }


        /// <summary>
        /// Decides the demo flag in order. A product name containing VIEWER_PRO means full and is
        /// tested first, so a name with both strings counts as full; VIEWER means demo. Otherwise
        /// the second and third command-line arguments decide, and fewer than three arguments
        /// return -1 with DemoVersion left as it was.
        /// </summary>
        private int CheckIfProductIsDemoVersion(MainWindow_ViewModel p_Model)
        {
            try
            {
                if (ConfigurationSettings.GetProductName().Contains(Strings.VIEWER_PRO))
                {
                    p_Model.DemoVersion = false;
                    return 0;
                }
                else if (ConfigurationSettings.GetProductName().Contains(Strings.VIEWER))
                {
                    p_Model.DemoVersion = true;
                    return 0;
                }

                string[] args = Environment.GetCommandLineArgs();

                // no arguments  
                if (args.Length < 3)
                {
                    return -1; // Demo App
                }

                // Example: launched with the arguments FULL 101, args is the executable path
                // followed by "FULL" and "101", so s is "FULL 101". DemoVersion becomes false and
                // a license-activated notice is shown. Any pair that is not recognised requests
                // application shutdown.
                string s = args[1] + " " + args[2];
                if ("FULL 100" == s || ConfigurationSettings.GetProductName().Contains(Strings.VIEWER_PRO))
                {
                    p_Model.DemoVersion = false;
                }
                else if ("FULL 101" == s)
                {
                    p_Model.DemoVersion = false;
                    DialogBoxParams dialogBoxParams = new DialogBoxParams();
                    dialogBoxParams.Level = DialogBoxLevel.INFO;
                    dialogBoxParams.Mode = DialogBoxType.OK;
                    DialogBox.ShowAlert(Strings.LICENSE_ACTIVATED, dialogBoxParams, ConfigurationSettings.GetThemeColor(ConfigurationSettings.GetProductName()),
                                         "#" + "FFFFFF", ConfigurationSettings.GetProductName(), string.Empty);
                }
                else if ("DEMO 100" == s || ConfigurationSettings.GetProductName().Contains(Strings.VIEWER))
                {
                    p_Model.DemoVersion = true;
                }
                else
                {
                    Application.Current.Shutdown();
                }
            }
            catch (System.IndexOutOfRangeException)
            {
                return -1; // Demo App
            }
            catch (Exception ex)
            {
                Common.LogFile.Error(ex.Message);
                Common.LogFile.Error(ex.StackTrace);
            }

            // Reached after any branch that set the flag, after a shutdown request, and after a
            // logged exception.
            return 0; // Full App
        }

        #endregion Private Methods

        #region Event Handlers

        /// <summary>
        /// Event Handler of tree View item click
        /// </summary>
        /// <param name="sender">sender : sender for which it is invoked.</param>
        /// <param name="e">e : MouseButtonEventArgs</param>

        private void CheckBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Runs on every double click and reads the product name again, so the visible
                // preview surface is set before each preview.
                bool BoolAbortLoading = false;
                SetVisibilityOfDependentContent(ConfigurationSettings.GetProductName(), out BoolAbortLoading);
                // Comes back true only when the installation is missing and the product name
                // contains "Excel" or "PowerPoint".
                if (BoolAbortLoading) return;
                m_Model.ClickPreview(sender);
            }
            catch (Exception ex)
            {
                Common.LogFile.Error(ex.Message);
                Common.LogFile.Error(ex.StackTrace);
            }
        }

        private void richTextBox_PreviewExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // Marking copy, cut, paste or print as handled during the preview phase stops the
            // command's own handler from running when the static demo setting is on. Other
            // commands, and every command when the setting is off, pass through.
            if (e.Command == ApplicationCommands.Copy ||
               e.Command == ApplicationCommands.Cut ||
               e.Command == ApplicationCommands.Paste ||
               e.Command == ApplicationCommands.Print)
            {
                if (ConfigurationSettings.m_boolIsDemoVersion)
                {
                    e.Handled = true;
                    return;
                }
            }

        }

        #endregion Event Handlers
    }
}
