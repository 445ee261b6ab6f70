// STAND-IN for the host of the ActiveX Office viewer that previews Excel and PowerPoint files.
// That viewer is a renderer that cannot be had here, so this control shows nothing: OpenFile
// fails with the message the caller (MainWindow_ViewModel.RenderPreviewUsingActiveX) takes for
// a preview that could not be made, and the preview goes on without it.
using System;
using System.Windows.Forms;

namespace OfficeRecoveryUIComponent.AxContainer
{
    /// <summary>
    /// Windows Forms control in MainWindow.xaml that holds the Office viewer.
    /// </summary>
    public class ObjectHolder : UserControl
    {
        /// <summary>
        /// Percentage of the file being opened; never raised, since no viewer is present.
        /// </summary>
        public static event Action<int> PreviewProgressChanged
        {
            add { }
            remove { }
        }

        public void OpenFile(string p_strFilePath)
        {
            throw new NotSupportedException("An error was encountered while generating a preview. No Office viewer is present.");
        }

        public void CloseFile()
        {
        }

        public void CloseExcel()
        {
        }

        public void ClosePowerPoint()
        {
        }
    }
}
