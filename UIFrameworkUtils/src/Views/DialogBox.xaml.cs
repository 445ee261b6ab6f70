/*
 * A modal message box that ShowAlert builds fresh for each call. The constructor colors the
 * panels, optionally shows a buy link, then fills a DialogBox_ViewModel with the message, button
 * captions and icon and binds it as DataContext. ShowAlert keeps the new box in the static
 * m_boxObject, shows it modally and turns its DialogResult into a bool. The button handler writes
 * DialogResult on m_boxObject, not on the instance that raised the click, so results reach the box
 * ShowAlert last created.
 */
namespace UIFrameworkUtils.Views
{
    using System;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Navigation;
    using UIFrameworkUtils.Classes;
    using UIFrameworkUtils.Classes.ViewModel;
    using UIFrameworkUtils.Customizations;

    public partial class DialogBox : Window
    {
        /// <summary>
        /// Holds the most recently constructed box; both constructors assign it and
        /// DialogBoxReference exposes it.
        /// </summary>
        private static DialogBox m_selfReference;

        private DialogBox_ViewModel m_DialogBox_ViewModel;

        /// <summary>
        /// Assigned only by ShowAlert; the click handler sets DialogResult on this instance to
        /// close it.
        /// </summary>
        private static DialogBox m_boxObject;

        /// <summary>
        /// Created only by the parameterized constructor; after the parameterless one it stays
        /// null.
        /// </summary>
        private DialogBox_ViewModel Box_Model
        {
            get
            {
                return this.m_DialogBox_ViewModel;
            }
            set
            {
                this.m_DialogBox_ViewModel = value;
            }
        }

        public static DialogBox DialogBoxReference
        {
            get
            {
                return DialogBox.m_selfReference;
            }
        }

        /// <summary>
        /// Loads the markup only: no view model, no DataContext and no customization.
        /// </summary>
        public DialogBox()
        {
            this.InitializeComponent();
            DialogBox.m_selfReference = this;
        }

        /// <summary>
        /// The view model must exist before CustomizeBox writes into it, and it is bound as
        /// DataContext only after it is filled.
        /// </summary>
        public DialogBox(string p_strMessage, DialogBoxParams p_boxParams, string p_strAccentColor, string p_strTextColor, string p_strProductName, string p_strBuyLink)
        {
            this.InitializeComponent();
            this.Box_Model = new DialogBox_ViewModel();
            this.Title = p_strProductName;
            this.lbl_ProductName.Content = p_strProductName;
            BrushConverter brushConverter = new BrushConverter();
            Brush brush = (Brush)brushConverter.ConvertFromString(p_strAccentColor);
            this.panel_ButtonPanel.Background = brush;
            this.panel_ColorStripTop.Background = brush;
            brush = (Brush)brushConverter.ConvertFromString(p_strTextColor);
            this.lbl_ProductName.Foreground = brush;
            // ShowAlert passes "" by default, so the buy link stays hidden unless a link is
            // supplied.
            if (p_strBuyLink != "")
            {
                this.EnableBuyLink(p_strBuyLink, p_strProductName);
            }
            this.CustomizeBox(p_strMessage, p_boxParams, p_strProductName);
            this.DataContext = this.Box_Model;
            DialogBox.m_selfReference = this;
        }

        /// <summary>
        /// Shows the buy label with a single caption: the inlines are cleared before the new run is
        /// added. A product name containing "Viewer" (case-sensitive) gets "Upgrade to Pro", any
        /// other gets "Buy Now". new Uri throws if the link is not a valid absolute URI.
        /// </summary>
        private void EnableBuyLink(string p_strBuyLink, string p_strProductName)
        {
            this.lbl_BuyLink.Visibility = Visibility.Visible;
            Run run = null;
            if (p_strProductName.Contains("Viewer"))
            {
                run = new Run("Upgrade to Pro");
            }
            else
            {
                run = new Run("Buy Now");
            }
            this.hyp_BuyLink.Inlines.Clear();
            this.hyp_BuyLink.Inlines.Add(run);
            this.lbl_BuyLink.IsEnabled = true;
            this.hyp_BuyLink.NavigateUri = new Uri(p_strBuyLink);
        }

        /// <summary>
        /// Sets the message, then the buttons from Mode, then the icon from Level and the product
        /// name.
        /// </summary>
        private void CustomizeBox(string p_strMessage, DialogBoxParams p_params, string p_strProduct = "")
        {
            try
            {
                this.Box_Model.Message = p_strMessage;
                this.SetButtonConfiguration(p_params.Mode);
                this.SetLevel(p_params.Level, p_strProduct);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Returns true only when the dialog closed with DialogResult true. A false or null result,
        /// such as when the window closes without a button setting it, returns false. For example,
        /// with YESNO, clicking the button tagged "true" yields true.
        /// </summary>
        public static bool ShowAlert(string p_strMessage, DialogBoxParams p_boxParams, string p_strAccentColor, string p_strTextColor, string p_strProductName, string p_strBuyLink = "")
        {
            bool result = false;
            try
            {
                DialogBox.m_boxObject = new DialogBox(p_strMessage, p_boxParams, p_strAccentColor, p_strTextColor, p_strProductName, p_strBuyLink);
                DialogBox.m_boxObject.ShowDialog();
                if (DialogBox.m_boxObject.DialogResult == true)
                {
                    result = true;
                }
                else
                {
                    // result already starts false, so this branch changes nothing; a null result
                    // also leaves it false.
                    if (DialogBox.m_boxObject.DialogResult == false)
                    {
                        result = false;
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
            return result;
        }

        /// <summary>
        /// OKCANCEL and YESNO set both captions. OK sets only the accept caption, moves that button
        /// to column "2" and hides Cancel; Hidden keeps its layout space, unlike Collapsed. Any
        /// other value leaves the view model's defaults.
        /// </summary>
        private void SetButtonConfiguration(DialogBoxType p_Type)
        {
            try
            {
                switch (p_Type)
                {
                    case DialogBoxType.OKCANCEL:
                        this.Box_Model.AcceptButtonMessage = Strings.BUTTON_OKAY;
                        this.Box_Model.RejectButtonMessage = Strings.BUTTON_CANCEL;
                        break;
                    case DialogBoxType.OK:
                        this.Box_Model.AcceptButtonMessage = Strings.BUTTON_OKAY;
                        this.Box_Model.ButtonColumnPosition = "2";
                        this.btn_CancelButton.Visibility = Visibility.Hidden;
                        break;
                    case DialogBoxType.YESNO:
                        this.Box_Model.AcceptButtonMessage = Strings.BUTTON_YES;
                        this.Box_Model.RejectButtonMessage = Strings.BUTTON_NO;
                        break;
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Only INFO and CONFIRM look at the product name. "Excel"/"XLSX" is tested before
        /// "PowerPoint"/"PPTX", so "Excel PowerPoint Tool" gets the Excel icon and "" falls through
        /// to the generic one. ERROR and ALERT always use a single icon each.
        /// </summary>
        private void SetLevel(DialogBoxLevel p_Level, string p_strProduct)
        {
            try
            {
                switch (p_Level)
                {
                    case DialogBoxLevel.INFO:
                        if (p_strProduct.Contains("Excel") || p_strProduct.Contains("XLSX"))
                        {
                            this.m_DialogBox_ViewModel.ImageSource = Strings.IMG_INFO_EXCEL;
                        }
                        else if (p_strProduct.Contains("PowerPoint") || p_strProduct.Contains("PPTX"))
                        {
                            this.m_DialogBox_ViewModel.ImageSource = Strings.IMG_INFO_PPT;
                        }
                        else
                        {
                            this.m_DialogBox_ViewModel.ImageSource = Strings.IMG_INFO;
                        }
                        break;
                    case DialogBoxLevel.CONFIRM:
                        if (p_strProduct.Contains("Excel") || p_strProduct.Contains("XLSX"))
                        {
                            this.m_DialogBox_ViewModel.ImageSource = Strings.IMG_CONFIRM_EXCEL;
                        }
                        else if (p_strProduct.Contains("PowerPoint") || p_strProduct.Contains("PPTX"))
                        {
                            this.m_DialogBox_ViewModel.ImageSource = Strings.IMG_CONFIRM_PPT;
                        }
                        else
                        {
                            this.m_DialogBox_ViewModel.ImageSource = Strings.IMG_CONFIRM;
                        }
                        break;
                    case DialogBoxLevel.ERROR:
                        this.m_DialogBox_ViewModel.ImageSource = Strings.IMG_ERROR;
                        break;
                    case DialogBoxLevel.ALERT:
                        this.m_DialogBox_ViewModel.ImageSource = Strings.IMG_PROMPT;
                        break;
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Both buttons share this handler and are told apart by the string form of their Tag.
        /// Setting DialogResult on a modal window closes it. A Tag other than "true" or "false"
        /// does nothing, and a null Tag throws.
        /// </summary>
        private void btn_OkayButton_Click(object sender, RoutedEventArgs e)
        {
            if (((Button)sender).Tag.ToString() == "true")
            {
                DialogBox.m_boxObject.DialogResult = true;
            }
            else if (((Button)sender).Tag.ToString() == "false")
            {
                DialogBox.m_boxObject.DialogResult = false;
            }
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // Opens the absolute URI through the system; setting Handled stops the event from
            // routing further.
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
            e.Handled = true;
        }
    }
}
