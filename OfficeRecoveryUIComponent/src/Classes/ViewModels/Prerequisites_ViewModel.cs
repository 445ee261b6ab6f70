/*
 * Builds the data for a prerequisites window: an accent colour, a window icon path and a list of
 * requirement checks, each with a label and a pass/fail status. The constructor first applies the
 * theme for the configured product name, then runs two checks in order, file-system write access
 * and then the matching Office application's registration. Each is gathered into a fresh
 * collection that replaces the bound list in one assignment. Property setters raise
 * PropertyChanged so a bound view refreshes.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Configuration;

namespace OfficeRecoveryUIComponent.Classes.ViewModels
{
    internal class Prerequisites_ViewModel:INotifyPropertyChanged
    {
        #region PrivateVariables

        private string m_strAccentColor;       
        /// <summary>
        /// Holds the checks shown to the user; replaced as a whole by CheckRequisites rather than
        /// edited in place.
        /// </summary>
        private ObservableCollection<RequisiteItems> m_TaskList;
        private string m_strWindowIcon;

        #endregion

        #region PublicVariables
        public string AccentColor
        {
            get
            {
                return m_strAccentColor;
            }
            set
            {
                // The guard skips the notification when the same value is assigned again.
                if (m_strAccentColor != value)
                {
                    m_strAccentColor = value;
                    OnPropertyChanged("AccentColor");
                }
            }
        }

        public ObservableCollection<RequisiteItems> RequisiteItemsList
        {
            get
            {
                return m_TaskList;
            }
            set
            {
                // Unlike the other setters, this one has no equality check, so it notifies on
                // every assignment, even of the same collection.
                m_TaskList = value;
                OnPropertyChanged("RequisiteItemsList");
            }
        }

        public string WindowsIconPath
        {
            get
            {
                return m_strWindowIcon;
            }
            set
            {
                if (m_strWindowIcon != value )
                {
                    m_strWindowIcon = value;
                    OnPropertyChanged("WindowsIconPath");
                }
            }
        }
        #endregion

        #region Constructor & Destructor

        public Prerequisites_ViewModel()
        {
            // Fields are set to non-null values before the theme and check methods run, so the
            // setter comparisons start from an empty string.
            m_TaskList = new ObservableCollection<RequisiteItems>();
            m_strAccentColor = string.Empty;
            m_strWindowIcon = string.Empty;
            CustomizeViewToCurrentTheme();
            CheckRequisites();
        }

        #endregion

        #region Methods

        private void CheckRequisites()
        {
            // Filling a local collection and assigning it once raises one RequisiteItemsList
            // notification rather than one change per added item.
            ObservableCollection<RequisiteItems> l_ItemsList = new ObservableCollection<RequisiteItems>();
            l_ItemsList?.Add(CheckFileSystemAccess());
            l_ItemsList?.Add(CheckForOfficeInstallation());
            RequisiteItemsList = l_ItemsList;
        }

        private RequisiteItems CheckForOfficeInstallation()
        {
            RequisiteItems requisiteItem = new RequisiteItems();
            // This call sits outside the try block, and the catch below only rethrows, so any
            // exception in this method reaches the constructor's caller.
            string strProductName = ConfigurationSettings.GetProductName();
            requisiteItem.Status = false;
            try
            {
                Type officeType = null;
                // Contains is ordinal and case-sensitive, and the first match wins. If the name
                // contains none of these words, TaskItem is never set and Status stays false.
                if (strProductName.Contains("Word") || strProductName.Contains("DOCX"))
                {
                    requisiteItem.TaskItem = "Word Installed";
                    // GetTypeFromProgID returns null when the ProgID is not registered. It only
                    // looks up the registration and does not start the application.
                    officeType = Type.GetTypeFromProgID("Word.Application");
                }
                else if (strProductName.Contains("Excel") || strProductName.Contains("XLSX"))
                {
                    requisiteItem.TaskItem = "Excel Installed";
                    officeType = Type.GetTypeFromProgID("Excel.Application");
                }
                else if (strProductName.Contains("PowerPoint") || strProductName.Contains("PPTX"))
                {
                    requisiteItem.TaskItem = "PowerPoint Installed";
                    officeType = Type.GetTypeFromProgID("Powerpoint.Application");
                }

                if (officeType != null)
                {
                    requisiteItem.Status = true;
                }
            }
            catch (Exception)
            {
                throw;
            }
            return requisiteItem;
        }
      
        private RequisiteItems CheckFileSystemAccess()
        {
            RequisiteItems l_Item = null;
            l_Item = new RequisiteItems();
            l_Item.TaskItem = "Access to File System";
            // The marker file sits in the folder of the running executable.
            string l_FilePath = System.Windows.Forms.Application.StartupPath + "\\sys.tmp";
            FileStream l_FileStream;
            try
            {
                // If the file already exists, nothing is written and the check still passes, so an
                // earlier successful run also counts as access.
                if(!File.Exists(l_FilePath))
                {
                    l_FileStream = File.Create(l_FilePath);
                    File.SetAttributes(l_FilePath, FileAttributes.Hidden);
                    l_FileStream.Close();
                }
                l_Item.Status = true;
            }
            catch (Exception l_ex)
            {
                // Any exception from creating the file or setting its attributes fails the check
                // and is logged instead of propagating.
                l_Item.Status = false;
                Common.LogFile.Error(l_ex.Message);
                Common.LogFile.Error(l_ex.StackTrace);
            }
            finally
            {
               
            }
            return l_Item;
        }

        private void CustomizeViewToCurrentTheme()
        {
            try
            {
                SetWindowIcon(ConfigurationSettings.GetProductName());
                // If GetProductName or GetThemeColor throws, the icon may already be set while the
                // accent colour keeps its previous value.
                AccentColor = ConfigurationSettings.GetThemeColor(ConfigurationSettings.GetProductName());
            }
            catch (Exception l_ex)
            {
                Common.LogFile.Error(l_ex.Message);
                Common.LogFile.Error(l_ex.StackTrace);
            }
        }

        private void SetWindowIcon(string p_strProductName)
        {
            // Only the full application names are matched here, not "DOCX", "XLSX" or "PPTX". A
            // name that contains only "DOCX" passes the Word check above but leaves
            // WindowsIconPath empty.
            if (p_strProductName.Contains("Word"))
            {
                WindowsIconPath = "/PrinoVex Word Recovery;component/logo-64.ico";
            }
            else if (p_strProductName.Contains("Excel"))
            {
                WindowsIconPath = "/PrinoVex Excel Recovery;component/logo-64.ico";
            }
            else if (p_strProductName.Contains("PowerPoint"))
            {
                WindowsIconPath = "/PrinoVex Powerpoint Recovery;component/logo-64.ico";
            }
        }

        #endregion

        #region NotifyEventMembers
        public event PropertyChangedEventHandler PropertyChanged;


        private void OnPropertyChanged(string p_strPropertyName)
        {
            // With no subscribers attached, the null-conditional call does nothing.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(p_strPropertyName));            
        }
        #endregion
    }
}
