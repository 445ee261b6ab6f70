/*
 * Starts a single-instance WPF desktop app and holds the static settings and text it shares. Main
 * shows a splash image and runs App. App's OnStartup ends the process with exit code 1 if the
 * command line is wrong or another copy is found. Otherwise it sets MainWindow.xaml to load.
 * ConfigurationSettings reads product details from appSettings, using the key names held in
 * Strings. It also maps a product name to a theme colour, file filter or COM ProgID by substring
 * match. Common holds the shared log4net logger that the logging catch blocks write to.
 */
using UIFrameworkUtils.Customizations;
using System;
using System.Linq;
using System.IO;
using log4net;
using UIFrameworkUtils.Views;
using System.Configuration;
using System.Windows;
using System.Diagnostics;

namespace OfficeRecoveryUIComponent
{
    /// <summary>
    /// Holds the one logger shared by the whole app. The logger exists once the type is first
    /// touched, but log4net reads its configuration only when an instance is constructed.
    /// </summary>
    class Common
    {
        /// <summary>
        /// Set once by the static constructor. All code here uses it as Common.LogFile.
        /// </summary>
        internal static ILog LogFile;

        internal Common()
        {
            // Reads the log4net settings from the application's config file. Until this runs,
            // calls on LogFile go to an unconfigured repository.
            log4net.Config.XmlConfigurator.Configure(); 
        }

        static Common()
        {
            // Runs before any first use of Common, so LogFile is never null when the catch blocks
            // below reach it.
            LogFile = LogManager.GetLogger("OfficeRecovery");
        }
    }

    class Template
    {

    }

    public class App : System.Windows.Application
    {
        /// <summary>
        /// Runs both checks before deciding. As a result, the "already running" dialog can appear
        /// even when the arguments are wrong.
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            bool isParametersCorrect = AreParametersCorrect();
            bool isInstanceAlreadyRunning = IsInstanceAlreadyRunning();

            if (!isParametersCorrect || isInstanceAlreadyRunning)
            { 
                // Exit code 1 tells the caller that startup was refused.
                Shutdown(1);
                // Returning here leaves StartupUri unset, so no window is created while shutdown
                // proceeds.
                return;
            }

            // Setting StartupUri here, after the checks pass, is what makes WPF load the main
            // window once OnStartup returns.
            StartupUri = new Uri("MainWindow.xaml", UriKind.Relative);
        }
        /// <summary>
        /// Reports true only when another process is found and ShowAlert also returns true. Any
        /// other dialog result, or an exception, gives false, and startup continues.
        /// </summary>
        bool IsInstanceAlreadyRunning()
        {
            try
            {
                if (CheckIfAppRunning() == true)
                {
                    DialogBoxParams dialogBoxParams = new DialogBoxParams();
                    dialogBoxParams.Level = DialogBoxLevel.INFO;
                    dialogBoxParams.Mode = DialogBoxType.OK;

                    if (DialogBox.ShowAlert(Strings.APP_ALREADY_RUNNING, dialogBoxParams,
                        ConfigurationSettings.GetThemeColor(ConfigurationSettings.GetProductName()), "#FFFFFF",
                        ConfigurationSettings.GetProductName(), "") == true)
                    {
                        return true;
                    }
                } 
            }
            catch (Exception exc)
            {
                // Failures are logged and swallowed, so an error here never blocks startup.
                OfficeRecoveryUIComponent.Common.LogFile.Error(exc.Message);
                OfficeRecoveryUIComponent.Common.LogFile.Error(exc.StackTrace);
            }
            return false;
        }
        /// <summary>
        /// Matches processes by this process's own name. The list always includes the current
        /// process, so a count of 2 or more means a second copy is running.
        /// </summary>
        static bool CheckIfAppRunning()
        {
            try
            {
                if (System.Diagnostics.Process.GetProcessesByName
                    (System.Diagnostics.Process.GetCurrentProcess().ProcessName).Length > 1)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception)
            {
                // If the process list cannot be read, the app assumes it is alone.
                return false;
            }
        }
        /// <summary>
        /// GetCommandLineArgs puts the executable path in element 0, so a length of 3 means exactly
        /// two user arguments. For example, "app.exe a b" passes. "app.exe a" passes only when the
        /// product name contains "Viewer".
        /// </summary>
        bool AreParametersCorrect()
        {
            bool result = false;
            string[] CommandLineArguments = System.Environment.GetCommandLineArgs();
            string strProductName = ConfigurationSettings.GetProductName() ;

            if (CommandLineArguments.Length == 3)
            {
                result = true;
            }
            else if (strProductName.Contains(Strings.VIEWER))
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Application Entry Point.
        /// </summary>
        [System.STAThreadAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static void Main()
        {
            // The image path is resolved as a resource in this assembly.
            SplashScreen splashScreen = new SplashScreen("images/splash-powerpoint-recovery.png");
            // Passing true lets WPF close the splash on its own once the application has finished
            // loading.
            splashScreen.Show(true);
            OfficeRecoveryUIComponent.App app = new OfficeRecoveryUIComponent.App();
            // Blocks until the application shuts down, including the early Shutdown(1) path in
            // OnStartup.
            app.Run();
        }
    }

    /// <summary>
    /// Static settings shared across the UI. The getters read appSettings by the keys in Strings.
    /// The mapping methods choose a branch by case-sensitive substring tests on a product name.
    /// </summary>
    static class ConfigurationSettings
    {
        internal const string FULL_VERSION = "FULL 100";
        internal const string FULL_VERSION1 = "FULL 101";
        internal const string DEMO_VERSION = "DEMO 100";

        /// <summary>
        /// Starts as true. GetLicenseType and GetLicenseTypeForViewer pick their text from this
        /// flag.
        /// </summary>
        static internal bool m_boolIsDemoVersion = true;
        static internal string m_strProductName = string.Empty;
        static internal string m_strMainThemeColor = string.Empty;
        static internal string m_strTextColor = "#FFFFFF";

        /// <summary>
        /// Uses the file-dialog Filter format, which is a description, a pipe, then
        /// semicolon-separated patterns.
        /// </summary>
        static internal string m_strFileExtensionFilter_Word = "Office Files|*.docx;";
        static internal string m_strFileExtensionFilter_Excel = "Office Files|*.xlsx;";
        static internal string m_strFileExtensionFilter_Powerpoint = "Office Files|*.pptx;";

        /// <summary>
        /// Plain wildcard patterns of the kind used for directory file searches, one per product
        /// family.
        /// </summary>
        static internal string m_strFileSearchFilter_Excel = "*.xlsx";
        static internal string m_strFileSearchFilter_Word = "*.docx";
        static internal string m_strFileSearchFilter_Powerpoint = "*.pptx";

        /// <summary>
        /// The AppSettings indexer returns null for a missing key. The result is therefore null
        /// when the key is absent, and an empty string only when reading the config throws.
        /// </summary>
        static internal string GetProductName()
        {
            string strProductName = string.Empty;
            try
            {
                strProductName = ConfigurationManager.AppSettings[Strings.CONFIG_PRODUCT_NAME];
            }
            catch(Exception Exc)
            {
                Common.LogFile.Error(Exc.Message);
                Common.LogFile.Error(Exc.StackTrace);
            }
            return strProductName;
        }
        static internal string GetProductVersion()
        {
            string strProductVersion = string.Empty;
            try
            {
                strProductVersion = ConfigurationManager.AppSettings[Strings.CONFIG_PRODUCT_VERSION];
            }
            catch (Exception Exc)
            {
                Common.LogFile.Error(Exc.Message);
                Common.LogFile.Error(Exc.StackTrace);
            }
            return strProductVersion;
        }
        static internal string GetProductVersionMajor()
        {
            string strProductVersion = string.Empty;
            try
            {
                strProductVersion = ConfigurationManager.AppSettings[Strings.CONFIG_PRODUCT_VERSION_MAJOR];
            }
            catch (Exception Exc)
            {
                Common.LogFile.Error(Exc.Message);
                Common.LogFile.Error(Exc.StackTrace);
            }
            return strProductVersion;
        }
        /// <summary>
        /// Maps the demo flag to the suffix text shown for the full product.
        /// </summary>
        static internal string GetLicenseType()
        {
            if(m_boolIsDemoVersion == true)
            {
                return "(Demo Version)";
            }
            else
            {
                return "(Full Version)";
            }
        }
        /// <summary>
        /// The viewer flavour shows a suffix only in demo mode. Otherwise it returns an empty
        /// string.
        /// </summary>
        static internal string GetLicenseTypeForViewer()
        {
            if (m_boolIsDemoVersion == true)
            {
                return "- FREEWARE";
            }
            else
            {
                return string.Empty;
            }
        }
        static internal string GetProductLink()
        {
            string strProductLink = string.Empty;
            try
            {
                strProductLink = ConfigurationManager.AppSettings[Strings.CONFIG_PRODUCT_LINK];
            }
            catch (Exception Exc)
            {
                Common.LogFile.Error(Exc.Message);
                Common.LogFile.Error(Exc.StackTrace);
            }
            return strProductLink;
        }
        static internal string GetHelpLink()
        {
            string strProductLink = string.Empty;
            try
            {
                strProductLink = ConfigurationManager.AppSettings[Strings.CONFIG_HELP_LINK];
            }
            catch (Exception Exc)
            {
                Common.LogFile.Error(Exc.Message);
                Common.LogFile.Error(Exc.StackTrace);
            }
            return strProductLink;
        }
        static internal string GetBuyLink()
        {
            string strProductLink = string.Empty;
            try
            {
                strProductLink = ConfigurationManager.AppSettings[Strings.CONFIG_BUY_LINK];
            }
            catch (Exception Exc)
            {
                Common.LogFile.Error(Exc.Message);
                Common.LogFile.Error(Exc.StackTrace);
            }
            return strProductLink;
        }
        /// <summary>
        /// The branch order decides ties. "DOCX Repair" gives the first colour, and a name holding
        /// both a word-processor and a spreadsheet token also resolves to the first branch. A name
        /// with no token gives an empty string.
        /// </summary>
        static internal string GetThemeColor(string p_ProductName)
        {
            try
            {
                if (p_ProductName.Contains(Strings.MS_WORD) == true ||
                    p_ProductName.Contains(Strings.MS_DOCX) == true)
                {
                    return Strings.WORD_THEME_COLOR_STRING;
                }
                else if (p_ProductName.Contains(Strings.MS_EXCEL) == true ||
                         p_ProductName.Contains(Strings.MS_XLSX) == true)
                {
                    return Strings.EXCEL_THEME_COLOR_STRING;
                }
                else if (p_ProductName.Contains(Strings.MS_PPT) == true ||
                         p_ProductName.Contains(Strings.MS_PPTX) == true)
                {
                    return Strings.POWERPOINT_THEME_COLOR_STRING;
                }
                return string.Empty;
            }
            catch (Exception)
            {
                // Unlike the config getters, this method logs nothing and lets the exception reach
                // the caller unchanged.
                throw;
            }
        }
        /// <summary>
        /// Uses the same branch order as GetThemeColor, so a product name always yields a filter
        /// from the same family as its theme colour.
        /// </summary>
        static internal string GetFileExtensionFilter(string p_ProductName)
        {
            try
            {
                if (p_ProductName.Contains(Strings.MS_WORD) == true ||
                    p_ProductName.Contains(Strings.MS_DOCX) == true)
                {
                    return m_strFileExtensionFilter_Word;
                }
                else if (p_ProductName.Contains(Strings.MS_EXCEL) == true ||
                         p_ProductName.Contains(Strings.MS_XLSX) == true)
                {
                    return m_strFileExtensionFilter_Excel;
                }
                else if (p_ProductName.Contains(Strings.MS_PPT) == true ||
                         p_ProductName.Contains(Strings.MS_PPTX) == true)
                {
                    return m_strFileExtensionFilter_Powerpoint;
                }
                return string.Empty;
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// GetTypeFromProgID returns null, rather than throwing, when a ProgID is not registered.
        /// So this method is true only if the COM class for the matched family is registered. A
        /// name that matches no family leaves the type null and gives false.
        /// </summary>
        static internal bool CheckForOfficeInstallation(string p_ProductName)
        {
            bool isOfficeInstalled = false;
            Type _ApplicationType = null;
            try
            {
                if (p_ProductName.Contains(Strings.MS_WORD) == true ||
                    p_ProductName.Contains(Strings.MS_DOCX) == true)
                {
                    _ApplicationType = Type.GetTypeFromProgID("Word.Application");
                }
                else if (p_ProductName.Contains(Strings.MS_EXCEL) == true ||
                         p_ProductName.Contains(Strings.MS_XLSX) == true)
                {
                    _ApplicationType = Type.GetTypeFromProgID("Excel.Application");
                }
                else if (p_ProductName.Contains(Strings.MS_PPT) == true ||
                         p_ProductName.Contains(Strings.MS_PPTX) == true)
                {
                    _ApplicationType = Type.GetTypeFromProgID("PowerPoint.Application");
                } 

                if (_ApplicationType != null)
                {
                    isOfficeInstalled = true;
                }
            }
            catch (Exception Exc)
            {
                OfficeRecoveryUIComponent.Common.LogFile.Error(Exc.Message);
                OfficeRecoveryUIComponent.Common.LogFile.Error(Exc.StackTrace);
            }
            return isOfficeInstalled;
        }
        /// <summary>
        /// Any name containing "Viewer" counts, so "Viewer Pro" names are treated as viewers too.
        /// If reading the product name fails, the result is false.
        /// </summary>
        static internal bool CheckIfProductIsAViewer()
        {
            bool isViewer = false;

            try
            {
                // AreParametersCorrect uses the same substring test.
                if (GetProductName().Contains(Strings.VIEWER))
                {
                    isViewer = true;
                }
            }
            catch (Exception Exc)
            {
                OfficeRecoveryUIComponent.Common.LogFile.Error(Exc.Message);
                OfficeRecoveryUIComponent.Common.LogFile.Error(Exc.StackTrace);
            }
            return isViewer;
        }
    }

    /// <summary>
    /// Shared UI text and key names. The CONFIG_ entries are appSettings keys read by
    /// ConfigurationSettings, and the MS_ constants are the substrings its mapping methods test.
    /// </summary>
    class Strings
    {
        internal static string  CONFIG_PRODUCT_NAME = "ProductName";
        internal static string CONFIG_PRODUCT_VERSION = "ProductVersion";
        internal static string CONFIG_PRODUCT_VERSION_MAJOR = "ProductVersionMajor";
        internal static string CONFIG_PRODUCT_LINK = "ProductLink";
        internal static string CONFIG_HELP_LINK = "HelpLink";
        internal static string CONFIG_BUY_LINK = "BuyLink";
        internal static string CONFIG_COMPANY_NAME = "CompanyName";
        internal static string LOGGER_NAME = "OFFICERECOVERY";
        internal static string FILE_MENU_TEXT = "File";
        internal static string HELP_MENU_TEXT = "Help";
        internal static string BUY_MENU_TEXT  = "Buy";
        internal static string HELP_LABEL = "Buy";
        internal static string UPGRADE_TO_PRO = "Upgrade to Pro";
        internal static string SEARCH_RECURSIVELY = "Search in subfolders";
        internal static string LABEL_PATH = "Path : ";
        internal const string LABEL_SEARCH_FILES_BUTTON = "Search File(s)";
        internal const string LABEL_ADD_FILES_BUTTON = "Add File(s)";
        internal const string LABEL_ADD_FOLDERS_BUTTON = "Add Folder";
        internal static string SUBMIT_BUTTON = "Repair";
        internal static string CANCEL_BUTTON = "Cancel";
        internal static string FOLDER_DIALOG_TEXT = "Choose a folder to add all the valid files contained within it.";
        /// <summary>
        /// Returned by GetThemeColor and also passed to DialogBox.ShowAlert as the dialog colour.
        /// </summary>
        internal static string WORD_THEME_COLOR_STRING = "#2B5690";
        internal static string EXCEL_THEME_COLOR_STRING = "#176f40";
        internal static string POWERPOINT_THEME_COLOR_STRING = "#cb4a32";
        internal static string NO_SELECT_REPAIR_ERROR = "Please select file(s) to proceed further.";
        internal static string NO_SELECT_SAVE_ERROR = "Please select file(s) to proceed further.";
        internal static string NO_SELECT_CLOSE_ERROR = "Please select file(s) to proceed further.";
        internal static string FILE_DUPLICATE_ADD = "Some of the selected file(s) is already added in the application. Duplicate file(s) will not be added.";
        internal static string SAVE_SUCCESSFUL = "File(s) Saved Successfully.";
        internal static string ACCESS_DENIED = "Access denied at destination. Please check permissions.";
        internal static string DEMO_LIMITATION = "This is Demo Version. Please purchase Full Version to use this feature.";
        internal static string DEMO_LIMITATION_VIEWER = "This is a freeware. Please upgrade to pro to use this feature.";
        internal static string EXIT_APPLICATION = "Are you sure you want to close the application?";
        internal static string PREVIEW_FAILURE = "File is highly corrupted. Preview not available.";
        internal static string APP_ALREADY_RUNNING = "Another instance of the application is already running.";
        internal static string INSUFFICIENT_SPACE = "Please free up drive space and click YES to continue or NO to cancel export process";
        internal static string CONFIRM_CLOSE = "Are you sure you want to close the selected file(s)?";
        internal static string FILES_NOT_FOUND = "File(s) not found.";
        internal static string LICENSE_ACTIVATED = "License activated successfully.";
        internal static string REPAIR_SUCCESSFUL = "File(s) repaired successfully.";
        /// <summary>
        /// Matched as a substring anywhere in the product name, not as a whole value.
        /// </summary>
        internal static string VIEWER = "Viewer";
        internal static string VIEWER_PRO = "Viewer Pro";
        internal const string MS_WORD = "Word";
        internal const string MS_EXCEL = "Excel";
        internal const string MS_PPT = "PowerPoint";
        internal const string MS_DOCX = "DOCX";
        internal const string MS_XLSX = "XLSX";
        internal const string MS_PPTX = "PPTX";
    }
}
