namespace OfficeRecoveryUIComponent.Reader.Client
{
    /// <summary>
    /// Values matched against the entries of XML/OfficeReader.xml.
    /// </summary>
    static class Constants
    {
        /// <summary>
        /// Extension that a Reader entry must list to be the PowerPoint reader.
        /// </summary>
        internal const string FILE_POWERPOINT_PPTX = ".pptx";
    }
}
