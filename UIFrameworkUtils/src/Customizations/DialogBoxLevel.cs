namespace UIFrameworkUtils.Customizations
{
    /// <summary>
    /// The kind of message a dialog shows; DialogBox.SetLevel picks the image from it.
    /// </summary>
    public enum DialogBoxLevel
    {
        /// <summary>
        /// Information message.
        /// </summary>
        INFO,

        /// <summary>
        /// Question asking the user to confirm.
        /// </summary>
        CONFIRM,

        /// <summary>
        /// Error message.
        /// </summary>
        ERROR,

        /// <summary>
        /// Warning message.
        /// </summary>
        ALERT
    }// end of enum DialogBoxLevel
}// end of namespace
