/*
 * Chooses a reader for a file path according to the reader mode held in Configuration.
 * CreateInstance calls SetReaderMode first, then maps the resulting mode to a Word, Excel or
 * PowerPoint reader built on that path.
 */
using System.Runtime.CompilerServices;
using PrinoVex.Office.ConfigurationSettings;
using PrinoVex.Office.Excel;
using PrinoVex.Office.IOffice;
using PrinoVex.Office.Powerpoint;
using PrinoVex.Office.Word;
using PrinoVex.OfficeFactory;

namespace PrinoVex.Office.Factory
{
    public class OfficeReaderFactory : IOfficeFactory
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override IOfficeReader CreateInstance(string p_strFilePath)
        {
            // Runs before the switch so that READER_MODE is read only after SetReaderMode has run.
            Configuration.SetReaderMode();
            switch (Configuration.READER_MODE)
            {
                case ReaderModeEnum.ReaderMode.MSWord:
                    return new WordRepair(p_strFilePath);
                case ReaderModeEnum.ReaderMode.MSExcel:
                    return new ExcelRepair(p_strFilePath);
                case ReaderModeEnum.ReaderMode.MSPowerpoint:
                    return new PowerpointRepair(p_strFilePath);
                // The general Office mode gets the same Word reader as MSWord.
                case ReaderModeEnum.ReaderMode.MSOffice:
                    return new WordRepair(p_strFilePath);
                // Any other mode yields null, so callers must check the result before use.
                default:
                    return null;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public OfficeReaderFactory()
        {
        }
    }
}
