/*
 * Code-behind for the prerequisites window: it sets a Prerequisites_ViewModel as data context,
 * titles the window with the product name and points the help link at the configured address.
 * Clicking or focusing a grid row shows a fixed explanation for that row's TaskItem in lblDetails.
 * The link opens through Process.Start, the back button closes the window, and it can be dragged
 * by its background.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;
using System.Windows.Resources;
using OfficeRecoveryUIComponent.Classes;

namespace OfficeRecoveryUIComponent.View
{
    /// <summary>
    /// Interaction logic for PreRequisites.xaml
    /// </summary>
    public partial class Prerequisites : Window
    {
        public Prerequisites()
        {
            InitializeComponent();
            this.DataContext = new OfficeRecoveryUIComponent.Classes.ViewModels.Prerequisites_ViewModel();
            this.Title = ConfigurationSettings.GetProductName();
            // The Uri constructor throws if the configured help link is not an absolute URI, so
            // the window then fails to construct.
            LinkLabelSampleCSV.NavigateUri = new Uri(ConfigurationSettings.GetHelpLink());
        }

               

        #region Events Methods
        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void DataGridRow_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // The casts expect the handler on a DataGridRow whose Item is a RequisiteItems; any
            // other item throws InvalidCastException.
            DataGridRow GridRowElement = (DataGridRow)sender;
            RequisiteItems objDataRow = ((RequisiteItems)(GridRowElement.Item));
            string strDataRow = objDataRow.TaskItem;

            // The comparison is exact and case-sensitive, so a task text spelled any other way
            // reaches the else branch and clears the label.
            if (strDataRow == "Access to File System")
            {
                lblDetails.Content = "Check if the application has access to the File System of this computer";
            }
            else if (strDataRow == "Word Installed")
            {
                lblDetails.Content = "Check if MS-Word has been installed on this computer.";
            }
            else if (strDataRow == "Excel Installed")
            {
                lblDetails.Content = "Check if MS-Excel has been installed on this computer.";
            }
            else if (strDataRow == "PowerPoint Installed")
            {
                lblDetails.Content = "Check if MS-PowerPoint has been installed on this computer.";
            }
            else
            {
                lblDetails.Content = string.Empty;
            }
        }

        private void LinkLabelSampleCSV_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            try
            {
                // Process.Start receives the URI text; the catch rethrows with throw;, which keeps
                // the original stack trace.
                Process.Start(e.Uri.ToString());
            }
            catch (Exception)
            {
                throw;
            }
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove needs the left button held down, which holds here because this runs from
            // MouseLeftButtonDown.
            this.DragMove();
        }

        private void DataGridRow_GotFocus(object sender, RoutedEventArgs e)
        {
            // Same lookup as DataGridRow_MouseDown, so moving keyboard focus to a row shows the
            // same details as a click.
            DataGridRow GridRowElement = (DataGridRow)sender;
            RequisiteItems objDataRow = ((RequisiteItems)(GridRowElement.Item));
            string strDataRow = objDataRow.TaskItem;

            if (strDataRow == "Access to File System")
            {
                lblDetails.Content = "Check if the application has access to the File System of this computer";
            }
            else if (strDataRow == "Word Installed")
            {
                lblDetails.Content = "Check if MS-Word has been installed on this computer.";
            }
            else if (strDataRow == "Excel Installed")
            {
                lblDetails.Content = "Check if MS-Excel has been installed on this computer.";
            }
            else if (strDataRow == "PowerPoint Installed")
            {
                lblDetails.Content = "Check if MS-PowerPoint has been installed on this computer.";
            }
            else
            {
                lblDetails.Content = string.Empty;
            }
        }
        #endregion Events Methods End
    }
}
