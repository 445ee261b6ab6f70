using System;
using System.Configuration;
using System.Linq;

namespace PrinoVex.Office.ConfigurationSettings
{
    class ReaderModeEnum
    {
        internal enum ReaderMode
        {
            MSWord = 1,
            MSPowerpoint = 2,
            MSExcel = 3,
            MSOffice = 4
        }
    }

    class Configuration
    {
        internal static ReaderModeEnum.ReaderMode READER_MODE;
        internal static String ProductName = String.Empty;

        /// <summary>
        /// The appSettings key "ProductName" must be present, since Contains is called on its value
        /// directly. Matching is case-sensitive, and Word is tested first, so a name such as "Word
        /// Excel" selects MSWord.
        /// </summary>
        internal static void SetReaderMode()
        {
            String strProductName = ConfigurationManager.AppSettings.Get("ProductName");
            ProductName = strProductName;
            // When no keyword matches, READER_MODE keeps its earlier value, which is 0 before any
            // match and is no ReaderMode member.
            if (strProductName.Contains("Word") || strProductName.Contains("DOCX"))
            {
                READER_MODE = ReaderModeEnum.ReaderMode.MSWord;
            }
            else if (strProductName.Contains("Excel") || strProductName.Contains("XLSX"))
            {
                READER_MODE = ReaderModeEnum.ReaderMode.MSExcel;
            }
            else if (strProductName.Contains("PowerPoint") || strProductName.Contains("PPTX"))
            {
                READER_MODE = ReaderModeEnum.ReaderMode.MSPowerpoint;
            }
            else if (strProductName.Contains("Office"))
            {
                READER_MODE = ReaderModeEnum.ReaderMode.MSOffice;
            }
        }
    }
}
