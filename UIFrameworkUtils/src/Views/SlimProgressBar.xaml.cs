/*
 * A progress window whose view model is held in a static property. Each construction replaces it,
 * so SlimBarVM always refers to the newest bar's model, letting callers update progress without a
 * window reference.
 */
namespace UIFrameworkUtils.Views
{
    using System.Windows;
    using UIFrameworkUtils.Classes.ViewModel;

    public partial class SlimProgressBar : Window
    {
        private static SlimProgressBar_viewModel m_ViewModel;

        public static SlimProgressBar_viewModel SlimBarVM
        {
            get
            {
                return SlimProgressBar.m_ViewModel;
            }
            set
            {
                SlimProgressBar.m_ViewModel = value;
            }
        }

        public SlimProgressBar()
        {
            this.InitializeComponent();
            SlimProgressBar.SlimBarVM = new SlimProgressBar_viewModel();
            this.DataContext = SlimProgressBar.SlimBarVM;
        }
    }
}
