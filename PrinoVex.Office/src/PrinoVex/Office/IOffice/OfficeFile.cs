namespace PrinoVex.Office.IOffice
{
    /// <summary>
    /// A file found by a repair, with the folders that hold its unpacked parts and outputs.
    /// </summary>
    public class OfficeFile
    {
        public int FileID { get; set; }

        public string FileName { get; set; }

        public string FilePath { get; set; }

        public OfficeFolder ParentFolder { get; set; }

        public bool RepairStatus { get; set; }

        /// <summary>
        /// Folder that receives the preview copy and the extracted text.
        /// </summary>
        public string PreviewMetaData { get; set; }

        /// <summary>
        /// Folder that holds the unpacked, repaired parts.
        /// </summary>
        public string TemporaryLocation { get; set; }

        public string RepairedFilePath { get; set; }

        public string ExtractedTextPath { get; set; }
    }

    /// <summary>
    /// A folder of the tree in which the repaired files are shown.
    /// </summary>
    public class OfficeFolder
    {
        public int FolderID { get; set; }

        public string FolderName { get; set; }

        public OfficeFolder ParentFolder { get; set; }
    }
}
