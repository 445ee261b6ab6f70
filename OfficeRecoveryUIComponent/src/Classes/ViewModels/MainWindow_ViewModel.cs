using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;
using System.Threading;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Windows;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Xps.Packaging;
using System.Security.Cryptography;
using UIFrameworkUtils.Views;
using PrinoVex.Office.IOffice;
using PrinoVex.Office.Params;
using OfficeRecoveryUIComponent.Classes.Tree_FolderView;
using OfficeRecoveryUIComponent.Command;
using OfficeRecoveryUIComponent.View;
using OfficeRecoveryUIComponent.Reader.Client;
using OfficeRecoveryUIComponent.Reader.Manager;
using OfficeRecoveryUIComponent.Manager.Office;
using UIFrameworkUtils.Customizations;
using UIFrameworkUtils.Classes;

namespace OfficeRecoveryUIComponent.Classes.ViewModels
{   
    /// <summary>
    /// Handler of MainWindow_ViewModel.ApplicationClosed, raised by the Exit command.
    /// </summary>
    public delegate void ApplicationClosedEventHandler(System.ComponentModel.CancelEventArgs e);

    #region Class MainWindow_ViewModel (Declaration)
    /// <summary>
    /// View model behind the main window. It drives three background flows (repair, save and
    /// preview), each shown behind a modal ProgressView, and it owns the file tree that the repair
    /// engine fills through its events.
    /// </summary>
    internal class MainWindow_ViewModel : System.ComponentModel.INotifyPropertyChanged                          
    {
        #region Reference variable


        /// <summary>
        /// Static reference variable pointing to the current instance of the MainWindow_ViewModel class.
        /// It denotes the current instance of the MainWindow_ViewModel class.
        /// </summary>
        private static MainWindow_ViewModel m_SelfReference = null;
        /// <summary>
        /// It denotes the instance of the OfficeReader object.
        /// </summary>
        private IOfficeReader m_objOfficeReader = null;
        /// <summary>
        /// Repair worker thread
        /// </summary>
        private BackgroundWorker f_workerRepairThread = null;
        /// <summary>
        /// Save worker thread
        /// </summary>
        private BackgroundWorker m_SaveWorker = null;
        /// <summary>
        /// Preview worker thread
        /// </summary>
        private BackgroundWorker m_PreviewWorker = null;
        /// <summary>
        /// XPS document behind the Word preview, kept open while it is shown.
        /// </summary>
        private XpsDocument m_objXpsDocument = null;
        /// <summary>
        /// It denotes the collection of files to repair.
        /// </summary>
        private ObservableCollection<Tree_DataModel> m_treeFolderView = null;
        /// <summary>
        /// It denotes the folder hierarchy shown on the UI.
        /// </summary>
        private List<String> m_listFolderHierarchy = null;
        /// <summary>
        /// It denotes the list of files to repair.
        /// </summary>
        private List<String> m_listFilesToRepair = null;

        #endregion
       
        #region UI PRoperty Bindings
        /// <summary>
        /// File Menu text for UI
        /// </summary>
        internal string m_strFileMenu = string.Empty;
        /// <summary>
        /// Help Menu text for UI
        /// </summary>
        internal string m_strHelpMenu = string.Empty;
        /// <summary>
        /// Buy Menu tect for UI
        /// </summary>
        internal string m_strBuyMenu = string.Empty;
        /// <summary>
        /// ToolTip Text For UI
        /// </summary>
        internal string m_strToolTipText = string.Empty;
        /// <summary>
        /// Step Image Source For UI
        /// </summary>
        internal string m_strStepImageSource = string.Empty;
        /// <summary>
        /// Buy Label For UI
        /// </summary>
        internal string m_strBuyLabel = string.Empty;
        /// <summary>
        /// Add icon For UI
        /// </summary>
        internal string m_strAddFileIconSource = string.Empty;
        /// <summary>
        /// Save Icon For UI
        /// </summary>
        internal string m_strSaveFileIconSource = string.Empty;
        /// <summary>
        /// Close File Icon For UI
        /// </summary>
        internal string m_strCloseFileIconSource = string.Empty;
        /// <summary>
        /// Exit App Icon For UI
        /// </summary>
        internal string m_strExitIconSource = string.Empty;
        /// <summary>
        /// Help Icon for UI
        /// </summary>
        internal string m_strHelpIconSource = string.Empty;
        /// <summary>
        /// Check Prerequisite Source For UI
        /// </summary>
        internal string m_strPrerequisiteIconSource = string.Empty;
        /// <summary>
        /// About Us Icon For UI
        /// </summary>
        internal string m_strAboutUsIconSource = string.Empty;
        /// <summary>
        /// Buy Now Source For UI
        /// </summary>
        internal string m_strBuyNowIconSource = string.Empty;
        /// <summary>
        /// Status For Enabling Tree View for the file view
        /// </summary>
        internal bool m_boolEnableTree = true;
        /// <summary>
        /// PRopert Content For the File Previewer
        /// </summary>
        private FixedDocumentSequence m_objPreviewDocument = null;
        /// <summary>
        /// Property Content for PLain Text View
        /// </summary>
        private String m_strPreviewTextSource = null;
        /// <summary>
        /// Focus Width for tool
        /// </summary>
        internal int m_intCanvasWidth = -1;
        /// <summary>
        /// Focus Height for tool
        /// </summary>
        internal int m_intCanvasHeight = -1;
        /// <summary>
        /// Property flag to set visibility for Text View
        /// </summary>
        private Visibility m_IsPlainTextTabVisible;
        /// <summary>
        /// Property flag to set visibility for FIle Preview
        /// </summary>
        private Visibility m_IsDocViewerVisible;
        /// <summary>
        /// Property flag to set visibility for Htm Preview now Active x
        /// </summary>
        private Visibility m_IsBrowserControlVisible;
        /// <summary>
        /// Key for decryption (placeholder value)
        /// </summary>
        byte[] key = new byte[16];


        #region Category View

        /// <summary>
        /// It denotes the events that deal with command button click.
        /// </summary>
        private ICommand m_btnClickAddFile = null;

        /// <summary>
        /// It denotes the events that deal with command button click.
        /// </summary>
        private ICommand m_btnClickSaveFile = null;

        /// <summary>
        /// It denotes the events that deal with command button click.
        /// </summary>
        private ICommand m_btnClickExit = null;

        /// <summary>
        /// It denotes the events that deal with command button click.
        /// </summary>
        private ICommand m_btnClickAboutUs = null;

        /// <summary>
        /// It denotes the events that deal with command button click.
        /// </summary>
        private ICommand m_btnClickHelp = null;

        /// <summary>
        /// It denotes the events that deal with command button click.
        /// </summary>
        private ICommand m_btnClickPrerequisite = null;

        /// <summary>
        /// It denotes the events that deal with command button click.
        /// </summary>
        private ICommand m_btnClickBuyNow = null;

        /// <summary>
        /// It denotes the events that deal with command button click.
        /// </summary>
        private ICommand m_btnClickClose = null;

        #endregion 
        #endregion

        #region Events

        /// <summary>
        /// Member of INotifyPropertyChanged interface
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged = null;

        public event ApplicationClosedEventHandler ApplicationClosed;

        #endregion

        #region Property Definitions
        /// <summary>
        /// Gets the current instance of the MainWindow_ViewModel class.
        /// </summary>
        public static MainWindow_ViewModel MainWindow_VMInstance
        {
            // This holds the most recently constructed instance. It stays null until the
            // constructor has run once.
            get { return m_SelfReference; }
        }

        /// <summary>
        /// Property Allowing you to Get or Set Product Name to the UI.
        /// </summary>
        public String ProductName
        {
            get { return ConfigurationSettings.m_strProductName; }
            set
            {
                if (ConfigurationSettings.m_strProductName != value)
                {
                    ConfigurationSettings.m_strProductName = value;
                    this.OnPropertyChanged("ProductName");
                }
            }
        }

        /// <summary>
        /// Property Allowing you to Get or Set Canvas Width Info to the UI.
        /// </summary>
        public Int32 CanvasWidth
        {
            get { return m_intCanvasWidth; }
            set
            {
                if (m_intCanvasWidth != value)
                {
                    m_intCanvasWidth = value;
                    this.OnPropertyChanged("CanvasWidth");
                }
            }
        }

        /// <summary>
        /// Property Allowing you to Get or Set Canvas Height Info to the UI.
        /// </summary>
        public Int32 CanvasHeight
        {
            get { return m_intCanvasHeight; }
            set
            {
                if (m_intCanvasHeight != value)
                {
                    m_intCanvasHeight = value;
                    this.OnPropertyChanged("CanvasHeight");
                }
            }
        }

        /// <summary>
        /// Property Allowing you to Get or Set Text file menu to the UI.
        /// </summary>
        public String FileMenuText
        {
            get { return m_strFileMenu; }
            set
            {
                if (m_strFileMenu != value)
                {
                    m_strFileMenu = value;
                    this.OnPropertyChanged("FileMenuText");
                }
            }
        }

        /// <summary>
        /// Property Allowing you to Get or Set Help Menu text to the UI.
        /// </summary>
        public String HelpMenuText
        {
            get { return m_strHelpMenu; }
            set
            {
                if (m_strHelpMenu != value)
                {
                    m_strHelpMenu = value;
                    this.OnPropertyChanged("HelpMenuText");
                }
            }
        }

        /// <summary>
        /// Property Allowing you to Get or Set Buy Menu Text to the UI.
        /// </summary>
        public String BuyMenuText
        {
            get { return m_strBuyMenu; }
            set
            {
                if (m_strBuyMenu != value)
                {
                    m_strBuyMenu = value;
                    this.OnPropertyChanged("BuyMenuText");
                }
            }
        }

        /// <summary>
        /// Property Allowing you to Get or Set Tool Tip Text to the UI.
        /// </summary>
        public String ToolTipText
        {
            get { return m_strToolTipText; }
            set
            {
                if (m_strToolTipText != value)
                {
                    m_strToolTipText = value;
                    this.OnPropertyChanged("ToolTipText");
                }
            }
        }
        /// <summary>
        /// Property Allowing you to Get or Set Main Theme color for the UI i.e. Template.
        /// </summary>
        public String MainThemeColor
        {
            get { return ConfigurationSettings.m_strMainThemeColor; }
            set
            {
                if (ConfigurationSettings.m_strMainThemeColor != value)
                {
                    ConfigurationSettings.m_strMainThemeColor = value;
                    this.OnPropertyChanged("MainThemeColor");
                }
            }
        }

        /// <summary>
        /// Property Allowing you to Get or Set tree hierarchy contents.
        /// </summary>
        public List<String> TreeViewHierarchy
        {
            get { return m_listFolderHierarchy; }
            set
            {
                if (m_listFolderHierarchy != value)
                {
                    m_listFolderHierarchy = value;
                    this.OnPropertyChanged("TreeViewHierarchy");
                }
            }
        }

        /// <summary>
        /// Property Allowing you to Get or Set Main Window VisbilityModifier for Demo Version.
        /// </summary>
        public bool DemoVersion
        {
            get { return ConfigurationSettings.m_boolIsDemoVersion; }
            set
            {
                if (ConfigurationSettings.m_boolIsDemoVersion != value)
                {
                    ConfigurationSettings.m_boolIsDemoVersion = value;
                    // Whenever the demo flag changes, the window is set to Hidden, whichever
                    // direction the flag changed. Listeners of IsVisible are told before listeners
                    // of DemoVersion.
                    this.IsVisible = Visibility.Hidden;
                    this.OnPropertyChanged("IsVisible");
                    this.OnPropertyChanged("DemoVersion");
                }
            }
        }

        /// <summary>
        /// Property Allowing you to Get or Set Main Window VisbilityModifier for products other than demo.
        /// </summary>
        public Visibility IsVisible { get; set; }

        /// <summary>
        /// Property Allowing you to Get or Set Files selected for repair.
        /// </summary>
        public List<String> FilesToRepair
        {
            get { return m_listFilesToRepair; }
            set
            {
                if (m_listFilesToRepair != value)
                {
                    // No change notification is raised here. Bindings to this list do not refresh
                    // when it is replaced.
                    m_listFilesToRepair = value;
                }
            }
        }

        /// <summary>
        /// Property Allowing you to Get or Set Files successfully repaired.
        /// </summary>
        public List<String> RepairedFiles { get; set;} = new List<String>();

        /// <summary>
        /// Property Allowing you to Get Collection of files to repair.
        /// </summary>
        public ObservableCollection<Tree_DataModel> FolderTree
        {
            get { return m_treeFolderView; }
        }

        /// <summary>
        /// Property Allowing you to Get or Set the instance of the OfficeReader object .
        /// </summary>
        public IOfficeReader OfficeReader
        {
            get { return m_objOfficeReader; }
            set { m_objOfficeReader = value; }
        }

        /// <summary>
        /// Property Allowing you to Get or Set the Content of the Plain Text Preview.
        /// </summary>
        public String PreviewTextSource
        {
            get { return m_strPreviewTextSource; }
            set
            {
                if (m_strPreviewTextSource != value)
                {
                    m_strPreviewTextSource = value;
                    this.OnPropertyChanged("PreviewTextSource");
                }
            }
        }

        /// <summary>
        /// Property Allowing you to Get or Set the Content of the preview file.
        /// </summary>
        public FixedDocumentSequence PreviewDocumentSource
        {
            get { return m_objPreviewDocument; }
            set
            {
                if (m_objPreviewDocument != value)
                {
                    m_objPreviewDocument = value;
                    this.OnPropertyChanged("PreviewDocumentSource");
                }
            }
        }

        /// <summary>
        /// Property Allowing you to Get or Set the state of the TreeView control.
        /// </summary>
        public Boolean TreeViewEnabled
        {
            get { return m_boolEnableTree; }
            set
            {
                if (m_boolEnableTree != value)
                {
                    m_boolEnableTree = value;
                    this.OnPropertyChanged("TreeViewEnabled");
                }
            }
        }

        /// <summary>
        /// Property Allowing you to Get or Set Visibility for Plain Text tab on UI.
        /// </summary>
        public Visibility IsPlainTextTabVisible
        {
            get { return m_IsPlainTextTabVisible; }
            set
            {
                if (m_IsPlainTextTabVisible != value)
                {
                    m_IsPlainTextTabVisible = value;
                    this.OnPropertyChanged("IsPlainTextTabVisible");
                }
            }
        }

        /// <summary>
        /// Property Allowing you to Get or Set Visibility for the document viewer on UI.
        /// </summary>
        public Visibility IsDocViewerVisible
        {
            get { return m_IsDocViewerVisible; }
            set
            {
                if (m_IsDocViewerVisible != value)
                {
                    m_IsDocViewerVisible = value;
                    this.OnPropertyChanged("IsDocViewerVisible");
                }
            }
        }

        /// <summary>
        /// Property Allowing you to Get or Set Visibility for Preview tab on UI.
        /// </summary>
        public Visibility IsBrowserControlVisible
        {
            get { return m_IsBrowserControlVisible; }
            set
            {
                if (m_IsBrowserControlVisible != value)
                {
                    m_IsBrowserControlVisible = value;
                    this.OnPropertyChanged("IsBrowserControlVisible");
                }
            }
        }

        /// <summary>
        /// Property Allowing you to Get or Set Step Image Source for Step UI on the GetStarted Page.
        /// </summary>
        public String StepImageSource
        {
            get { return m_strStepImageSource; }
            set
            {
                if (m_strStepImageSource != value)
                {
                    m_strStepImageSource = value;
                    this.OnPropertyChanged("StepImageSource");
                }
            }
        }

        /// <summary>
        /// Property Allowing you to Get or Set add file icon of product.
        /// </summary>
        public String AddFileIcon
        {
            get { return m_strAddFileIconSource; }
            set
            {
                if (m_strAddFileIconSource != value)
                {
                    m_strAddFileIconSource = value;
                    this.OnPropertyChanged("AddFileIcon");
                }
            }
        }

        /// <summary>
        /// Property Allowing you to Get or Set save file icon of product.
        /// </summary>
        public String SaveFileIcon
        {
            get { return m_strSaveFileIconSource; }
            set
            {
                if (m_strSaveFileIconSource != value)
                {
                    m_strSaveFileIconSource = value;
                    this.OnPropertyChanged("SaveFileIcon");
                }
            }
        }

        /// <summary>
        /// Property Allowing you to Get or Set close file icon for product.
        /// </summary>
        public String CloseFileIcon
        {
            get { return m_strCloseFileIconSource; }
            set
            {
                if (m_strCloseFileIconSource != value)
                {
                    m_strCloseFileIconSource = value;
                    this.OnPropertyChanged("CloseFileIcon");
                }
            }
        }

        /// <summary>
        /// Property Allowing you to Get or Set exit icon for product.
        /// </summary>
        public String ExitIcon
        {
            get { return m_strExitIconSource; }
            set
            {
                if (m_strExitIconSource != value)
                {
                    m_strExitIconSource = value;
                    this.OnPropertyChanged("ExitIcon");
                }
            }
        }

        /// <summary>
        /// Property Allowing you to Get or Set about us icon for product.
        /// </summary>
        public String AbousUsIcon
        {
            get { return m_strAboutUsIconSource; }
            set
            {
                if (m_strAboutUsIconSource != value)
                {
                    m_strAboutUsIconSource = value;
                    this.OnPropertyChanged("AbousUsIcon");
                }
            }
        }

        /// <summary>
        /// Property Allowing you to Get or Set help icon for product.
        /// </summary>
        public String HelpIcon
        {
            get { return m_strHelpIconSource; }
            set
            {
                if (m_strHelpIconSource != value)
                {
                    m_strHelpIconSource = value;
                    this.OnPropertyChanged("HelpIcon");
                }
            }
        }

        /// <summary>
        /// Property Allowing you to Get or Set check prerequisite icon for product.
        /// </summary>
        public String PrerequisitesIcon
        {
            get { return m_strPrerequisiteIconSource; }
            set
            {
                if (m_strPrerequisiteIconSource != value)
                {
                    m_strPrerequisiteIconSource = value;
                    this.OnPropertyChanged("PrerequisitesIcon");
                }
            }
        }

        /// <summary>
        /// Property Allowing you to Get or Set buy now icon for product.
        /// </summary>
        public String BuyNowIcon
        {
            get { return m_strBuyNowIconSource; }
            set
            {
                if (m_strBuyNowIconSource != value)
                {
                    m_strBuyNowIconSource = value;
                    this.OnPropertyChanged("BuyNowIcon");
                }
            }
        }


        /// <summary>
        /// Property Allowing you to Get or Set Buy on UI for product.
        /// </summary>
        public String BuyLabel
        {
            get { return m_strBuyLabel; }
            set
            {
                if (m_strBuyLabel != value)
                {
                    m_strBuyLabel = value;
                    this.OnPropertyChanged("BuyLabel");
                }
            }
        }

        /// <summary>
        /// Property Allowing you to Get or Set the file currently being previewed.
        /// </summary>
        public OfficeFile CurrentlyBeingPreviewed { get; set; } = null;

        /// <summary>
        /// Property Allowing you to Get or Set Progress Repair Window.
        /// </summary>
        public ProgressView ProgressRepair { get; set; } = null;

        /// <summary>
        /// Property Allowing you to Get or Set Progress Save Window.
        /// </summary>
        public ProgressView ProgressSave { get; set; } = null;

        /// <summary>
        /// Property Allowing you to Get or Set Progress Preview Window.
        /// </summary>
        public ProgressView PreviewProgress { get; set; } = null;

        /// <summary>
        /// Property Allowing you to Get or Set CLose Process.
        /// </summary>
        private Boolean StopExtract { get; set; } = false;

        /// <summary>
        /// Property Allowing you to Get or Set Tool Tip text for Add File.
        /// </summary>
        public String ToopTip_Add { get; set; } = "Add/Search a File/Folder to list out files to be repaired. (Alt+A)";

        /// <summary>
        /// Property Allowing you to Get or Set Tool Tip text for Save File.
        /// </summary>
        public String ToopTip_Save { get; set; } = "Save your repaired files. (Ctrl+S)";

        /// <summary>
        /// Property Allowing you to Get or Set Tool Tip text for Exit.
        /// </summary>
        public String ToopTip_Exit { get; set; } = "Exit the application. (Alt+F4)";

        /// <summary>
        /// Property Allowing you to Get or Set Tool Tip text for Help.
        /// </summary>
        public String ToopTip_Help { get; set; } = "Open the help page. (F1)";

        /// <summary>
        /// Property Allowing you to Get or Set Tool Tip text for Prerequisites.
        /// </summary>
        public String ToopTip_Prerequisites { get; set; } = "Show the prerequisites needed for proper functioning of the tool. (Alt+P)";

        /// <summary>
        /// Property Allowing you to Get or Set Tool Tip text for About Us.
        /// </summary>
        public String ToopTip_AboutUs { get; set; } = "Show information about the product. (Alt+U)";

        /// <summary>
        /// Property Allowing you to Get or Set Tool Tip text for Buy Now.
        /// </summary>
        public String ToolTip_BuyNow { get; set; } = "Purchase full version. (Alt+B)";

        /// <summary>
        /// Property Allowing you to Get or Set Tool Tip text for Close File.
        /// </summary>
        public String ToopTip_Close { get; set; } = "Close the selected file(s). (Alt+Q)";

        #region Custom Commands for UI

        /// <summary>
        /// Getter for add file command.
        /// </summary>
        public ICommand AddFile
        {
            get
            {
                if (m_btnClickAddFile == null)
                {
                    // Each command is created once, on the first read, and the same instance is
                    // returned afterwards. The null second argument leaves CommandRelay with no
                    // can-execute delegate from this class.
                    m_btnClickAddFile = new CommandRelay(BtnClick_AddFile, null);
                }
                return m_btnClickAddFile;
            }
        }

        /// <summary>
        /// Getter for save file click command.
        /// </summary>
        public ICommand SaveFile
        {
            get
            {
                if (m_btnClickSaveFile == null)
                {
                    m_btnClickSaveFile = new CommandRelay(BtnClick_SaveFile, null);
                }
                return m_btnClickSaveFile;
            }
        }

        /// <summary>
        /// Getter for exit command.
        /// </summary>
        public ICommand Exit
        {
            get
            {
                if (m_btnClickExit == null)
                {
                    m_btnClickExit = new CommandRelay(BtnClick_Exit, null);
                }
                return m_btnClickExit;
            }
        }

        /// <summary>
        /// Getter for about us command.
        /// </summary>
        public ICommand AboutUs
        {
            get
            {
                if (m_btnClickAboutUs == null)
                {
                    m_btnClickAboutUs = new CommandRelay(BtnClick_AboutUs, null);
                }
                return m_btnClickAboutUs;
            }
        }

        /// <summary>
        /// Getter for help command.
        /// </summary>
        public ICommand Help
        {
            get
            {
                if (m_btnClickHelp == null)
                {
                    m_btnClickHelp = new CommandRelay(BtnClick_Help, null);
                }
                return m_btnClickHelp;
            }
        }

        /// <summary>
        /// Getter for check prerequisite command.
        /// </summary>
        public ICommand CheckForPrerequisites
        {
            get
            {
                if (m_btnClickPrerequisite == null)
                {
                    m_btnClickPrerequisite = new CommandRelay(BtnClick_Prerequisites, null);
                }
                return m_btnClickPrerequisite;
            }
        }

        /// <summary>
        /// Getter for buy now command.
        /// </summary>
        public ICommand BuyNow
        {
            get
            {
                if (m_btnClickBuyNow == null)
                {
                    m_btnClickBuyNow = new CommandRelay(BtnClick_BuyNow, null);
                }
                return m_btnClickBuyNow;
            }
        }

        /// <summary>
        /// Getter for close file command.
        /// </summary>
        public ICommand CloseFile
        {
            get
            {
                if (m_btnClickClose == null)
                {
                    m_btnClickClose = new CommandRelay(BtnClick_CloseFile, null);
                }
                return m_btnClickClose;
            }
        }
        #endregion

        #endregion

        #region Constructor Definition

        /// <summary>
        /// Perform Initializations of the GUI class.
        /// </summary>
        internal MainWindow_ViewModel()
        {
            //Initialize Tree Collection
            m_treeFolderView = new ObservableCollection<Tree_DataModel>();
            //Initialize Step Folder Heirarchy
            m_listFolderHierarchy = new List<string>();
            //Initialize List for files to repair
            m_listFilesToRepair = new List<String>();

            // Update Singleton instance
            MainWindow_ViewModel.m_SelfReference = this;
            // The new instance is not kept. It is created only for what its constructor does.
            new Common();
        }

        #endregion

        #region UI Related methodsP
        /// <summary>
        /// Initializes UI properties to the product specific values.
        /// </summary>
        internal void InitializeUIFramework()
        {
            this.ProductName = ConfigurationSettings.GetProductName();
            // The display name is built up step by step: base name, then version, then a license
            // suffix unless the license type is exactly "(Full Version)". Example: "Name 1.0
            // (Demo)".
            this.ProductName = this.ProductName + " " + ConfigurationSettings.GetProductVersion();

            if (ConfigurationSettings.GetLicenseType() != "(Full Version)")
            {
                // Viewer products take their suffix from a separate license-type lookup.
                if (!ConfigurationSettings.CheckIfProductIsAViewer())
                {
                    this.ProductName = this.ProductName + " " + ConfigurationSettings.GetLicenseType();
                }
                else
                {
                    this.ProductName = this.ProductName + " " + ConfigurationSettings.GetLicenseTypeForViewer();
                }
            }

            // set screen dimentions
            this.SetScreenDimensions();

            // The theme lookup receives the decorated display name, including version and license
            // suffix. The icon and step lookups below receive the bare product name.
            this.MainThemeColor = ConfigurationSettings.GetThemeColor(this.ProductName);
            this.SetLabels();

            this.DisplayRelevantTabs();

            //set icons for all the labels present as per the product.
            this.SetProductSpecificIcons(ConfigurationSettings.GetProductName());

            //Display Relevant Step Images
            this.SetStepImageSource(ConfigurationSettings.GetProductName());
        }

        /// <summary>
        /// Sets the product specific icons on the UI.
        /// </summary>
        /// <param name="p_strProductName">Product Name</param>
        private void SetProductSpecificIcons(string p_strProductName)
        {
            try
            {
                // The order of these checks matters. A name containing both "Word" and "Excel"
                // would get the Word icons. A name that matches no branch leaves every icon path
                // empty.
                if (p_strProductName.Contains("Word") || p_strProductName.Contains("DOCX"))
                {
                    this.AddFileIcon = "Images/add-file.png";
                    this.SaveFileIcon = "Images/save-file.png";
                    this.CloseFileIcon = "Images/close.png";
                    this.ExitIcon = "Images/exit.png";
                    this.AbousUsIcon = "Images/aboutus.png";
                    this.PrerequisitesIcon = "Images/Prerequisties.png";
                    this.HelpIcon = "Images/help.png";
                    // Within each product family, viewer editions show an upgrade icon in place of
                    // the cart.
                    if (p_strProductName.Contains(Strings.VIEWER))
                    {
                        this.BuyNowIcon = "Images/upgrade-to-pro-blue.png";
                    }
                    else
                    {
                        this.BuyNowIcon = "Images/cart.png";
                    }
                }
                else if (p_strProductName.Contains("Excel") || p_strProductName.Contains("XLSX"))
                {
                    this.AddFileIcon = "Images/add-file_excel.png";
                    this.SaveFileIcon = "Images/save-file_excel.png";
                    this.CloseFileIcon = "Images/close_excel.png";
                    this.ExitIcon = "Images/exit_excel.png";
                    this.AbousUsIcon = "Images/aboutus_excel.png";
                    this.PrerequisitesIcon = "Images/prerequisites_excel.png";
                    this.HelpIcon = "Images/help_excel.png";
                    if (p_strProductName.Contains(Strings.VIEWER))
                    {
                        this.BuyNowIcon = "Images/upgrade-to-pro-green.png";
                    }
                    else
                    {
                        this.BuyNowIcon = "Images/cart_excel.png";
                    }
                }
                else if (p_strProductName.Contains("PowerPoint") || p_strProductName.Contains("PPTX"))
                {
                    this.AddFileIcon = "Images/add-file_ppt.png";
                    this.SaveFileIcon = "Images/save-file_ppt.png";
                    this.CloseFileIcon = "Images/close_ppt.png";
                    this.ExitIcon = "Images/exit_ppt.png";
                    this.AbousUsIcon = "Images/aboutus_ppt.png";
                    this.PrerequisitesIcon = "Images/prerequisites_ppt.png";
                    this.HelpIcon = "Images/help_ppt.png";
                    if (p_strProductName.Contains(Strings.VIEWER))
                    {
                        this.BuyNowIcon = "Images/upgrade-to-pro-orange.png";
                    }
                    else
                    {
                        this.BuyNowIcon = "Images/cart_ppt.png";
                    }
                }
            }
            catch (Exception exAny)
            {
                Common.LogFile.Error(exAny.Message);
                Common.LogFile.Error(exAny.StackTrace);
            }
        }

        /// <summary>
        /// Defines visibility for all the relevant preview tabs for the specific product.
        /// </summary>
        private void DisplayRelevantTabs()
        {
            try
            {
                // Excel and PowerPoint products hide the plain-text tab. Every other product, Word
                // included, hides the browser/ActiveX host instead.
                if (ConfigurationSettings.GetProductName().Contains("Excel") || ConfigurationSettings.GetProductName().Contains("PowerPoint") || ConfigurationSettings.GetProductName().Contains("PPTX") || ConfigurationSettings.GetProductName().Contains("XLSX"))
                {
                    this.IsPlainTextTabVisible = Visibility.Hidden;
                }
                else
                {
                    this.IsBrowserControlVisible = Visibility.Hidden;
                }
            }
            catch (Exception exAny)
            {
                Common.LogFile.Error(exAny.Message);
                Common.LogFile.Error(exAny.StackTrace);
            }
        }

        /// <summary>
        /// Sets the step image for the product.
        /// </summary>
        /// <param name="p_strProductName">Product Name</param>
        private void SetStepImageSource(string p_strProductName)
        {
            try
            {
                // Full-product names are tested before the DOCX/XLSX/PPTX viewer names, so a name
                // containing both "Word" and "DOCX" gets the Word step image.
                if (p_strProductName.Contains("Word"))
                {
                    this.StepImageSource = "Images/StepWarning.png";
                }
                else if (p_strProductName.Contains("Excel"))
                {
                    this.StepImageSource = "Images/StepWarning_Excel.png";
                }
                else if (p_strProductName.Contains("PowerPoint"))
                {
                    this.StepImageSource = "Images/StepWarning_PowerPoint.png";
                }
                else if (p_strProductName.Contains("DOCX"))
                {
                    this.StepImageSource = "Images/docx-viewer-step.png";
                }
                else if (p_strProductName.Contains("XLSX"))
                {
                    this.StepImageSource = "Images/xlsx-viewer-step.png";
                }
                else if (p_strProductName.Contains("PPTX"))
                {
                    this.StepImageSource = "Images/pptx-viewer-step.png";
                }
            }
            catch (Exception exSet)
            {
                Common.LogFile.Error(exSet.Message);
                Common.LogFile.Error(exSet.StackTrace);
            }
        }

        /// <summary>
        /// Assign theoretical width of the canvas.
        /// </summary>
        private void SetScreenDimensions()
        {
            // The working area of the primary screen only, excluding the taskbar. Other monitors
            // are not considered.
            this.CanvasWidth = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width;
            this.CanvasHeight = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height;
        }

        /// <summary>
        /// Assigns all static text.
        /// </summary>
        private void SetLabels()
        {
            try
            {
                this.FileMenuText = Strings.FILE_MENU_TEXT;
                this.HelpMenuText = Strings.HELP_MENU_TEXT;
                this.BuyMenuText = Strings.BUY_MENU_TEXT;

                // Viewer editions read "upgrade" on both the label and its tooltip. All other
                // editions read "buy".
                if (ConfigurationSettings.GetProductName().Contains(Strings.VIEWER))
                {
                    this.BuyLabel = Strings.UPGRADE_TO_PRO;
                }
                else
                {
                    this.BuyLabel = Strings.BUY_MENU_TEXT;
                }

                if (ConfigurationSettings.GetProductName().Contains(Strings.VIEWER))
                {
                    this.ToolTip_BuyNow = "Upgrade to Pro Version. (Alt+B)";
                }
                else
                {
                    this.ToolTip_BuyNow = "Purchase full version. (Alt+B)";
                }
            }
            catch (Exception exLabel)
            {
                Common.LogFile.Error(exLabel.Message);
                Common.LogFile.Error(exLabel.StackTrace);
            }
        }

        #region Button Click Events

        /// <summary>
        /// Event for handling add file button click
        /// </summary>
        /// <param name="parameter">Command parameter</param>
        private void BtnClick_AddFile(object parameter)
        {
            try
            {
                AddFile l_AddFiles = new AddFile();
                l_AddFiles.Activate();
                // The handler is attached before ShowDialog because the dialog blocks until it
                // closes. The event that starts the repair fires while the dialog is still open.
                l_AddFiles.eFilesAdded += F_AddFileWindow_efilesAdded;
                l_AddFiles.ShowDialog();
            }
            catch (InvalidOperationException ex)
            {
                Common.LogFile.Error(ex.Message);
            }
            catch (Exception ex)
            {
                Common.LogFile.Error(ex.Message);
            }
        }

        /// <summary>
        /// Event for handling save button click
        /// </summary>
        /// <param name="parameter">Command parameter</param>
        private void BtnClick_SaveFile(object parameter)
        {
            try
            {
                // This resets the stop flag that an earlier save, cancelled through the free-space
                // prompt, may have left set.
                StopExtract = false;
                DialogBoxParams l_params = new DialogBoxParams();

                if (DemoVersion)
                {
                    // A viewer in demo mode returns without any message. Other demo editions
                    // explain the limitation and offer the buy link.
                    if (ConfigurationSettings.CheckIfProductIsAViewer()) return;
                    l_params.Level = DialogBoxLevel.ALERT;
                    l_params.Mode = DialogBoxType.OK;
                    DialogBox.ShowAlert(Strings.DEMO_LIMITATION, l_params, ConfigurationSettings.GetThemeColor(ConfigurationSettings.GetProductName()), ConfigurationSettings.m_strTextColor, ConfigurationSettings.GetProductName(), ConfigurationSettings.GetBuyLink());
                    l_params = null;
                    return;
                }

                if (!CheckIfFilesSelected())
                {
                    l_params.Level = DialogBoxLevel.ALERT;
                    l_params.Mode = DialogBoxType.OK;
                    DialogBox.ShowAlert(Strings.NO_SELECT_SAVE_ERROR, l_params, ConfigurationSettings.GetThemeColor(ConfigurationSettings.GetProductName()), ConfigurationSettings.m_strTextColor, ConfigurationSettings.GetProductName());
                    l_params = null;
                    return;
                }

                // A folder is already created at this point, under the chosen location, before the
                // access check below runs.
                string l_strDestinationPath = AcceptDestinationPath();

                // An empty result means the user cancelled the folder dialog.
                if (string.IsNullOrEmpty(l_strDestinationPath))
                {
                    return;
                }

                if (IsAccessRestricted(l_strDestinationPath))
                {
                    l_params.Level = DialogBoxLevel.ERROR;
                    l_params.Mode = DialogBoxType.OK;
                    DialogBox.ShowAlert(Strings.ACCESS_DENIED, l_params, ConfigurationSettings.GetThemeColor(ConfigurationSettings.GetProductName()), ConfigurationSettings.m_strTextColor, ConfigurationSettings.GetProductName());
                    l_params = null;
                    return;
                }

                ProgressSave = new ProgressView(ConfigurationSettings.GetThemeColor(ConfigurationSettings.GetProductName()), ConfigurationSettings.m_strTextColor, ConfigurationSettings.GetProductName());
                // The stop handler must be attached before InitializeSave, because InitializeSave
                // blocks in ShowDialog until the save finishes.
                ProgressSave.ProcessStopped += P_SaveProgress_ProcessStopped;
                InitializeSave(l_strDestinationPath);
            }
            catch (Exception exBtn)
            {
                Common.LogFile.Error(exBtn.Message);
                Common.LogFile.Error(exBtn.StackTrace);
            }
        }

        /// <summary>
        /// Event for handling preview button click
        /// </summary>
        /// <param name="parameter">Command parameter</param>
        internal void ClickPreview(object parameter)
        {
            try
            {
                // The parameter must be the TextBlock of a tree item whose Tag carries the
                // OfficeFile. Any other sender makes the cast throw, and the exception is logged
                // below.
                var l_objFile = ((TextBlock)parameter).Tag as OfficeFile;

                // Clicking the file that is already previewed does nothing further, and its
                // preview stays.
                if (CurrentlyBeingPreviewed != null && CurrentlyBeingPreviewed.Equals(l_objFile))
                {
                    return;
                }

                // Both previews are cleared before another file is previewed, so a new selection
                // never shows the previous file's content.
                PreviewDocumentSource = null;
                PreviewTextSource = String.Empty;

                CurrentlyBeingPreviewed = l_objFile;

                // A file that failed repair shows only its extracted text, followed by an alert.
                // The rendered preview continues only when the alert returns false.
                if (!l_objFile.RepairStatus)
                {
                    RenderTextPreview(l_objFile.ExtractedTextPath);
                    DialogBoxParams l_params = new DialogBoxParams();
                    l_params.Level = DialogBoxLevel.ALERT;
                    l_params.Mode = DialogBoxType.OK;
                    if (DialogBox.ShowAlert(Strings.PREVIEW_FAILURE, l_params, ConfigurationSettings.GetThemeColor(ConfigurationSettings.GetProductName()), ConfigurationSettings.m_strTextColor, ConfigurationSettings.GetProductName()))
                    {
                        return;
                    }
                }

                if (l_objFile != null)
                {
                    m_PreviewWorker = new BackgroundWorker();
                    m_PreviewWorker.WorkerSupportsCancellation = true;
                    m_PreviewWorker.DoWork += M_PreviewWorker_DoWork;
                    m_PreviewWorker.RunWorkerCompleted += M_PreviewWorker_RunWorkerCompleted;
                    PreviewProgress = new ProgressView(ConfigurationSettings.GetThemeColor(ConfigurationSettings.GetProductName()), ConfigurationSettings.m_strTextColor, ConfigurationSettings.GetProductName());
                    PreviewProgress.ProcessStopped += M_PreviewProgress_ProcessStopped;

                    PreviewProgress.ModelReference.LblStatus = "Loading : ";
                    PreviewProgress.ModelReference.LblPath = "File : ";
                    PreviewProgress.ModelReference.ProgressItem = Path.GetFileName(l_objFile.FileName);
                    // The worker is started before ShowDialog because ShowDialog blocks. The
                    // completed handler closes the dialog, which returns control here.
                    m_PreviewWorker.RunWorkerAsync(l_objFile);
                    // The tree stays disabled until the preview worker completes, so a second
                    // preview cannot start while one is running.
                    TreeViewEnabled = false;
                    PreviewProgress.Focus();
                    PreviewProgress.Activate();
                    PreviewProgress.ShowDialog();
                }
            }
            catch (Exception exPreview)
            {
                Common.LogFile.Error(exPreview.Message);
                Common.LogFile.Error(exPreview.StackTrace);
            }
        }

        /// <summary>
        /// Event for handling exit button click
        /// </summary>
        /// <param name="parameter">Command parameter</param>
        private void BtnClick_Exit(object parameter)
        {
            try
            {
                // The exit button does not close anything itself. It only raises ApplicationClosed
                // for its subscriber to handle.
                ApplicationClosed?.Invoke(new System.ComponentModel.CancelEventArgs());
            }
            catch (System.Exception ex)
            {
                Common.LogFile.Error(ex.Message);
                Common.LogFile.Error(ex.StackTrace);
            }
        }

        /// <summary>
        /// Event for handling about us button click
        /// </summary>
        /// <param name="parameter">Command parameter</param>
        private void BtnClick_AboutUs(object parameter)
        {
            try
            {
                AboutUs l_objAboutUsWindow = new AboutUs(ConfigurationSettings.GetProductName(), ConfigurationSettings.GetProductVersionMajor(), ConfigurationSettings.GetProductLink(), ConfigurationSettings.GetThemeColor(ConfigurationSettings.GetProductName()));
                l_objAboutUsWindow.ShowDialog();
            }
            catch (System.Exception ex)
            {
                Common.LogFile.Error(ex.Message);
                Common.LogFile.Error(ex.StackTrace);
            }
        }

        /// <summary>
        /// Event for handling help button click
        /// </summary>
        /// <param name="parameter">Command parameter</param>
        private void BtnClick_Help(object parameter)
        {
            try
            {
                Process.Start(ConfigurationSettings.GetHelpLink());
            }
            catch (Exception ex)
            {
                Common.LogFile.Error(ex);
            }
        }

        /// <summary>
        /// Event for handling check for pre requisites button click
        /// </summary>
        /// <param name="parameter">Command parameter</param>
        private void BtnClick_Prerequisites(object parameter)
        {
            try
            {
                Prerequisites l_objPrerequisite = new Prerequisites();
                l_objPrerequisite.ShowDialog();
            }
            catch (System.Exception ex)
            {
                Common.LogFile.Error(ex.Message);
                Common.LogFile.Error(ex.StackTrace);
            }
        }

        /// <summary>
        /// Event for handling buy now button click
        /// </summary>
        /// <param name="parameter">Command parameter</param>
        private void BtnClick_BuyNow(object parameter)
        {
            try
            {
                // Buying is only possible from demo editions. Full editions ignore the command.
                if (!ConfigurationSettings.m_boolIsDemoVersion)
                {
                    return;
                }
                Process.Start(ConfigurationSettings.GetBuyLink());
            }
            catch (Exception ex)
            {
                Common.LogFile.Error(ex);
            }
        }

        /// <summary>
        /// Event for handling close file button click.
        /// </summary>
        /// <param name="parameter">Command parameter</param>
        private void BtnClick_CloseFile(object parameter)
        {
            try
            {
                DialogBoxParams l_params = new DialogBoxParams();

                if (!CheckIfFilesSelected())
                {
                    l_params.Level = DialogBoxLevel.ALERT;
                    l_params.Mode = DialogBoxType.OK;
                    DialogBox.ShowAlert(Strings.NO_SELECT_CLOSE_ERROR, l_params, ConfigurationSettings.GetThemeColor(ConfigurationSettings.GetProductName()), ConfigurationSettings.m_strTextColor, ConfigurationSettings.GetProductName());
                    l_params = null;
                    return;
                }

                l_params.Level = DialogBoxLevel.CONFIRM;
                l_params.Mode = DialogBoxType.YESNO;
                // The confirmation text colour is fixed to white rather than taken from the
                // configured text colour.
                if (!DialogBox.ShowAlert(Strings.CONFIRM_CLOSE, l_params, ConfigurationSettings.GetThemeColor(ConfigurationSettings.GetProductName()), "#FFFFFF", ConfigurationSettings.GetProductName()))
                {
                    return;
                }
                CloseSelectedFiles();
            }
            catch (Exception exc)
            {
                Common.LogFile.Error(exc.Message);
                Common.LogFile.Error(exc.StackTrace);
            }
        }
        #endregion

        #region Thread Events

        /// <summary>
        /// Event for performing repair operations.
        /// </summary>
        /// <param name="sender">Command Sender</param>
        /// <param name="e">Command Parameters</param>
        private void F_workerRepair_DoWork(object sender, DoWorkEventArgs e)
        {
            // The argument is the FilesToRepair list passed by F_AddFileWindow_efilesAdded. If it
            // is not a List<String>, nothing happens.
            List<String> l_listFilesToRecover = e.Argument as List<String>;
            try
            {
                if (l_listFilesToRecover != null)
                {
                    // The run markers are written at Error level so that they appear together with
                    // the errors in the same log.
                    Common.LogFile.Error("##################################################################################################################");
                    Common.LogFile.Error("Start Time : " + DateTime.Now.ToString());
                    Common.LogFile.Error("Target Count : " + l_listFilesToRecover.Count);
                    // The reader is created afresh for every repair run, and events are hooked
                    // before the repair starts so that no found file is missed.
                    this.OfficeReader = this.GetReaderObject("{01B5D572-D8B6-4ae0-95A2-01AA812F54B4}");
                    this.RegisterReaderEvents(ref this.m_objOfficeReader);
                    if (OfficeReader != null)
                    {
                        // RepairFile runs synchronously on this worker thread. The engine reports
                        // results through the events hooked above.
                        TransferControlToRepairEngine(l_listFilesToRecover, ref this.m_objOfficeReader);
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
        /// Event for on completion of operation
        /// </summary>
        /// <param name="sender">Command Sender</param>
        /// <param name="e">Command Parameters</param>
        private void F_workerRepair_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // The progress window is closed first, so that the modal ShowDialog in
                // F_AddFileWindow_efilesAdded returns.
                this.CloseRepairProgressView();
                if (e.Cancelled)
                {
                    // After a cancelled repair the whole tree is cleared, including files from
                    // earlier runs.
                    FolderTree?.Clear();
                }
                Common.LogFile.Error("End Time : " + DateTime.Now.ToString());
                Common.LogFile.Error("##################################################################################################################");
            }
            catch (Exception ex)
            {
                Common.LogFile.Error(ex.Message);
                Common.LogFile.Error(ex.StackTrace);
            }
        }

        /// <summary>
        /// Event for performing Save operations.
        /// </summary>
        /// <param name="sender">Command Sender</param>
        /// <param name="e">Command Parameters</param>
        private void M_SaveWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            List<SaveFileParams> l_saveFileParams = (List<SaveFileParams>)e.Argument;
            try
            {
                // InitializeSave gives every entry the same destination, so the first entry stands
                // for all of them. The path is handed back through e.Result so that the completed
                // handler can open the folder.
                string l_strDestinationPath = l_saveFileParams[0]?.DestinationPath;
                foreach (SaveFileParams l_objFileToSave in l_saveFileParams)
                {
                    // The stop flag is checked both before and after the free-space check, because
                    // the user may decline to continue inside that check.
                    if (StopExtract)
                    {
                        break;
                    }
                    this.CheckForFreeSpace(l_objFileToSave);
                    if (StopExtract)
                    {
                        break;
                    }
                    // Files are saved one at a time, in the order in which they appear in the
                    // tree.
                    this.OfficeReader?.SaveFile(l_objFileToSave);
                }
                e.Result = l_strDestinationPath;
                // Cancellation is reported only after the loop has ended, so an interrupted save
                // is still marked Cancelled and gets no success message.
                if (m_SaveWorker.CancellationPending)
                {
                    e.Cancel = true;
                }
            }
            catch (Exception exSave)
            {
                Common.LogFile.Error(exSave.Message);
                Common.LogFile.Error(exSave.StackTrace);
            }
        }

        /// <summary>
        /// Checks if enough space for saving is available.
        /// </summary>
        /// <param name="f_FileParms">Saving parameter.</param>
        private void CheckForFreeSpace(SaveFileParams f_FileParms)
        {
            Boolean f_boolStop = false;
            try
            {
                // The size needed is the size of the source file at FilePath, not the size of any
                // repaired output.
                FileInfo f_FileInfo = new FileInfo(f_FileParms.File.FilePath);
                // Free space is measured on the drive that holds the destination folder.
                DriveInfo f_infoDrive = new DriveInfo(f_FileParms.DestinationPath);
                do
                {
                    // The loop repeats while space is short and the user keeps choosing to retry.
                    // Each round shows the prompt again.
                    if (f_infoDrive.TotalFreeSpace < f_FileInfo.Length)
                    {
                        //Terminate saving
                        System.Windows.Application.Current.Dispatcher.Invoke(() =>
                        {
                            f_boolStop = true;
                            DialogBoxParams l_Alert = new DialogBoxParams();
                            l_Alert.Level = DialogBoxLevel.ALERT;
                            l_Alert.Mode = DialogBoxType.YESNO;
                            // A false answer (No) cancels the worker and raises StopExtract. The
                            // save loop then breaks before saving this file.
                            if (!DialogBox.ShowAlert(Strings.INSUFFICIENT_SPACE, l_Alert, ConfigurationSettings.GetThemeColor(ConfigurationSettings.GetProductName()), "#FFFFFF", ConfigurationSettings.GetProductName()))
                            {
                                if (m_SaveWorker.IsBusy)
                                {
                                    m_SaveWorker.CancelAsync();
                                }
                                StopExtract = true;
                                f_boolStop = false;
                            }
                            else
                            {
                                //Check again for space
                                f_infoDrive = new DriveInfo(f_FileParms.DestinationPath);
                                // A retry succeeds only when there is a 30 MB margin above the
                                // file size (30 × 1024 × 1024 = 31,457,280 bytes). Example: a 10
                                // MB file needs more than 40 MB free. The first check above
                                // requires only the bare file size.
                                if (f_infoDrive.TotalFreeSpace > (f_FileInfo.Length + (30 * 1024 * 1024)))
                                {
                                    f_boolStop = false;
                                }
                            }
                        });
                    }
                    else
                    {
                        f_boolStop = false;
                    }
                } while (f_boolStop);
                f_FileInfo = null;
                f_infoDrive = null;
            }
            catch (Exception ex)
            {
                Common.LogFile.Error(ex.Message);
                Common.LogFile.Error(ex.StackTrace);
            }
        }

        /// <summary>
        /// Event for on completion of operation
        /// </summary>
        /// <param name="sender">Command Sender</param>
        /// <param name="e">Command Parameters</param>
        private void M_SaveWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // The "Completed" tag is set before Close so that the progress window can tell a
                // normal close from a user stop.
                ProgressSave.Tag = "Completed";
                ProgressSave?.Close();
                ProgressSave = null;
                if (!e.Cancelled)
                {
                    DialogBoxParams l_params = new DialogBoxParams();
                    l_params.Mode = DialogBoxType.OK;
                    l_params.Level = DialogBoxLevel.ALERT;
                    DialogBox.ShowAlert(Strings.SAVE_SUCCESSFUL, l_params, ConfigurationSettings.GetThemeColor(ConfigurationSettings.GetProductName()), ConfigurationSettings.m_strTextColor, ConfigurationSettings.GetProductName());
                    // The destination folder is opened through the shell "open" verb, which shows
                    // it in Explorer.
                    Process.Start(new System.Diagnostics.ProcessStartInfo
                    {
                        FileName = e.Result.ToString(),
                        UseShellExecute = true,
                        Verb = "open"
                    });
                }
            }
            catch (Exception ex)
            {
                Common.LogFile.Error(ex.Message);
                Common.LogFile.Error(ex.StackTrace);
            }
        }

        /// <summary>
        ///Event for performing preview operations.
        /// </summary>
        /// <param name="sender">Command Sender</param>
        /// <param name="e">Command Parameters</param>
        private void M_PreviewWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                Int32 l_previewCode = 0;
                // The percentages are fixed milestones (10, 30, 50, 70, 100), not measured
                // progress. The ActiveX path may report its own values in between.
                PreviewProgress.ModelReference.ProgressPercentage = 10;
                var l_objFile = (OfficeFile)e.Argument;
                PreviewProgress.ModelReference.ProgressPercentage = 30;
                // The reader prepares the preview material synchronously before any rendering
                // starts.
                this.OfficeReader.GetFileForPreview(l_objFile);

                PreviewProgress.ModelReference.ProgressPercentage = 50;
                if (ConfigurationSettings.GetProductName().Contains("Word") || ConfigurationSettings.GetProductName().Contains("DOCX"))
                {
                    // The return value of the Word/XPS render is not kept. Only the ActiveX path
                    // can set the failure code checked below.
                    RenderXPSPreview(l_objFile.RepairedFilePath);
                }
                else if (ConfigurationSettings.GetProductName().Contains("Excel") || ConfigurationSettings.GetProductName().Contains("XLSX"))
                {
                    l_previewCode = RenderPreviewUsingActiveX(l_objFile.RepairedFilePath);
                }
                else if (ConfigurationSettings.GetProductName().Contains("PowerPoint") || ConfigurationSettings.GetProductName().Contains("PPTX"))
                {
                    l_previewCode = RenderPreviewUsingActiveX(l_objFile.RepairedFilePath);
                }

                // Only -1 ("File Highly Corrupt") triggers this alert. A -2 result from the
                // ActiveX path passes silently.
                if (l_previewCode == -1)
                {
                    System.Windows.Application.Current.Dispatcher.Invoke(() =>
                    {
                        DialogBoxParams l_params = new DialogBoxParams();
                        l_params.Level = DialogBoxLevel.ALERT;
                        l_params.Mode = DialogBoxType.OK;
                        DialogBox.ShowAlert(Strings.PREVIEW_FAILURE, l_params, ConfigurationSettings.GetThemeColor(ConfigurationSettings.GetProductName()), ConfigurationSettings.m_strTextColor, ConfigurationSettings.GetProductName());
                    });
                }
                PreviewProgress.ModelReference.ProgressPercentage = 70;
                // The plain-text preview is loaded whatever the outcome of the rendered preview.
                RenderTextPreview(l_objFile.ExtractedTextPath);
                PreviewProgress.ModelReference.ProgressPercentage = 100;
                e.Cancel = m_PreviewWorker.CancellationPending;
            }
            catch (Exception exPreviewDo)
            {
                Common.LogFile.Error(exPreviewDo.Message);
                Common.LogFile.Error(exPreviewDo.StackTrace);
            }
        }

        /// <summary>
        /// Event for on completion of operation
        /// </summary>
        /// <param name="sender">Command Sender</param>
        /// <param name="e">Command Parameters</param>
        private void M_PreviewWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // The tree is enabled again before the dialog closes, whether the preview
                // succeeded, failed or was stopped.
                TreeViewEnabled = true;
                // A stopped preview is not shown, and the same file can be previewed again.
                if (e.Cancelled)
                {
                    CurrentlyBeingPreviewed = null;
                    PreviewDocumentSource = null;
                    PreviewTextSource = String.Empty;
                    MainWindow.Obj_AxObjectHolder.CloseFile();
                }
                //Close the pReview controller
                PreviewProgress.Tag = "Completed";
                PreviewProgress?.Close();
            }
            catch (Exception exPreviewDo)
            {
                Common.LogFile.Error(exPreviewDo.Message);
                Common.LogFile.Error(exPreviewDo.StackTrace);
            }
        }
        #endregion

        #region events
        /// <summary>
        /// Returns The Repair Engine Reader object
        /// </summary>
        /// <returns></returns>
        private IOfficeReader GetReaderObject(string p_strPath)
        {
            String strFactoryClassName = null;
            String strDllName = null;
            OfficeReaderParams objReaderParams = null;
            IOfficeReader objOfficeReader = null;
            object[] oParameters = null;
            try
            {
                // If the XML file is missing or holds no matching reader entry, the class name
                // stays empty. The manager is then asked for a reader with no class, and a failure
                // is logged as an exception that leaves the result null.
                GetClassNameFromReaderXMLFile(out strFactoryClassName, out strDllName);
                oParameters = new object[1];
                // This value is passed unchanged as the single constructor argument for the
                // factory class.
                oParameters[0] = p_strPath;
                objReaderParams = new OfficeReaderParams();
                objReaderParams.DllPath = strDllName;
                objReaderParams.FactoryClassName = strFactoryClassName;
                objReaderParams.Parameters = oParameters;

                OfficeReaderManager objManager = new OfficeReaderManager();
                objOfficeReader = objManager.GetOfficeReader(objReaderParams);
            }
            catch (Exception ex)
            {
                Common.LogFile.Error(ex.Message);
                Common.LogFile.Error(ex.StackTrace);
            }
            return objOfficeReader;
        }

        /// <summary>
        /// Registers For the events to the Reader Engine
        /// </summary>
        /// <param name="p_objOfficeReader"></param>
        private void RegisterReaderEvents(ref IOfficeReader p_objOfficeReader)
        {
            if (p_objOfficeReader != null)
            {
                // Each handler is removed before it is added, so a reader that is already hooked
                // does not receive duplicate handlers.
                p_objOfficeReader.eventFileFound -= reader_FileFoundEventHandler;
                p_objOfficeReader.eventFolderFound -= reader_FolderFoundEventHandler;
                p_objOfficeReader.eventProgress -= new DelProgressPercentage(reader_ProgressPercentageEventHandler);

                p_objOfficeReader.eventFileFound += new DelFileEvent(reader_FileFoundEventHandler);
                p_objOfficeReader.eventFolderFound += new DelFolderEvent(reader_FolderFoundEventHandler);
                p_objOfficeReader.eventProgress += new DelProgressPercentage(reader_ProgressPercentageEventHandler);
            }
        }

        /// <summary>
        /// Event handler for handling the File Found event
        /// </summary>
        /// <param name="p_objFile"></param>
        private void reader_FileFoundEventHandler(OfficeFile p_objFile)
        {
            // The tree is bound to the UI, so changes are marshalled to the dispatcher. Invoke
            // blocks the engine until the item has been added.
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                // Every file goes under the first root. The folder event must therefore have
                // created that root before any file is reported.
                Tree_DataModel iTreeParent = this.FolderTree[0];
                var l_treeItem = new TreeItem() { Name = p_objFile.FileName, FileInfo = p_objFile };

                this.FolderTree[0].ItemList.Add(l_treeItem);
                l_treeItem.SetValue(Tree_ItemHelper.ScanParentProperty, iTreeParent);
                // The value read back here is discarded.
                l_treeItem.GetValue(Tree_ItemHelper.ScanParentProperty);
            });

        }

        /// <summary>
        /// Event handler for handling the Folder Found event
        /// </summary>
        /// <param name="p_objFolder"></param>
        private void reader_FolderFoundEventHandler(OfficeFolder p_objFolder)
        {
            try
            {
                // Only the first folder reported ever becomes a root. Later folders are ignored,
                // and their files land under the first root.
                if (FolderTree.Count > 0)
                {
                    return;
                }
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    Tree_DataModel l_treeModelParent = new Tree_DataModel();
                    l_treeModelParent.ParentFolderName = p_objFolder.FolderName;
                    l_treeModelParent.FolderInfo = p_objFolder;
                    this.FolderTree.Add(l_treeModelParent);
                });
            }
            catch (Exception ex)
            {
                Common.LogFile.Error(ex.Message);
                Common.LogFile.Error(ex.StackTrace);
            }
        }

        /// <summary>
        /// Event handler for handling the Progress Percentage event
        /// </summary>
        /// <param name="p_args"></param>
        private void reader_ProgressPercentageEventHandler(ProgressUpdateEventArgs p_args)
        {
            try
            {
                // This runs on the engine's thread. Each category updates its own progress window,
                // and that window must exist or the null access is logged.
                switch (p_args.OwnerModule)
                {
                    case ProgressUpdateEventArgs.ProgressCategory.Repair:
                        {
                            // An empty path keeps the previous item name on display, so that only
                            // the percentage moves.
                            if (!String.IsNullOrEmpty(p_args?.FilePath))
                            {
                                this.ProgressRepair.ModelReference.ProgressItem = p_args.FilePath;
                            }
                            this.ProgressRepair.ModelReference.ProgressPercentage = p_args.Percentage;
                        }
                        break;

                    case ProgressUpdateEventArgs.ProgressCategory.Save:
                        {
                            if (!String.IsNullOrEmpty(p_args?.FilePath))
                            {
                                this.ProgressSave.ModelReference.ProgressItem = p_args.FilePath;
                            }
                            this.ProgressSave.ModelReference.ProgressPercentage = p_args.Percentage;
                        }
                        break;
                }
            }
            catch (InvalidProgressPercentageValue ex)
            {
                Common.LogFile.Error(ex.ProgressPercentage + " : " + ex.Message);
                Common.LogFile.Error(ex.StackTrace);
            }
            catch (Exception ex)
            {
                Common.LogFile.Error(ex.Message);
                Common.LogFile.Error(ex.StackTrace);
            }
        }
        #endregion

        #region methods

        /// <summary>
        /// This method transfers control to the repair engine.
        /// </summary>
        /// <param name="p_listFilesToRepair"></param>
        /// <param name="p_objOfficeReader"></param>
        private bool TransferControlToRepairEngine(List<string> p_listFilesToRepair, ref IOfficeReader p_objOfficeReader)
        {
            Boolean l_boolStatus = false;
            try
            {
                OfficeParams l_objParams = new OfficeParams();
                // The engine is given the explicit list of files. The advanced repair is the one
                // that reports the tree and fills the preview and save paths. Text extraction is
                // switched off during repair.
                l_objParams.RepairMode = OfficeParams.RepairType.Advanced;
                l_objParams.ExtractText = false;
                l_objParams.RepairFileList = p_listFilesToRepair;
                l_boolStatus = p_objOfficeReader.RepairFile(l_objParams);
            }
            catch (Exception ex)
            {
                Common.LogFile.Error(ex.Message);
                Common.LogFile.Error(ex.StackTrace);
            }
            return l_boolStatus;
        }

        /// <summary>
        /// This method reads the OfficeReader.xml which has all the details of the repair dll name
        /// and the name of the factory class
        /// <param name="p_FactoryClassName">Factory Class Name</param>
        /// <param name="p_DllName">Reader Dll Name</param>
        /// </summary>
        private void GetClassNameFromReaderXMLFile(out String p_FactoryClassName, out String p_DllName)
        {
            XmlNodeList olistOfAllNode = null;

            string l_strPath = null;
            string pstrFullPath = null;

            p_FactoryClassName = String.Empty;
            p_DllName = String.Empty;

            try
            {
                l_strPath = Assembly.GetExecutingAssembly().Location;
                // The directory of the executing assembly, with no trailing separator.
                l_strPath = l_strPath.Substring(0, l_strPath.LastIndexOf(Path.DirectorySeparatorChar));
                // This resolves to <assembly folder>\XML\OfficeReader.xml.
                l_strPath = l_strPath + @"" + Path.DirectorySeparatorChar + "XML" + @"" + Path.DirectorySeparatorChar + "OfficeReader.xml";

                if (File.Exists(l_strPath))
                {
                    // decrypt encrypted xml file and return its string
                    string xmlFileContent = DecryptXMLFile(l_strPath);

                    // An empty result, whether decrypted or read as plain text, skips parsing and
                    // leaves the class name empty.
                    if (!String.IsNullOrEmpty(xmlFileContent.ToString()))
                    {
                        XmlDocument l_docXMLDocument = new XmlDocument();
                        l_docXMLDocument.LoadXml(xmlFileContent);
                        olistOfAllNode = l_docXMLDocument.GetElementsByTagName("Reader");

                        if (olistOfAllNode != null && olistOfAllNode.Count > 0)
                        {
                            foreach (XmlNode l_currNode in olistOfAllNode)
                            {
                                if (l_currNode != null &&
                                         l_currNode.Name.ToLower() ==
                                                 "Reader".ToLower()
                                                 && l_currNode.Attributes["Name"] != null &&
                                                 l_currNode.Attributes["Extensions"] != null
                                         )
                                {
                                    // The first Reader element named "Office Reader"
                                    // (case-insensitive) whose Extensions attribute contains the
                                    // PowerPoint constant is chosen. ClassName and Dll must also
                                    // be present, or the exception is logged and both outputs end
                                    // up empty.
                                    if ((l_currNode.Attributes["Extensions"].Value.ToLower().Contains(Constants.FILE_POWERPOINT_PPTX.ToLower()))
                                        && "Office Reader".ToLower() == l_currNode.Attributes["Name"].Value.ToLower())
                                    {
                                        p_FactoryClassName = l_currNode.Attributes["ClassName"].Value;
                                        p_DllName = l_currNode.Attributes["Dll"].Value;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    // The DLL name is always made absolute relative to the assembly folder. With
                    // no match, the result is that folder followed by a bare separator.
                    pstrFullPath = Assembly.GetExecutingAssembly().Location;
                    pstrFullPath = pstrFullPath.Substring(0, pstrFullPath.LastIndexOf(Path.DirectorySeparatorChar));
                    pstrFullPath = pstrFullPath + @"" + Path.DirectorySeparatorChar + p_DllName;
                    p_DllName = pstrFullPath;
                }
            }
            catch (Exception ex)
            {
                Common.LogFile.Error(ex.Message);
                Common.LogFile.Error(ex.StackTrace);
            }
            finally
            {
                olistOfAllNode = null;
            }
        }

        /// <summary>
        /// Read and decrypt encrypted XML file (Reader.xml, Capability.xml)
        /// </summary>
        /// <param name="p_FilePath"></param>
        /// <returns></returns>
        public string DecryptXMLFile(string p_FilePath)
        {
            string xmlString = string.Empty;

            try
            {
                // Decryption runs only when the file does not look like plain XML. Otherwise the
                // text that was already read is returned unchanged.
                if (IsXmlEncrypted(p_FilePath, out xmlString))
                {
                    FileStream fscript = new FileStream(p_FilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                    RijndaelManaged rmCrypto = new RijndaelManaged();
                    // The same byte array serves as both key and IV. The file has to be written
                    // with matching settings or decryption fails and is logged.
                    CryptoStream csDecrypt = new CryptoStream(fscript, rmCrypto.CreateDecryptor(key, key), CryptoStreamMode.Read);
                    // Read the stream.
                    xmlString = new StreamReader(csDecrypt).ReadToEnd();

                    // The streams are closed only on success. After an exception they are left
                    // open until they are finalized.
                    csDecrypt.Close();
                    rmCrypto.Clear();
                    fscript.Close();
                }
            }
            catch (Exception ex)
            {
                Common.LogFile.Error(ex.Message);
                Common.LogFile.Error(ex.StackTrace);
            }
            return xmlString;
        }

        /// <summary>
        /// Checks whether Capability.xml file is encrypted or not
        /// </summary>
        /// <param name="p_filePath">full path pf file</param>
        /// <param name="xmlString">full string of file if not encrypted</param>
        /// <returns></returns>
        private bool IsXmlEncrypted(string p_filePath, out string xmlString)
        {
            // A missing file or an empty path also reports "encrypted", with a null text.
            bool isEncrypted = true;
            xmlString = null;

            if (!String.IsNullOrEmpty(p_filePath) && File.Exists(p_filePath))
            {
                xmlString = File.ReadAllText(p_filePath);

                // Plain text is recognised only by a leading "<?xml". Leading whitespace or a file
                // without that declaration is treated as encrypted. ReadAllText removes any
                // byte-order mark first.
                if (xmlString.StartsWith("<?xml"))
                {
                    isEncrypted = false;
                }
            }
            return isEncrypted;
        }

        /// <summary>
        /// For accepting destination path
        /// </summary>
        /// <returns></returns>
        private string AcceptDestinationPath()
        {
            string strFolderPath = string.Empty;
            try
            {
                FolderBrowserDialog HandlefolderBrowseDialog = new FolderBrowserDialog();
                HandlefolderBrowseDialog.Description = "Select destination folder for exporting files.";
                HandlefolderBrowseDialog.ShowNewFolderButton = true;
                if (HandlefolderBrowseDialog.ShowDialog() == DialogResult.OK)
                {
                    strFolderPath = HandlefolderBrowseDialog.SelectedPath;
                    // The product subfolder is created as soon as the user confirms, so cancelling
                    // later still leaves that folder behind.
                    strFolderPath = this.CreateParentDirectory(strFolderPath);
                }
                else
                {
                    return string.Empty;
                }
            }
            catch (Exception ex)
            {
                Common.LogFile.Error(ex.Message);
                Common.LogFile.Error(ex.StackTrace);
            }
            return strFolderPath;
        }

        /// <summary>
        /// This method is a helper method for testing access restrictions for a selected destination folder
        /// </summary>
        /// <param name="p_strPath"></param>
        private Boolean IsAccessRestricted(string p_strPath)
        {
            Boolean isRestricted = false;
            try
            {
                // Access is tested by creating and then deleting a probe file named Sys01.tmp. A
                // probe file left behind by an earlier run is simply overwritten.
                using (FileStream fs = File.Create(p_strPath + "\\Sys01.tmp")) { }
                File.Delete(p_strPath + "\\Sys01.tmp");
            }
            catch (Exception ex) when (ex.Message.Contains("Access to the path"))
            {
                isRestricted = true;
            }
            catch (Exception ex) when (ex.Message.Contains("Could not find a part of the path"))
            {
                isRestricted = true;
                Common.LogFile.Error(ex.Message);
                Common.LogFile.Error(ex.StackTrace);
            }
            catch (Exception ex)
            {
                Common.LogFile.Error(ex.Message);
                Common.LogFile.Error(ex.StackTrace);
            }
            return isRestricted;
        }

        /// <summary>
        /// Determines whether any of the items is selected by the user.
        /// </summary>
        private Boolean CheckIfFilesSelected()
        {
            Boolean isSelected = false;
            try
            {
                foreach (Tree_DataModel f_RootFolder in this.FolderTree)
                {
                    foreach (TreeItem f_file in f_RootFolder.ItemList)
                    {
                        // The check is a nullable comparison. Both null (indeterminate) and false
                        // count as not selected.
                        if (Tree_ItemHelper.GetIsChecked(f_file) == true)
                        {
                            isSelected = true;
                            return isSelected;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Common.LogFile.Error(ex.Message);
                Common.LogFile.Error(ex.StackTrace);
            }
            return isSelected;
        }

        /// <summary>
        /// To add suffix number to the parent destination directory if it has a directory with the same name
        /// </summary>
        /// <param name="p_strDestinationPath"></param>
        /// <returns></returns>
        private string CreateParentDirectory(String p_strDestinationPath)
        {
            Int32 l_intSuffixNumber = 1;
            String strDestinationPath = p_strDestinationPath;
            try
            {
                // The folder is named after the bare product name, without version or license
                // text.
                strDestinationPath = strDestinationPath + @"" + Path.DirectorySeparatorChar + ConfigurationSettings.GetProductName();

                if (Directory.Exists(strDestinationPath))
                {
                    // The lowest free suffix is used. Example: if "Name" and "Name(1)" exist,
                    // "Name(2)" is created. Gaps are filled, so "Name(1)" is reused once it has
                    // been deleted.
                    while (Directory.Exists(strDestinationPath + "(" + l_intSuffixNumber + ")"))
                    {
                        l_intSuffixNumber = l_intSuffixNumber + 1;
                    }
                    strDestinationPath = strDestinationPath + "(" + l_intSuffixNumber + ")";
                }
                Directory.CreateDirectory(strDestinationPath);
            }
            catch (Exception ex)
            {
                Common.LogFile.Error(ex.Message);
                Common.LogFile.Error(ex.StackTrace);
            }
            // On failure the composed path is still returned, even though the folder may not
            // exist. InitializeSave checks that it exists before saving.
            return strDestinationPath;
        }

        /// <summary>
        /// Perform Save Operation.
        /// </summary>
        /// <param name="p_strDestinationPath">String.</param>
        private void InitializeSave(String p_strDestinationPath)
        {
            List<SaveFileParams> l_listFilesToSave = new List<SaveFileParams>();
            try
            {
                // A destination that does not exist skips both the worker and the progress dialog.
                if (!string.IsNullOrEmpty(p_strDestinationPath) && Directory.Exists(p_strDestinationPath))
                {
                    m_SaveWorker = new BackgroundWorker();
                    m_SaveWorker.WorkerSupportsCancellation = true;
                    m_SaveWorker.DoWork += M_SaveWorker_DoWork;
                    m_SaveWorker.RunWorkerCompleted += M_SaveWorker_RunWorkerCompleted;

                    //Find selected files 
                    foreach (Tree_DataModel f_RootFolder in this.FolderTree)
                    {
                        foreach (TreeItem f_file in f_RootFolder.ItemList)
                        {
                            SaveFileParams l_savefile = new SaveFileParams();
                            l_savefile.DestinationPath = p_strDestinationPath;
                            // Files whose repair failed are saved as extracted text only.
                            l_savefile.ExtractTextOnly = !f_file.FileInfo.RepairStatus;
                            l_savefile.File = f_file.FileInfo;
                            // Only checked items are queued. Every item gets parameters built, but
                            // the unchecked ones are dropped.
                            if (Tree_ItemHelper.GetIsChecked(f_file) == true)
                            {
                                l_listFilesToSave?.Add(l_savefile);
                            }
                            l_savefile = null;
                        }
                    }
                    if (l_listFilesToSave != null && l_listFilesToSave.Count > 0)
                    {
                        m_SaveWorker.RunWorkerAsync(l_listFilesToSave);
                    }
                    // The dialog blocks until the completed handler closes it. If no item was
                    // queued, no worker runs to close it.
                    ProgressSave.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                Common.LogFile.Error(ex.Message);
                Common.LogFile.Error(ex.StackTrace);
            }
        }

        /// <summary>
        /// This method renders the word 2007 and 2003 preview.
        /// </summary>
        private Int32 RenderXPSPreview(string f_strPreviewFilePath)
        {
            Int32 l_intStatus = -1;
            // A hidden Word instance is started for every render and always quit in the finally
            // block, whether the render succeeds or fails.
            Microsoft.Office.Interop.Word.Application l_objWordApplication = new Microsoft.Office.Interop.Word.Application();
            l_objWordApplication.Application.Visible = false;
            try
            {
                string l_strDocument = f_strPreviewFilePath;
                // The repaired file is opened as a new document based on it, so the source file
                // itself stays unmodified.
                l_objWordApplication.Documents.Add(l_strDocument);
                string l_strFileName = System.IO.Path.GetTempPath() + System.IO.Path.GetFileNameWithoutExtension(l_strDocument) + ".xps";

                //Get the the file name out
                l_strFileName = System.IO.Path.ChangeExtension(l_strDocument, "2.xps");
                // An XPS file that already exists is reused without being regenerated.
                if (!File.Exists(l_strFileName))
                {
                    var l_objDocument = ((Microsoft.Office.Interop.Word._Document)(l_objWordApplication.ActiveDocument));

                    object l_objFileName = l_strFileName;

                    l_objDocument.SaveAs(ref l_objFileName, Microsoft.Office.Interop.Word.WdSaveFormat.wdFormatXPS, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
                    l_objDocument.Close(Type.Missing, Type.Missing, Type.Missing);
                }
                //open preview  in the xps viewer 
                XpsDocument l_objXpsDoc = new XpsDocument(l_strFileName, FileAccess.Read);
                // The FixedDocumentSequence is assigned on the UI thread, where the viewer bound
                // to it lives.
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    this.PreviewDocumentSource = l_objXpsDoc.GetFixedDocumentSequence();
                    // The previous preview's XPS document is closed once it is replaced.
                    m_objXpsDocument?.Close();
                    m_objXpsDocument = l_objXpsDoc;
                });
                l_intStatus = 1;
            }
            catch (Exception ex) when (ex.Message.Contains("no document is open"))
            {
                l_intStatus = -1;
            }
            catch (Exception exInterop)
            {
                Common.LogFile.Error("Interop : ");
                Common.LogFile.Error(exInterop.Message);
            }
            finally
            {
                l_objWordApplication.Quit(Type.Missing, Type.Missing, Type.Missing);
                l_objWordApplication = null;
            }
            return l_intStatus;
        }


        /// <summary>
        /// method to render preview for excel and powerpoint files using Axmsclient Object.
        /// </summary>
        /// <param name="f_strPreviewFilePath"></param>
        private Int32 RenderPreviewUsingActiveX(string f_strPreviewFilePath)
        {
            try
            {
                // The previous file is closed before a new one is opened in the ActiveX holder.
                MainWindow.Obj_AxObjectHolder.CloseFile();
                // The handler is removed before it is added, so it is attached only once.
                OfficeRecoveryUIComponent.AxContainer.ObjectHolder.PreviewProgressChanged -= ObjectHolder_PreviewProgressChanged;
                OfficeRecoveryUIComponent.AxContainer.ObjectHolder.PreviewProgressChanged += ObjectHolder_PreviewProgressChanged;
                MainWindow.Obj_AxObjectHolder.OpenFile(f_strPreviewFilePath);
            }
            catch (Exception ex) when (ex.Message.Contains("An error was encountered while generating a preview."))
            {
                return -2;
            }
            catch (Exception ex) when (ex.Message.Contains("File Highly Corrupt"))
            {
                return -1;
            }
            catch (Exception ex)
            {
                Common.LogFile.Error(ex.Message);
                Common.LogFile.Error(ex.StackTrace);
            }
            return 0;
        }

        /// <summary>
        /// Forwards the progress from the control embedded within winforms to the progress panel.
        /// </summary>
        /// <param name="p_Progress"></param>
        private void ObjectHolder_PreviewProgressChanged(Int32 p_Progress)
        {
            try
            {
                // This forwards the percentage from the embedded control. It fails, and the
                // failure is logged, if no preview progress window exists.
                this.PreviewProgress.ModelReference.ProgressPercentage = p_Progress;
            }
            catch (Exception ex)
            {
                Common.LogFile.Error(ex.Message);
                Common.LogFile.Error(ex.StackTrace);
            }
        }

        /// <summary>
        /// Method to render the plain text preview
        /// </summary>
        /// <param name="f_strPreviewFilePath"></param>
        private void RenderTextPreview(string f_strPreviewFilePath)
        {
            try
            {
                if (File.Exists(f_strPreviewFilePath))
                {
                    // The file is read inside the dispatcher call, so the read happens on the UI
                    // thread. A missing file leaves the current text unchanged.
                    System.Windows.Application.Current.Dispatcher.Invoke(() =>
                    {
                        this.PreviewTextSource = File.ReadAllText(f_strPreviewFilePath);
                    });
                }
            }
            catch (Exception ex)
            {
                Common.LogFile.Error(ex.Message);
                Common.LogFile.Error(ex.StackTrace);
            }
        }

        /// <summary>
        /// For closing repair progress view.
        /// </summary>
        private void CloseRepairProgressView()
        {
            try
            {
                //Close the progress controller
                ProgressRepair.Tag = "Completed";
                ProgressRepair?.Close();
                ProgressRepair = null;
            }
            catch (Exception ex)
            {
                Common.LogFile.Error(ex.Message);
                Common.LogFile.Error(ex.StackTrace);
            }
        }

        /// <summary>
        /// For closing selected files.
        /// </summary>
        private void CloseSelectedFiles()
        {
            List<TreeItem> l_filesToClose = new List<TreeItem>();
            try
            {
                //Get the root elements
                foreach (Tree_DataModel f_RootFolder in this.FolderTree)
                {
                    foreach (TreeItem f_file in f_RootFolder.ItemList)
                    {
                        if (Tree_ItemHelper.GetIsChecked(f_file) == true)
                        {
                            l_filesToClose.Add(f_file);
                        }
                    }
                }

                foreach (TreeItem f_File in l_filesToClose)
                {
                    System.Windows.Application.Current.Dispatcher.Invoke(()=>
                    {
                        // Closing the file that is being previewed also clears both previews,
                        // closes the ActiveX file and shows the placeholder in place of the
                        // viewers.
                        if (CurrentlyBeingPreviewed != null)
                        {
                            var match = CurrentlyBeingPreviewed.FilePath?.Equals(f_File.FileInfo.FilePath);
                            if (match == true)
                            {
                                this.PreviewDocumentSource = null;
                                this.PreviewTextSource = null;
                                MainWindow.Obj_AxObjectHolder.CloseFile();
                                MainWindow.MainWindow_WindowInstance.documentViewer.Visibility = Visibility.Hidden;
                                MainWindow.MainWindow_WindowInstance.DocViewSubstitute.Visibility = Visibility.Visible;
                                MainWindow.MainWindow_WindowInstance.winFormHost.Visibility = Visibility.Hidden;
                                MainWindow.MainWindow_WindowInstance.controlActiveXHolder.Visible = false;
                            }
                        }
                        // Removal always targets the first root, the only root that the folder
                        // handler creates.
                        this.FolderTree[0].ItemList.Remove(f_File);
                    });
                    BackgroundWorker l_tempClear = new BackgroundWorker() { WorkerSupportsCancellation = false, WorkerReportsProgress = false };
                    // The temporary folders are deleted off the UI thread, so a large cleanup does
                    // not freeze the window.
                    l_tempClear.DoWork += ClearTemporaryDump;               
                    l_tempClear.RunWorkerAsync(l_filesToClose);
                    Boolean? isPresent = RepairedFiles?.Contains(f_File.FileInfo.FilePath);
                    if (isPresent.Value)
                    {
                        RepairedFiles?.Remove(f_File.FileInfo.FilePath);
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
        /// Garbage collector cleaning the temporary files.
        /// It removes the temporary files and folders that were created for the closed files.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ClearTemporaryDump(object sender, DoWorkEventArgs e)
        {
            List<TreeItem> l_filesToClose = (List<TreeItem>)e.Argument;
            try
            {
                if (l_filesToClose?.Count > 0)
                {
                    foreach (TreeItem f_File in l_filesToClose)
                    {
                        try
                        {
                            // The temporary folder and the preview folder are each deleted
                            // recursively, and only if they exist.
                            if (Directory.Exists(f_File.FileInfo.TemporaryLocation))
                            {
                                Directory.Delete(f_File.FileInfo.TemporaryLocation, true);
                            }
                            if (Directory.Exists(f_File.FileInfo.PreviewMetaData))
                            {
                                Directory.Delete(f_File.FileInfo.PreviewMetaData, true);
                            }
                        }
                        catch (Exception ex)
                        {
                            Common.LogFile.Error("Garbage Collector :: " + ex.Message);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Common.LogFile.Error(ex.Message);
                Common.LogFile.Error(ex.StackTrace);
            }
        }
        #endregion
        /// <summary>
        /// Event raised when property change for any control takes place.
        /// </summary>
        /// <param name="p_strPropertyName"></param>
        protected void OnPropertyChanged(String p_strPropertyName)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(p_strPropertyName));
        }

        /// <summary>
        /// For handling saving cancel event.
        /// </summary>
        /// <param name="sender">Event Sender</param>
        private void P_SaveProgress_ProcessStopped(Object sender)
        {
            System.Windows.Controls.Button l_SenderButton = (System.Windows.Controls.Button)sender;
            try
            {
                // Only ProgressView's Stop button (caption "Stop") cancels the save. Any other
                // sender is ignored.
                if (l_SenderButton?.Content.ToString() == "Stop")
                {
                    if (m_SaveWorker.IsBusy)
                    {
                        m_SaveWorker.CancelAsync();
                    }
                    // The save loop stops before the next file, and the engine stops the file
                    // being written.
                    StopExtract = true;
                    this.OfficeReader.StopExport();
                }
            }
            catch (Exception ex)
            {
                Common.LogFile.Error(ex.Message);
                Common.LogFile.Error(ex.StackTrace);
            }
        }

        /// <summary>
        /// For handling previewing cancel event.
        /// </summary>
        /// <param name="sender">Event Sender</param>
        private void M_PreviewProgress_ProcessStopped(Object sender)
        {
            try
            {
                System.Windows.Controls.Button l_SenderButton = (System.Windows.Controls.Button)sender;
                // As with the save, only the "Stop" button stops the preview, and the engine is
                // told to stop directly.
                if (l_SenderButton != null && l_SenderButton.Content.ToString() == "Stop")
                {
                    if (m_PreviewWorker != null && m_PreviewWorker.IsBusy)
                    {
                        m_PreviewWorker.CancelAsync();
                    }
                    this.OfficeReader.StopPreview();
                }
            }
            catch (Exception ex)
            {
                Common.LogFile.Error(ex.Message);
                Common.LogFile.Error(ex.StackTrace);
            }
        }

        /// <summary>
        /// Triggered when any new file is added.
        /// </summary>
        private void F_AddFileWindow_efilesAdded()
        {
            try
            {
                // A new repair run clears both previews first, so the file that was previewed can
                // be previewed again.
                this.CurrentlyBeingPreviewed = null;
                this.PreviewDocumentSource = null;
                this.PreviewTextSource = String.Empty;
                this.ProgressRepair = new ProgressView(ConfigurationSettings.GetThemeColor(ConfigurationSettings.GetProductName()), ConfigurationSettings.m_strTextColor, ConfigurationSettings.GetProductName());
                // The stop handler must be attached before ShowDialog, which blocks until the
                // repair completes.
                this.ProgressRepair.ProcessStopped += P_progressRepair_ProcessStopped;
                f_workerRepairThread = new BackgroundWorker();
                f_workerRepairThread.WorkerSupportsCancellation = true;
                f_workerRepairThread.WorkerReportsProgress = true;
                f_workerRepairThread.DoWork += F_workerRepair_DoWork;
                f_workerRepairThread.RunWorkerCompleted += F_workerRepair_RunWorkerCompleted;
                // The list object itself is passed, not a copy, so the worker reads whatever
                // FilesToRepair holds at that moment.
                f_workerRepairThread.RunWorkerAsync(this.FilesToRepair);
                ProgressRepair.ShowDialog();
            }
            catch (Exception exFilesAdded)
            {
                Common.LogFile.Error(exFilesAdded.Message);
                Common.LogFile.Error(exFilesAdded.StackTrace);
            }
        }

        /// <summary>
        /// Events triggered when progress for files being repaired is cancelled.
        /// </summary>
        /// <param name="sender">Thrower of the event.</param>
        private void P_progressRepair_ProcessStopped(Object sender)
        {
            try
            {
                // Cancelling has an effect only while the repair is still running.
                if (f_workerRepairThread.IsBusy)
                {
                    List<String> l_alreadyOpenedFiles = new List<String>();
                    foreach (TreeItem f_tempFiles in this.FolderTree[0].ItemList)
                    {
                        l_alreadyOpenedFiles?.Add(f_tempFiles.FileInfo.FilePath);
                    }
                    foreach (string l_fileToRepair in this.FilesToRepair)
                    {
                        // Requested files that have not yet reached the tree are removed from
                        // RepairedFiles. Files already shown stay listed.
                        if (!l_alreadyOpenedFiles.Contains(l_fileToRepair))
                        {
                            this.RepairedFiles.Remove(l_fileToRepair);
                        }
                    }

                    // The engine is stopped before the worker is cancelled, so that RepairFile
                    // returns and the worker can finish.
                    this.OfficeReader?.StopRepair();
                    f_workerRepairThread.CancelAsync();
                }
            }
            catch (Exception ex)
            {
                Common.LogFile.Error(ex.Message);
                Common.LogFile.Error(ex.StackTrace);
            }
        }
        #endregion
    }
    #endregion
}
