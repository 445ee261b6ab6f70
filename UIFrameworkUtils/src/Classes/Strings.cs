/*
 * Holds constant text for internal use: OK, Cancel, Yes and No button captions, relative image
 * paths for prompt, error, info and confirm icons with Excel and PowerPoint variants, and a
 * question about stopping the current process.
 */
namespace UIFrameworkUtils.Classes
{
    internal class Strings
    {
        #region Strings

        /// <summary>
        /// Being const, each value is copied at compile time into the code that reads it, so a
        /// change takes effect only once that code is rebuilt.
        /// </summary>
        internal const string BUTTON_OKAY = "OK";

        internal const string BUTTON_CANCEL = "Cancel";

        internal const string BUTTON_YES = "Yes";

        internal const string BUTTON_NO = "No";

        internal const string IMG_PROMPT = "../Images/alert32.jpg";

        internal const string IMG_ERROR = "../Images/close2.gif";

        internal const string IMG_INFO = "../Images/AlertMessageInformation.jpg";

        internal const string IMG_CONFIRM = "../Images/AlertMessageQuestion.jpg";

        internal const string IMG_INFO_EXCEL = "../Images/about-us_Excel.png";

        internal const string IMG_CONFIRM_EXCEL = "../Images/help_excel.png";

        internal const string IMG_INFO_PPT = "../Images/aboutus_ppt.png";

        internal const string IMG_CONFIRM_PPT = "../Images/help_ppt.png";      

        internal const string PRGS_VIEW_STOP = "Are you sure you want to stop the current process?";

        #endregion
    }// end of class Strings
}// end of namespace
