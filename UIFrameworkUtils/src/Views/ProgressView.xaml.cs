/*
 * A progress window bound to a ProgressView_viewModel, which ModelReference exposes so callers can
 * push updates. The Stop button and any attempt to close ask a YES/NO confirmation through
 * DialogBox.ShowAlert, reusing this window's colors and product name, and on Yes raise
 * ProcessStopped. Tag serves as a flag: Stop sets it to "Stopped" before Close so the Closing
 * handler does not ask again. While Tag is null, every close prompts, including a Close call from
 * code, so code closing the window on completion has to set Tag first.
 */
namespace UIFrameworkUtils.Views
{
    using System;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Media;
    using UIFrameworkUtils.Classes;
    using UIFrameworkUtils.Classes.ViewModel;
    using UIFrameworkUtils.Customizations;

    public partial class ProgressView : Window
    {
        private ProgressView_viewModel f_Model;

        /// <summary>
        /// Raised with the Stop button as sender, or with null when the user confirms closing the
        /// window.
        /// </summary>
        public event StopProcess ProcessStopped;

        public ProgressView_viewModel ModelReference
        {
            get
            {
                return this.f_Model;
            }
        }

        public ProgressView(string p_strAccentColor, string p_strTextColor, string p_strProductName)
        {
            this.InitializeComponent();
            this.Title = p_strProductName;
            this.f_Model = new ProgressView_viewModel();
            this.DataContext = this.f_Model;
            BrushConverter brushConverter = new BrushConverter();
            Brush brush = (Brush)brushConverter.ConvertFromString(p_strAccentColor);
            this.panel_ButtonPanel.Background = brush;
            this.panel_ColorStripTop.Background = brush;
            this.lbl_ProductName.Content = p_strProductName;
            brush = (Brush)brushConverter.ConvertFromString(p_strTextColor);
            this.lbl_ProductName.Foreground = brush;
            this.Closing += this.ProgressView_Closing;
        }

        private void ProgressView_Closing(object sender, CancelEventArgs e)
        {
            try
            {
                // sender is this window; a non-null Tag means closing was already confirmed.
                if (((ProgressView)sender).Tag == null)
                {
                    DialogBoxParams dialogBoxParams = new DialogBoxParams();
                    dialogBoxParams.Mode = DialogBoxType.YESNO;
                    dialogBoxParams.Level = DialogBoxLevel.CONFIRM;
                    // Brush.ToString gives a color string such as "#FF0078D7" for a solid brush,
                    // which DialogBox parses back with BrushConverter.
                    if (DialogBox.ShowAlert(Strings.PRGS_VIEW_STOP, dialogBoxParams, this.panel_ColorStripTop.Background.ToString(), this.lbl_ProductName.Foreground.ToString(), this.lbl_ProductName.Content.ToString(), ""))
                    {
                        this.OnProcessStopped(null);
                    }
                    else
                    {
                        // Cancelling Closing keeps the window open when the user answers No.
                        e.Cancel = true;
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        private void btn_StopButton_Click(object sender, RoutedEventArgs e)
        {
            DialogBoxParams dialogBoxParams = new DialogBoxParams();
            dialogBoxParams.Mode = DialogBoxType.YESNO;
            dialogBoxParams.Level = DialogBoxLevel.CONFIRM;
            if (DialogBox.ShowAlert(Strings.PRGS_VIEW_STOP, dialogBoxParams, this.panel_ColorStripTop.Background.ToString(), this.lbl_ProductName.Foreground.ToString(), this.lbl_ProductName.Content.ToString(), ""))
            {
                // Raise the event first, then set Tag so the Close call below passes through
                // ProgressView_Closing without a second prompt.
                this.OnProcessStopped(sender);
                this.Tag = "Stopped";
                this.Close();
            }
        }

        public void OnProcessStopped(object sender)
        {
            // With no subscribers the null-conditional call does nothing.
            ProcessStopped?.Invoke(sender);
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }
    }
}
