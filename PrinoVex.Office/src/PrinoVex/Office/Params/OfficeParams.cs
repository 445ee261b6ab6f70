using System.Collections.Generic;
using PrinoVex.Office.IOffice;

namespace PrinoVex.Office.Params
{
    /// <summary>
    /// What IOfficeReader.RepairFile repairs, and how.
    /// </summary>
    public class OfficeParams
    {
        public enum RepairType
        {
            Normal,
            Advanced
        }

        public List<string> RepairFileList { get; set; }

        public RepairType RepairMode { get; set; }

        public bool ExtractText { get; set; }
    }

    /// <summary>
    /// Which repaired file IOfficeReader.SaveFile writes, and where.
    /// </summary>
    public class SaveFileParams
    {
        public OfficeFile File { get; set; }

        public string DestinationPath { get; set; }

        public bool ExtractTextOnly { get; set; }
    }
}
