using OfficeRecoveryUIComponent.Classes;
using OfficeRecoveryUIComponent.Classes.GridView;
using OfficeRecoveryUIComponent.Classes.ViewModels;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace OfficeRecoveryUIComponent.View
{
    /// <summary>
    /// Handler of AddFile.eFilesAdded, raised once the chosen files are to be repaired.
    /// </summary>
    public delegate void FilesAdded();

    /// <summary>
    /// Interaction logic for AddFile.xaml
    /// </summary>
    public partial class AddFile : Window
    {
        private static AddFile m_SelfReference;
        public event FilesAdded eFilesAdded;

        #region Custom Methods 
        public static AddFile AddFile_WindowInstance 
        { 
            get { return m_SelfReference; } 
        }

        /// <summary>
        /// The last window constructed becomes the one AddFile_WindowInstance returns, so only one
        /// instance should be live at a time.
        /// </summary>
        public AddFile()
        {
            m_SelfReference = this;
            InitializeComponent();
            this.DataContext = new AddFile_ViewModel();
            this.Title = ConfigurationSettings.GetProductName();
            // The header check box starts ticked in the XAML, so the shared master status starts
            // true to match it.
            AddFile_ViewModel.s_MasterCheckBoxStatus = true;
        }

        public void OnFilesAdded()
        {
            // The window is hidden before Close so it disappears even if a Closing handler cancels
            // the close.
            this.Visibility = Visibility.Hidden;
            this.Close();
            // Subscribers run after the window has closed, so they must not rely on this window's
            // controls.
            if (eFilesAdded != null)
            {
                eFilesAdded();
            }
        }

        /// <summary>
        /// Close button click event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Visibility = Visibility.Hidden;
            this.Close();
        }

        /// <summary>
        /// Event fires when the check box is selcted
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbxSelectAll_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                // A DataContext that is not an AddFile_ViewModel throws here, and the exception is
                // rethrown unchanged.
                List<FileInfoDataModel> lstFileInfoObject = ((AddFile_ViewModel)this.DataContext).FileList;
                AddFile_ViewModel.s_MasterCheckBoxStatus = true;
                foreach (FileInfoDataModel objFileInfo in lstFileInfoObject)
                {
                    // Each row's check box binds two-way to Select, so rows refresh only if
                    // FileInfoDataModel raises change notification.
                    objFileInfo.Select = true;
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Event fires when the check box is unselected
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbxSelectAll_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                List<FileInfoDataModel> lstFileInfoObject = ((AddFile_ViewModel)this.DataContext).FileList;
                // The shared status must be set in the same step as the rows so that it agrees
                // with the header box.
                AddFile_ViewModel.s_MasterCheckBoxStatus = false;
                foreach (FileInfoDataModel objFileInfo in lstFileInfoObject)
                {
                    objFileInfo.Select = false;
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
        #endregion Custom Methods End
    }

}
