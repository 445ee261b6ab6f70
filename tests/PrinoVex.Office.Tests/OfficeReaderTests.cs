using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;
using PrinoVex.Office.Common;
using PrinoVex.Office.ConfigurationSettings;
using PrinoVex.Office.Excel;
using PrinoVex.Office.Factory;
using PrinoVex.Office.IOffice;
using PrinoVex.Office.Params;
using PrinoVex.Office.Powerpoint;
using PrinoVex.Office.Reader;
using PrinoVex.Office.Validation;
using PrinoVex.Office.Word;
using PrinoVex.Zip.SysZipUtils;
using Xunit;
using static PrinoVex.Office.IOffice.ProgressUpdateEventArgs;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PrinoVex.Office.Tests
{
    /// <summary>
    /// Readers are made behind the licence check, with the reader mode the factory would set.
    /// </summary>
    public class OfficeReaderTests : IDisposable
    {
        private const string OOXML = "application/vnd.openxmlformats-officedocument.";
        private const string RELS_NS = "http://schemas.openxmlformats.org/package/2006/relationships";
        private const string TEXT = "Hello world";

        /// <summary>
        /// Main part first, then parts of each kind with the content type each must be given.
        /// </summary>
        private static readonly Dictionary<string, string[][]> s_dictPackages = new Dictionary<string, string[][]>
        {
            ["docx"] = new[]
            {
                new[] { "word/document.xml", OOXML + "wordprocessingml.document.main+xml" },
                new[] { "word/_rels/document.xml.rels", null },
                new[] { "word/styles.xml", OOXML + "wordprocessingml.styles+xml" },
                new[] { "word/stylesWithEffects.xml", "application/vnd.ms-word.stylesWithEffects+xml" },
                new[] { "word/webSettings.xml", OOXML + "wordprocessingml.webSettings+xml" },
                new[] { "docProps/core.xml", "application/vnd.openxmlformats-package.core-properties+xml" },
            },
            ["xlsx"] = new[]
            {
                new[] { "xl/workbook.xml", OOXML + "spreadsheetml.sheet.main+xml" },
                new[] { "xl/_rels/workbook.xml.rels", null },
                new[] { "xl/worksheets/sheet1.xml", OOXML + "spreadsheetml.worksheet+xml" },
                new[] { "xl/styles.xml", OOXML + "spreadsheetml.styles+xml" },
                new[] { "xl/sharedStrings.xml", OOXML + "spreadsheetml.sharedStrings+xml" },
            },
            ["pptx"] = new[]
            {
                new[] { "ppt/presentation.xml", OOXML + "presentationml.presentation.main+xml" },
                new[] { "ppt/_rels/presentation.xml.rels", null },
                new[] { "ppt/slides/slide1.xml", OOXML + "presentationml.slide+xml" },
                new[] { "ppt/slideLayouts/slideLayout1.xml", OOXML + "presentationml.slideLayout+xml" },
                new[] { "ppt/slideMasters/slideMaster1.xml", OOXML + "presentationml.slideMaster+xml" },
                new[] { "ppt/theme/theme1.xml", OOXML + "theme+xml" },
            },
        };

        private readonly string m_strRoot = Path.Combine(Path.GetTempPath(), "OfficeReaderTests_" + Guid.NewGuid());

        private readonly List<ProgressCategory> m_listCategories = new List<ProgressCategory>();

        private OfficeFolder m_objFolder;

        public void Dispose()
        {
            SysZipUtility.StopDecompress = false;
            SysZipUtility.StopCompress = false;
            Directory.Delete(m_strRoot, true);
        }

        /// <summary>
        /// The parts of a small valid package, by part name.
        /// </summary>
        private static Dictionary<string, string> Parts(string p_strExt)
        {
            string[][] arrParts = s_dictPackages[p_strExt];
            var dictParts = arrParts.ToDictionary(p => p[0], p => "<x/>");
            dictParts[arrParts[0][0]] = "<w:document xmlns:w=\"http://schemas.openxmlformats.org/wordprocessingml/2006/main\"><w:body><w:p><w:r><w:t>"
                + TEXT + "</w:t></w:r></w:p></w:body></w:document>";
            dictParts["_rels/.rels"] = "<Relationships xmlns=\"" + RELS_NS + "\"><Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument\" Target=\""
                + arrParts[0][0] + "\"/></Relationships>";
            dictParts["[Content_Types].xml"] = "<Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\"><Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/><Default Extension=\"xml\" ContentType=\"application/xml\"/>"
                + string.Concat(arrParts.Where(p => p[1] != null).Select(p => "<Override PartName=\"/" + p[0] + "\" ContentType=\"" + p[1] + "\"/>")) + "</Types>";
            return dictParts;
        }

        /// <summary>
        /// Writes the parts to a folder and packs it with the zip library, as the readers do.
        /// </summary>
        private string Pack(Dictionary<string, string> p_dictParts, string p_strName)
        {
            string strFolder = Path.Combine(m_strRoot, Guid.NewGuid().ToString());
            foreach (var part in p_dictParts)
            {
                string strPath = Path.Combine(strFolder, part.Key);
                Directory.CreateDirectory(Path.GetDirectoryName(strPath));
                File.WriteAllText(strPath, part.Value);
            }
            string strPackage = Path.Combine(m_strRoot, p_strName);
            Directory.CreateDirectory(Path.GetDirectoryName(strPackage));
            Assert.True(SysZipUtility.Compress(strFolder, strPackage));
            return strPackage;
        }

        private static OfficeReader NewReader(string p_strExt)
        {
            Configuration.READER_MODE = p_strExt == "docx" ? ReaderModeEnum.ReaderMode.MSWord
                : p_strExt == "xlsx" ? ReaderModeEnum.ReaderMode.MSExcel : ReaderModeEnum.ReaderMode.MSPowerpoint;
            Type typeReader = p_strExt == "docx" ? typeof(WordRepair) : p_strExt == "xlsx" ? typeof(ExcelRepair) : typeof(PowerpointRepair);
            return (OfficeReader)FormatterServices.GetUninitializedObject(typeReader);
        }

        /// <summary>
        /// Runs RepairFile and returns the files it reports.
        /// </summary>
        private List<OfficeFile> Repair(OfficeReader p_objReader, bool p_boolExtractText, params string[] p_arrFiles)
        {
            var listFiles = new List<OfficeFile>();
            p_objReader.eventFileFound += listFiles.Add;
            p_objReader.eventFolderFound += f => m_objFolder = f;
            p_objReader.eventProgress += e => m_listCategories.Add(e.OwnerModule);
            p_objReader.RepairFile(new OfficeParams { RepairFileList = p_arrFiles.ToList(), RepairMode = OfficeParams.RepairType.Advanced, ExtractText = p_boolExtractText });
            return listFiles;
        }

        [Theory]
        [InlineData("docx", false)]
        [InlineData("xlsx", false)]
        [InlineData("pptx", false)]
        [InlineData("docx", true)]
        public void AdvancedRepairRebuildsMissingOrCorruptManifests(string p_strExt, bool p_boolCorrupt)
        {
            var dictParts = Parts(p_strExt);
            dictParts.Remove("[Content_Types].xml");
            dictParts.Remove("_rels/.rels");
            if (p_boolCorrupt)
            {
                dictParts["[Content_Types].xml"] = "<Types";
                dictParts["_rels/.rels"] = "<Relationships";
            }

            OfficeFile objFile = Assert.Single(Repair(NewReader(p_strExt), false, Pack(dictParts, "a." + p_strExt)));

            Assert.True(objFile.RepairStatus);
            Assert.Same(m_objFolder, objFile.ParentFolder);
            Assert.True(Directory.Exists(objFile.PreviewMetaData));
            XNamespace ns = "http://schemas.openxmlformats.org/package/2006/content-types";
            var dictTypes = XDocument.Load(Path.Combine(objFile.TemporaryLocation, "[Content_Types].xml")).Root.Elements(ns + "Override")
                .ToDictionary(e => (string)e.Attribute("PartName"), e => (string)e.Attribute("ContentType"));
            foreach (string[] part in s_dictPackages[p_strExt].Where(p => p[1] != null))
            {
                Assert.Equal(part[1], dictTypes["/" + part[0]]);
            }
            XNamespace nsRels = RELS_NS;
            Assert.Contains(XDocument.Load(Path.Combine(objFile.TemporaryLocation, "_rels", ".rels")).Root.Elements(nsRels + "Relationship"),
                e => (string)e.Attribute("Target") == s_dictPackages[p_strExt][0][0]);
            Assert.Equal(p_strExt == "docx" ? TEXT : null, objFile.ExtractedTextPath == null ? null : File.ReadAllText(objFile.ExtractedTextPath));
            Assert.Equal(ProgressCategory.Repair, Assert.Single(m_listCategories.Distinct()));
        }

        [Theory]
        [InlineData("docx", "word/document.xml")]
        [InlineData("xlsx", "xl/workbook.xml")]
        [InlineData("pptx", "ppt/presentation.xml")]
        [InlineData("docx", "media")]
        [InlineData("docx", "override")]
        [InlineData("docx", "rels")]
        [InlineData("xlsx", "rels")]
        public void DamageThatCannotBeRepairedIsReportedAfterAGoodFile(string p_strExt, string p_strDamage)
        {
            var dictParts = Parts(p_strExt);
            if (p_strDamage == "rels")
            {
                dictParts[s_dictPackages[p_strExt][1][0]] = "<Relationships";
            }
            else if (p_strDamage == "media")
            {
                dictParts["word/_rels/document.xml.rels"] = "<Relationships xmlns=\"" + RELS_NS + "\"><Relationship Id=\"rId9\" Type=\"t\" Target=\"media/image1.png\"/></Relationships>";
            }
            else if (p_strDamage == "override")
            {
                dictParts["[Content_Types].xml"] = dictParts["[Content_Types].xml"].Replace("</Types>", "<Override PartName=\"/word/missing.xml\" ContentType=\"t\"/></Types>");
            }
            else
            {
                dictParts.Remove(p_strDamage);
            }

            var listFiles = Repair(NewReader(p_strExt), false, Pack(Parts(p_strExt), "good." + p_strExt), Pack(dictParts, "bad." + p_strExt));

            Assert.Equal(new[] { true, false }, listFiles.Select(f => f.RepairStatus));
        }

        [Theory]
        [InlineData("docx")]
        [InlineData("xlsx")]
        [InlineData("pptx")]
        public void NormalRepairWritesTheRepairedFileBesideTheSource(string p_strExt)
        {
            var dictParts = Parts(p_strExt);
            dictParts.Remove("[Content_Types].xml");
            string strSource = Pack(dictParts, Path.Combine("in.put", "a." + p_strExt));

            Assert.True(NewReader(p_strExt).RepairFile(new OfficeParams { RepairFileList = new List<string> { strSource }, RepairMode = OfficeParams.RepairType.Normal }));

            using (ZipArchive objZip = ZipFile.OpenRead(Path.Combine(m_strRoot, "in.put", "a" + CommonMembers.REPAIRED + "." + p_strExt)))
            {
                Assert.NotNull(objZip.GetEntry("[Content_Types].xml"));
            }
            // A file that is gone, then one whose part relationships are malformed: the batch is
            // not reported repaired.
            var dictBad = Parts(p_strExt);
            dictBad[s_dictPackages[p_strExt][1][0]] = "<Relationships";
            var listBatch = new List<string> { strSource, Path.Combine(m_strRoot, "gone." + p_strExt), Pack(dictBad, "bad." + p_strExt) };
            Assert.False(NewReader(p_strExt).RepairFile(new OfficeParams { RepairFileList = listBatch, RepairMode = OfficeParams.RepairType.Normal }));
        }

        [Fact]
        public void AFileThatIsGoneIsSkippedAndTheBatchGoesOn()
        {
            var listFiles = Repair(NewReader("pptx"), false, Path.Combine(m_strRoot, "gone.pptx"), Pack(Parts("pptx"), "good.pptx"));

            Assert.Equal("good.pptx", Assert.Single(listFiles).FileName);
        }

        [Fact]
        public void TextExtractModeWritesTheDocumentText()
        {
            OfficeFile objFile = Assert.Single(Repair(NewReader("docx"), true, Pack(Parts("docx"), "a.docx")));

            Assert.Equal(TEXT, File.ReadAllText(objFile.ExtractedTextPath));
        }

        [Fact]
        public void SaveFileWritesRepairedCopiesAndTheFilteredText()
        {
            OfficeReader objReader = NewReader("docx");
            OfficeFile objFile = Assert.Single(Repair(objReader, false, Pack(Parts("docx"), "a.docx")));
            string strDestination = Directory.CreateDirectory(Path.Combine(m_strRoot, "out")).FullName;
            m_listCategories.Clear();

            Assert.True(objReader.SaveFile(new SaveFileParams { File = objFile, DestinationPath = strDestination }));
            Assert.True(objReader.SaveFile(new SaveFileParams { File = objFile, DestinationPath = strDestination, ExtractTextOnly = true }));

            Assert.True(File.Exists(Path.Combine(strDestination, "Repaired_a.docx")));
            Assert.True(File.Exists(Path.Combine(strDestination, "Repaired_a(1).docx")));
            Assert.Equal(TEXT, File.ReadAllText(Path.Combine(strDestination, "Filtered_a.txt")));
            Assert.Equal(ProgressCategory.Save, Assert.Single(m_listCategories.Distinct()));
        }

        [Fact]
        public void StopExportEndsTheSaveAndALaterSaveWritesAgain()
        {
            OfficeReader objReader = NewReader("docx");
            OfficeFile objFile = Assert.Single(Repair(objReader, false, Pack(Parts("docx"), "a.docx")));
            var objParams = new SaveFileParams { File = objFile, DestinationPath = Directory.CreateDirectory(Path.Combine(m_strRoot, "out")).FullName };
            bool boolStop = true;
            objReader.eventProgress += e => { if (boolStop) objReader.StopExport(); };

            Assert.False(objReader.SaveFile(objParams));
            boolStop = false;
            Assert.True(objReader.SaveFile(objParams));

            using (ZipArchive objZip = ZipFile.OpenRead(Path.Combine(objParams.DestinationPath, "Repaired_a(1).docx")))
            {
                Assert.NotNull(objZip.GetEntry("word/document.xml"));
            }
        }

        [Fact]
        public void AFileThatCannotBeUnpackedSavesNoPackage()
        {
            OfficeReader objReader = NewReader("docx");
            string strGood = Pack(Parts("docx"), "good.docx");
            string strNotOffice = Path.Combine(m_strRoot, "notoffice.docx");
            File.WriteAllText(strNotOffice, TEXT);
            OfficeFile objFile = Repair(objReader, false, strGood, strNotOffice).Single(f => f.FileName == "notoffice.docx");
            string strDestination = Directory.CreateDirectory(Path.Combine(m_strRoot, "out")).FullName;

            Assert.False(objFile.RepairStatus);
            objReader.SaveFile(new SaveFileParams { File = objFile, DestinationPath = strDestination, ExtractTextOnly = true });

            Assert.False(File.Exists(Path.Combine(strDestination, "Repaired_notoffice.docx")));
        }

        [Theory]
        [InlineData("docx")]
        [InlineData("pptx")]
        public void PreviewPacksTheRepairedFileAndGivesOnlyPresentationsCustomUI(string p_strExt)
        {
            OfficeReader objReader = NewReader(p_strExt);
            OfficeFile objFile = Assert.Single(Repair(objReader, false, Pack(Parts(p_strExt), "a." + p_strExt)));
            string strRelsPath = Path.Combine(objFile.TemporaryLocation, "_rels", ".rels");
            string strRels = File.ReadAllText(strRelsPath);

            Assert.True(objReader.GetFileForPreview(objFile));

            Assert.Equal(Path.Combine(objFile.PreviewMetaData, "~1.pptx"), objFile.RepairedFilePath);
            using (ZipArchive objZip = ZipFile.OpenRead(objFile.RepairedFilePath))
            {
                Assert.NotNull(objZip.GetEntry(s_dictPackages[p_strExt][0][0]));
                string strPackedRels = new StreamReader(objZip.GetEntry("_rels/.rels").Open()).ReadToEnd();
                foreach (string strPart in new[] { "customUI/customUI.xml", "customUI/customUI14.xml" })
                {
                    Assert.Equal(p_strExt == "pptx", objZip.GetEntry(strPart) != null);
                    Assert.Equal(p_strExt == "pptx", strPackedRels.Contains("Target=\"" + strPart + "\""));
                }
            }
            Assert.Equal(strRels, File.ReadAllText(strRelsPath));
            Assert.False(Directory.Exists(Path.Combine(objFile.TemporaryLocation, "customUI")));
        }

        [Fact]
        public void StopRepairEndsTheRunBeforeTheNextFile()
        {
            OfficeReader objReader = NewReader("docx");
            objReader.eventFileFound += f => objReader.StopRepair();

            var listFiles = Repair(objReader, false, Pack(Parts("docx"), "a.docx"), Pack(Parts("docx"), "b.docx"));

            Assert.Equal("a.docx", Assert.Single(listFiles).FileName);
        }

        private static void SetReaderMode()
        {
            Configuration.SetReaderMode();
            AppDomain.CurrentDomain.SetData("mode", Configuration.READER_MODE.ToString());
        }

        [Theory]
        [InlineData("PrinoVex Word Recovery", "MSWord")]
        [InlineData("PrinoVex XLSX Viewer", "MSExcel")]
        [InlineData("PrinoVex PowerPoint Recovery", "MSPowerpoint")]
        [InlineData("PrinoVex Office Recovery", "MSOffice")]
        public void ReaderModeFollowsTheProductName(string p_strProductName, string p_strMode)
        {
            string strConfig = Path.Combine(Directory.CreateDirectory(m_strRoot).FullName, "app.config");
            File.WriteAllText(strConfig, "<configuration><appSettings><add key=\"ProductName\" value=\"" + p_strProductName + "\"/></appSettings></configuration>");
            AppDomain objDomain = AppDomain.CreateDomain(p_strProductName, null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = strConfig });

            objDomain.DoCallBack(SetReaderMode);

            Assert.Equal(p_strMode, objDomain.GetData("mode"));
            AppDomain.Unload(objDomain);
        }

        [Fact]
        public void FactoryRefusesTheProgramsKey()
        {
            Directory.CreateDirectory(m_strRoot);

            Assert.Throws<InvalidAuthenticationKeyException>(() => new OfficeReaderFactory().CreateInstance("{01B5D572-D8B6-4ae0-95A2-01AA812F54B4}"));
        }
    }
}
