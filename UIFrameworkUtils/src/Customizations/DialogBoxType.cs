namespace UIFrameworkUtils.Customizations
{
    /// <summary>
    /// The buttons a dialog shows; DialogBox.SetButtonConfiguration switches on these values.
    /// </summary>
    public enum DialogBoxType
    {
        /// <summary>
        /// A single OK button.
        /// </summary>
        OK,

        /// <summary>
        /// OK and Cancel buttons.
        /// </summary>
        OKCANCEL,

        /// <summary>
        /// Yes and No buttons.
        /// </summary>
        YESNO
    }// end of enum DialogBoxType
}// end of namespace
