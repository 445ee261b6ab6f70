using System;
using System.Collections.Generic;
using static PrinoVex.Office.ConfigurationSettings.ReaderModeEnum;

namespace PrinoVex.Office.SupportedExtensions
{
    class Extensions
    {
        /// <summary>
        /// Each list is null until its Populate method runs; only the lists for the selected mode
        /// are ever created.
        /// </summary>
        internal static List<string> m_listWordExtensions;
        internal static List<string> m_listExcelExtensions;
        internal static List<string> m_listPowerpointExtensions;

        /// <summary>
        /// NoInlining keeps this method as its own stack frame.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void InitializeFileFormats(ReaderMode p_Mode)
        {
            try
            {
                switch (p_Mode)
                {
                    case ReaderMode.MSWord:
                        Extensions.PopulateWordExtensions();
                        break;
                    case ReaderMode.MSExcel:
                        Extensions.PopulateExcelExtensions();
                        break;
                    case ReaderMode.MSPowerpoint:
                        Extensions.PopulatePowerpointExtensions();
                        break;
                    // The combined mode fills all three lists, each exactly as its single-kind
                    // mode would.
                    case ReaderMode.MSOffice:
                        Extensions.PopulateWordExtensions();
                        Extensions.PopulateExcelExtensions();
                        Extensions.PopulatePowerpointExtensions();
                        break;
                    // Any other mode fills no list, so all three lists stay null and callers must
                    // allow for that.
                    default:
                        break;
                }
            }
            catch (Exception)
            {
                // The bare throw rethrows with the original stack trace intact.
                throw;
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void PopulateWordExtensions()
        {
            // Each call replaces the list with a fresh one rather than appending, so repeated
            // initialisation never duplicates entries.
            m_listWordExtensions = new List<string>();
            m_listWordExtensions.Add(".docx");
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void PopulateExcelExtensions()
        {
            m_listExcelExtensions = new List<string>();
            m_listExcelExtensions.Add(".xls");
            m_listExcelExtensions.Add(".xlsx");
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void PopulatePowerpointExtensions()
        {
            m_listPowerpointExtensions = new List<string>();
            m_listPowerpointExtensions.Add(".ppt");
            m_listPowerpointExtensions.Add(".pptx");
        }
    }
}
