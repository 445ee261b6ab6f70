using System.Linq;
using System.Windows;

namespace OfficeRecoveryUIComponent.Classes.Tree_FolderView
{
    /// <summary>
    /// The plain properties raise no change notification despite the DependencyObject base, so
    /// bindings read them only once.
    /// </summary>
    public class TreeItem : DependencyObject
    {
        #region Member variables        
        private string m_strName;
        private PrinoVex.Office.IOffice.OfficeFile m_OfficeFile;
        private Visibility m_ShowPreviewSpinner;

        /// <summary>
        /// Gets and sets the value to show the spinner when reading from the file system
        /// </summary>
        public Visibility IsSpinnerVisible
        {
            get { return m_ShowPreviewSpinner; }
            set
            {
                // The equality check has no effect without notification; the value is simply
                // stored.
                if (m_ShowPreviewSpinner != value)
                {
                    m_ShowPreviewSpinner = value;
                }
            }
        }
        #endregion Member Variables End

        #region Properties
        /// <summary>
        /// Gets and sets the file info from office dll
        /// </summary>
        public PrinoVex.Office.IOffice.OfficeFile FileInfo
        {
            get { return m_OfficeFile; }
            set { m_OfficeFile = value; }
        }

        /// <summary>
        /// Gets and sets the value of file name
        /// </summary>
        public string Name
        {
            get { return m_strName; }
            set { m_strName = value; }
        }        
        #endregion Properties End

        #region Constructor
        /// <summary>
        /// Constructor that initialises the properties        
        /// </summary>
        public TreeItem()
        {
            m_strName = string.Empty;
            // Spinner starts Hidden, which keeps its layout space, unlike Collapsed.
            m_ShowPreviewSpinner = Visibility.Hidden;
        }
        #endregion Constructor End
    }
}
