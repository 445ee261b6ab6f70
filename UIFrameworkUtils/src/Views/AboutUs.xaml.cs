/*
 * A draggable About window that shows a product name, version and info link, tints its top and
 * bottom rows with one theme color, and opens the link through the operating system when clicked.
 * The parameterless constructor only loads the markup, while the four-argument one fills in every
 * field.
 */
namespace UIFrameworkUtils.Views
{
    using System;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Navigation;

    public partial class AboutUs : Window
    {
        public AboutUs()
        {
            InitializeComponent();
        }

        public AboutUs(string p_strProductName, string p_strProductVersion, string p_strAppInfoLink, string p_strThemeColor)
        {
            this.InitializeComponent();
            this.Title = p_strProductName;
            Uri result = null;
            this.lbl_ProductName.Content = p_strProductName;
            this.lbl_ProductVersion.Content = p_strProductVersion;
            // The link text is always shown, but NavigateUri is set only when the string parses as
            // an absolute URI; a relative or malformed string leaves the hyperlink without a
            // target.
            if (Uri.TryCreate(p_strAppInfoLink, UriKind.Absolute, out result))
            {
                this.uriAppInfo.NavigateUri = result;
            }
            this.uriAppInfo.Inlines.Add(p_strAppInfoLink);
            BrushConverter brushConverter = new BrushConverter();
            // ConvertFromString throws for a color string it cannot parse. One brush object is
            // shared by both rows.
            Brush background = (Brush)brushConverter.ConvertFromString(p_strThemeColor);
            this.row_BottomRow.Background = background;
            this.row_TopRowColor.Background = background;
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            try
            {
                // Process.Start hands the URI string to the system so the default handler opens
                // it; the catch rethrows unchanged.
                Process.Start(e.Uri.ToString());
            }
            catch (Exception)
            {
                throw;
            }
        }

        private void thisWindow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }
    }
}
