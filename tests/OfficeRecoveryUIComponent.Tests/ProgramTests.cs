using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using log4net.Appender;
using log4net.Config;
using OfficeRecoveryUIComponent.Manager.Office;
using OfficeRecoveryUIComponent.Reader.Client;
using OfficeRecoveryUIComponent.Reader.Manager;
using UIFrameworkUtils.Classes;
using UIFrameworkUtils.Classes.ViewModel;
using Xunit;

namespace OfficeRecoveryUIComponent.Tests
{
    /// <summary>
    /// Code of the program that touches no WPF type; the configured product is
    /// "PrinoVex PowerPoint Recovery" (App.config).
    /// </summary>
    public class ProgramTests
    {
        [Theory]
        [InlineData("PrinoVex Word Recovery", "#2B5690", "Office Files|*.docx;")]
        [InlineData("PrinoVex XLSX Viewer", "#176f40", "Office Files|*.xlsx;")]
        [InlineData("PrinoVex PowerPoint Recovery", "#cb4a32", "Office Files|*.pptx;")]
        [InlineData("PrinoVex Powerpoint Recovery", "", "")]
        public void ProductNameChoosesThemeColourAndFileFilter(string p_strProductName, string p_strColour, string p_strFilter)
        {
            Assert.Equal(p_strColour, ConfigurationSettings.GetThemeColor(p_strProductName));
            Assert.Equal(p_strFilter, ConfigurationSettings.GetFileExtensionFilter(p_strProductName));
        }

        [Fact]
        public void ConfiguredProductIsThePowerPointRecoveryAndNoViewer()
        {
            Assert.Equal("#cb4a32", ConfigurationSettings.GetThemeColor(ConfigurationSettings.GetProductName()));
            Assert.False(ConfigurationSettings.CheckIfProductIsAViewer());
        }

        /// <summary>
        /// The engine named by XML/OfficeReader.xml is loaded by path and its factory called with
        /// the program's key, or with a null argument, which the engine's licence check refuses.
        /// </summary>
        [Theory]
        [InlineData("{01B5D572-D8B6-4ae0-95A2-01AA812F54B4}")]
        [InlineData(null)]
        public void ReaderNamedByTheXmlIsFoundAndRefusesTheProgramsKey(string p_strKey)
        {
            string l_strDir = AppDomain.CurrentDomain.BaseDirectory;
            XElement l_Entry = XDocument.Load(Path.Combine(l_strDir, "XML", "OfficeReader.xml")).Descendants("Reader")
                .Single(r => (string)r.Attribute("Name") == "Office Reader" && ((string)r.Attribute("Extensions")).Contains(Constants.FILE_POWERPOINT_PPTX));
            OfficeReaderParams l_Params = new OfficeReaderParams
            {
                DllPath = Path.Combine(l_strDir, (string)l_Entry.Attribute("Dll")),
                FactoryClassName = (string)l_Entry.Attribute("ClassName"),
                Parameters = new object[] { p_strKey }
            };
            MemoryAppender l_Log = new MemoryAppender();
            BasicConfigurator.Configure(l_Log);

            Assert.Null(new OfficeReaderManager().GetOfficeReader(l_Params));
            Assert.Contains("The provided authentication key is invalid", l_Log.GetEvents().Select(e => e.RenderedMessage));
        }

        /// <summary>
        /// The progress views refuse a percentage outside 0..100 and keep the value they had, so
        /// the next value in range is taken.
        /// </summary>
        [Fact]
        public void ProgressRefusesAPercentageOutOfRangeAndTakesTheNextOne()
        {
            ProgressView_viewModel l_Progress = new ProgressView_viewModel { ProgressPercentage = 50 };
            Assert.Throws<InvalidProgressPercentageValue>(() => l_Progress.ProgressPercentage = 150);
            Assert.Equal(50, l_Progress.ProgressPercentage);
            l_Progress.ProgressPercentage = 60;
            Assert.Equal(60, l_Progress.ProgressPercentage);

            SlimProgressBar_viewModel l_SlimBar = new SlimProgressBar_viewModel();
            Assert.Throws<InvalidProgressPercentageValue>(() => l_SlimBar.ProgressPercentage = -1);
            l_SlimBar.ProgressPercentage = 30;
            Assert.Equal(30, l_SlimBar.ProgressPercentage);
        }
    }
}
