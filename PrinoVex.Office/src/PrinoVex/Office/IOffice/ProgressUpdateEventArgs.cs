using System;

namespace PrinoVex.Office.IOffice
{
    /// <summary>
    /// Progress of a repair or a save of one file.
    /// </summary>
    public class ProgressUpdateEventArgs : EventArgs
    {
        public enum ProgressCategory
        {
            Repair,
            Save
        }

        public int Percentage { get; set; }

        public string FilePath { get; set; }

        public ProgressCategory OwnerModule { get; set; }
    }
}
