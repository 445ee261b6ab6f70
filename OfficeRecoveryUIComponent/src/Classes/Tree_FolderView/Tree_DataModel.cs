using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;

namespace OfficeRecoveryUIComponent.Classes.Tree_FolderView
{
    /// <summary>
    /// Root of the recovered folder tree. Its children are the TreeItem entries in ItemList.
    /// </summary>
    public class Tree_DataModel : DependencyObject, IParentNode<Object>
    {
        #region Member Variables        
        private string m_strScanParentFolder;
        /// <summary>
        /// This collection is read-only and made once, so bindings keep the same instance; change
        /// its contents, not the reference.
        /// </summary>
        private readonly ObservableCollection<TreeItem> m_listTreeItems;
        private PrinoVex.Office.IOffice.OfficeFolder m_OfficeFolder;
        #endregion Member Variables End

        #region Properties
        /// <summary>
        /// Gets and Sets the value of parent folder
        /// </summary>
        public string ParentFolderName
        {
            get { return this.m_strScanParentFolder; }
            set { this.m_strScanParentFolder = value; }
        }

        /// <summary>
        /// Gets and Sets the value of file info list
        /// </summary>
        public ObservableCollection<TreeItem> ItemList
        {
            // The collection raises change events, so adding items updates the bound tree; the
            // properties themselves do not notify.
            get { return this.m_listTreeItems; }
        }
        /// <summary>
        /// Gets/Sets the value of folder info
        /// </summary>
        public PrinoVex.Office.IOffice.OfficeFolder FolderInfo
        {
            get { return m_OfficeFolder; }
            set { m_OfficeFolder = value; }
        }       
        #endregion Properties End

        #region Implemented Methods

        /// <summary>
        /// Get children nodes.
        /// </summary>
        /// <returns>children</returns>
        public IEnumerable<object> GetChildrenNodes()
        {
            // The collection itself is returned, so a caller that enumerates it while items change
            // will fail.
            return this.ItemList;
        }

        #endregion Implemented Methods End

        #region Constructor
        /// <summary>
        /// Constructor that initialises the properties
        /// </summary>
        public Tree_DataModel()
        {
            m_strScanParentFolder = string.Empty;
            m_listTreeItems = new ObservableCollection<TreeItem>();
        }
        #endregion Constructor End
    }
}
