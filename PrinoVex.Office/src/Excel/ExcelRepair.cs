/*
 * Repairs an unpacked OOXML spreadsheet package by checking its root relationships part, its
 * content types part and its workbook part, and by rebuilding the first two from the files on disk
 * when they are absent or unreadable. AdvancedRepair and NormalRepair walk the input paths and set
 * SourcePath for each one, then call RunOOXMLAdvancedRepairSequence. That sequence unpacks the
 * file first, because every later step builds its paths from m_strDeflatedOOXMLPath. Rebuilt
 * relationships go through ConstructRelsXml, CreateRelsXml and WriteDataToRelsXml. Rebuilt content
 * types go through ConstructContentTypeXml, WriteDataToContentTypeXml and the recursive
 * TailorContentTypeXml, which picks types through WriteExtensionAttribute and
 * WritePartnameAttribute. Progress, folders and files are reported through OnProgressUpdate,
 * OnFolderFound and OnFileFound.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Runtime.CompilerServices;
using System.IO;
using PrinoVex.Office.IOffice;
using PrinoVex.Office.CustomExceptions;
using PrinoVex.Zip.SysZipUtils.CustomExceptions;
using static PrinoVex.Office.Common.CommonMembers;

namespace PrinoVex.Office.Excel
{
    /// <summary>
    /// SourcePath, m_strDeflatedOOXMLPath and m_strRepairedMetaData are overwritten for every file,
    /// so each step reads the state of the file currently being processed.
    /// </summary>
    internal class ExcelRepair : Reader.OfficeReader, IDisposable
    {
        /// <summary>
        /// Key is passed unchanged to the base reader.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ExcelRepair(string Key) : base(Key)
        {
        }

        /// <summary>
        /// Passing false tells Dispose(bool) that it is running from the finalizer rather than from
        /// an explicit Dispose call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        ~ExcelRepair()
        {
            Dispose(false);
        }

        /// <summary>
        /// Runs through the paths until StopRepairProcess is set and raises one OfficeFile record
        /// per file. Only OOXML files outside text-extract mode are repaired; the others still get
        /// a record without name, ID or status. The value returned is the status of the last
        /// repaired file, not a summary: with [a.xlsx repaired, b.xlsx failed] it is false, and
        /// with [a.xlsx repaired, b.xls] it stays true.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool AdvancedRepair(List<string> p_listFileToRepair, bool p_boolTextExtractMode)
        {
            bool boolRepairStatus = false;
            OfficeFile objOfficeFile = null;

            try
            {
                // The root folder label depends only on whether the configured product name
                // contains "Viewer".
                var productName = ConfigurationSettings.Configuration.ProductName;
                var rootFolder = productName.Contains("Viewer") ? "PrinoVex XLSX Viewer" : "PrinoVex Excel Recovery";

                // The root folder is announced once, before any file, so every file record can
                // point to it as its parent.
                var objRootFolder = CreateRootFolder(rootFolder);

                // A null or empty list skips the loop, and the method returns false.
                if (p_listFileToRepair?.Count > 0)
                {
                    foreach (var strFile in p_listFileToRepair)
                    {
                        // The flag is checked only between files, so a stop requested during a
                        // repair lets that file run to its end.
                        if (StopRepairProcess)
                            break;

                        // DeflateOOXMLFile takes no path argument, so SourcePath has to hold the
                        // current file before the format check and the unpack step run.
                        SourcePath = strFile;

                        var objFileFormatType = DetermineFileFormatSpecification(strFile);

                        // A fresh record per file keeps fields from the previous file out of this
                        // one.
                        objOfficeFile = new OfficeFile();

                        OnProgressUpdate(new ProgressUpdateEventArgs() { Percentage = 0, FilePath = strFile, OwnerModule = ProgressUpdateEventArgs.ProgressCategory.Repair });


                        if (objFileFormatType == FileFormatType.OOXML && !p_boolTextExtractMode)
                        {
                            // IDs are 1-based list positions, so the third path gets 3. IndexOf
                            // returns the first match, so a path listed twice gets the ID of its
                            // first position both times.
                            objOfficeFile.FileID = p_listFileToRepair.IndexOf(strFile) + 1;
                            objOfficeFile.FileName = Path.GetFileName(strFile);
                            objOfficeFile.FilePath = strFile;
                            objOfficeFile.ParentFolder = objRootFolder;
                            try
                            {
                                // The record is passed by ref so the sequence can fill
                                // PreviewMetaData and TemporaryLocation on it.
                                boolRepairStatus = RunOOXMLAdvancedRepairSequence(ref objOfficeFile);
                            }
                            catch (FileDoesNotExistException)
                            {
                                // A missing source file is skipped completely: there is no 100
                                // percent progress and no OnFileFound for it.
                                continue;
                            }
                            catch (Exception ex)
                                when (ex is MainContentFileMissing || 
                                    ex is MissingMediaResourceException || 
                                    ex is RegisteredManifestMissingException)
                            {
                                // The file is reported as not repaired by the assignment below.
                                boolRepairStatus = false;
                            }

                            // The 100 percent event carries no FilePath, unlike the 0 percent
                            // event that starts each file.
                            OnProgressUpdate(new ProgressUpdateEventArgs()
                            { Percentage = 100, OwnerModule = ProgressUpdateEventArgs.ProgressCategory.Repair });

                            // RepairStatus is set only on this branch; records for other formats
                            // keep the default.
                            objOfficeFile.RepairStatus = boolRepairStatus;
                        }

                        // A stop set while this file was being repaired suppresses its record as
                        // well as all later files.
                        if (!StopRepairProcess)
                            OnFileFound(objOfficeFile);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception that reaches this handler ends the whole loop, and the status
                // reached so far is returned.
                LogFile.Error(ex.Message);
                LogFile.Error(ex.StackTrace);
            }

            return boolRepairStatus;
        }

        /// <summary>
        /// Repairs each OOXML file with the advanced sequence and packs it beside the source; the
        /// repair exceptions reach the caller, as in the other readers.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool NormalRepair(List<string> p_listFileToRepair)
        {
            // Holds the result of the last OOXML file processed; a non-OOXML file leaves the
            // previous value in place.
            bool boolRepairStatus = false;

            try
            {
                if (p_listFileToRepair?.Count > 0)
                {
                    foreach (var strFile in p_listFileToRepair)
                    {
                        // This record gets no ID, name or parent folder; only the repair sequence
                        // fills it before ConstructOOXMLFile uses it.
                        var objOfficeFile = new OfficeFile();
                        SourcePath = strFile;

                        // Paths that are not OOXML are skipped without logging.
                        if (DetermineFileFormatSpecification(strFile) == FileFormatType.OOXML)
                        {
                            boolRepairStatus = RunOOXMLAdvancedRepairSequence(ref objOfficeFile);

                            // Packing runs only after a successful repair, and its result replaces
                            // the repair result.
                            if (boolRepairStatus)
                                boolRepairStatus = ConstructOOXMLFile(objOfficeFile);
                        }
                    }
                }
            }
            catch (Exception ex)
                when (ex is MainContentFileMissing ||
                    ex is MissingMediaResourceException ||
                    ex is RegisteredManifestMissingException)
            {
                // These three types are logged and rethrown, which ends the loop, so the remaining
                // paths are not processed.
                LogFile.Error(ex.Message);
                LogFile.Error(ex.StackTrace);
                throw;
            }
            catch (Exception ex)
            {
                // Any other exception, including FileDoesNotExistException, also ends the loop and
                // makes the method return false.
                LogFile.Error(ex.Message);
                LogFile.Error(ex.StackTrace);
                boolRepairStatus = false;
            }

            return boolRepairStatus;
        }

        /// <summary>
        /// Builds the top-level folder with ID 0 and no parent and announces it. If the
        /// OnFolderFound handler throws, the error is logged and the folder is still returned.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private OfficeFolder CreateRootFolder(string p_strRootFolderName)
        {
            var objOfficeFolder = new OfficeFolder();

            try
            {
                objOfficeFolder.FolderID = 0;
                objOfficeFolder.FolderName = p_strRootFolderName;
                objOfficeFolder.ParentFolder = null;

                OnFolderFound(objOfficeFolder);
            }
            catch (Exception ex)
            {
                LogFile.Error(ex.Message);
                LogFile.Error(ex.StackTrace);
            }
            return objOfficeFolder;
        }

        /// <summary>
        /// Unpacks the current file and creates a fresh preview folder, then checks and rebuilds
        /// the package parts in a fixed order before parsing them. The four exception types caught
        /// below reach the caller unchanged; any other failure is logged and returns false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool RunOOXMLAdvancedRepairSequence(ref OfficeFile p_objOfficeFile)
        {
            bool boolResult = false;

            try
            {
                int intStatusCode = -1;

                // Deflate the OOXML file into disk
                try
                {
                    // This call has to run first, because the lines below and the Construct
                    // methods all build their paths from m_strDeflatedOOXMLPath.
                    boolResult = DeflateOOXMLFile(out intStatusCode);
                }
                catch (FileDoesNotExistException)
                {
                    throw;
                }

                // A new GUID gives a distinct folder per call. Path.GetTempPath ends with a
                // directory separator, so plain concatenation forms a child path.
                string strGUID = Guid.NewGuid().ToString();
                string strPreviewMetaDataFolderPath = Path.GetTempPath() + strGUID;

                if (!Directory.Exists(strPreviewMetaDataFolderPath))
                    Directory.CreateDirectory(strPreviewMetaDataFolderPath);

                // The same folder is stored on the instance and on the record, so both see the
                // metadata location.
                m_strRepairedMetaData = strPreviewMetaDataFolderPath;
                p_objOfficeFile.PreviewMetaData = strPreviewMetaDataFolderPath;
                p_objOfficeFile.TemporaryLocation = m_strDeflatedOOXMLPath;

                 // Progress restarts at 0 for the sub-steps of this file.
                 OnProgressUpdate(new ProgressUpdateEventArgs() { Percentage = 0, OwnerModule = ProgressUpdateEventArgs.ProgressCategory.Repair });

                // When unpacking fails, no checks are made and false is returned; the preview
                // folder is still assigned, and TemporaryLocation is empty.
                if (boolResult)
                {
                    // Check if _RELS folder exists
                    string strRelsFolderLocation = m_strDeflatedOOXMLPath + Path.DirectorySeparatorChar + RELS_FOLDER_NAME;
                    // Both checks of the root relationships part are made before anything is
                    // rebuilt.
                    bool boolRelFolderExists = DoesFileExists(strRelsFolderLocation, RELS_XML);
                    bool boolXmlCorrupt = IsXmlCorrupt(strRelsFolderLocation, RELS_XML);

                    // Check if Content_Type.xml exists
                    bool boolContentTypeExists = DoesFileExists(m_strDeflatedOOXMLPath, CONTENT_TYPES_XML);
                    OnProgressUpdate(new ProgressUpdateEventArgs() { Percentage = 10, OwnerModule = ProgressUpdateEventArgs.ProgressCategory.Repair });

                    // Check if Workbook.xml exists
                    string strWorkbookFolder = m_strDeflatedOOXMLPath + Path.DirectorySeparatorChar + EXCEL_DATAFOLDER;
                    // The workbook part is looked up inside EXCEL_DATAFOLDER, not at the package
                    // root.
                    bool boolWorkbookExists = DoesFileExists(strWorkbookFolder, WORKBOOK_XML);
                    OnProgressUpdate(new ProgressUpdateEventArgs() { Percentage = 20, OwnerModule = ProgressUpdateEventArgs.ProgressCategory.Repair });

                    // A missing workbook ends the sequence before any part is rebuilt, so an
                    // unrepairable package is left unchanged on disk.
                    if (!boolWorkbookExists)
                    {
                        throw new MainContentFileMissing(WORKBOOK_XML + " : " + ExceptionMessages.FILE_NOT_FOUND);
                    }

                    if (!boolRelFolderExists)
                    {
                        ConstructRelsXml();
                    }

                    // The unreadable part is deleted first so the rebuilt part replaces it instead
                    // of sitting beside it.
                    if (boolXmlCorrupt)
                    {
                        File.Delete(strRelsFolderLocation + Path.DirectorySeparatorChar + RELS_XML);
                        ConstructRelsXml();
                    }

                    if (!boolContentTypeExists)
                    {
                        ConstructContentTypeXml();
                    }

                    // This check runs after any rebuild, so a content types part written just
                    // above is also tested, and it is deleted and written again if unreadable.
                    if (IsXmlCorrupt(m_strDeflatedOOXMLPath, CONTENT_TYPES_XML))
                    {
                        File.Delete(m_strDeflatedOOXMLPath + Path.DirectorySeparatorChar + CONTENT_TYPES_XML);
                        ConstructContentTypeXml();
                    }

                    // Rebuilding is complete at this point, so parsing below sees only the
                    // repaired parts.
                    OnProgressUpdate(new ProgressUpdateEventArgs() { Percentage = 30, OwnerModule = ProgressUpdateEventArgs.ProgressCategory.Repair });

                    // Parse Manifest files
                    ParseManifests();

                    // Parsing has finished; 40 and 50 are reported back to back with no work
                    // between them.
                    OnProgressUpdate(new ProgressUpdateEventArgs() { Percentage = 40, OwnerModule = ProgressUpdateEventArgs.ProgressCategory.Repair });

                    OnProgressUpdate(new ProgressUpdateEventArgs() { Percentage = 50, OwnerModule = ProgressUpdateEventArgs.ProgressCategory.Repair });


                }
            }
            catch (RegisteredManifestMissingException)
            {
                // These four types are rethrown unchanged so callers can filter on them; only the
                // final catch turns other errors into false.
                throw;
            }
            catch (MainContentFileMissing)
            {
                throw;
            }
            catch (MissingMediaResourceException)
            {
                throw;
            }
            catch (FileDoesNotExistException)
            {
                throw;
            }
            catch (Exception ex)
            {
                LogFile.Error(ex.Message);
                LogFile.Error(ex.StackTrace);
                // A step that failed after unpacking leaves the file not repaired.
                boolResult = false;
            }

            return boolResult;
        }

        /// <summary>
        /// Writes a new root relationships part listing the app, core and workbook parts. Errors
        /// are only logged, so the caller cannot tell whether the part was written.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ConstructRelsXml()
        {
            try
            {
                // If m_strDeflatedOOXMLPath is null or empty, CreateRelsXml returns null and the
                // first write in WriteDataToRelsXml throws NullReferenceException, which is logged
                // there.
                XmlTextWriter xtrWriter = CreateRelsXml(m_strDeflatedOOXMLPath);
                WriteDataToRelsXml(ref xtrWriter);
            }
            catch (Exception ex)
            {
                LogFile.Error(ex.Message);
                LogFile.Error(ex.StackTrace);
            }
        }

        /// <summary>
        /// Creates the RELS_FOLDER_NAME folder if needed and opens a UTF-8 writer on RELS_XML.
        /// WriteStartDocument(true) writes standalone="yes". The root element is left open for
        /// WriteDataToRelsXml to fill and close.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private XmlTextWriter CreateRelsXml(string p_strTemporaryLocation)
        {
            XmlTextWriter xtrWriter = null;
            try
            {
                if (!string.IsNullOrEmpty(p_strTemporaryLocation))
                {
                    string strRelsFolderPath = p_strTemporaryLocation + Path.DirectorySeparatorChar + RELS_FOLDER_NAME;

                    if (!Directory.Exists(strRelsFolderPath))
                        Directory.CreateDirectory(strRelsFolderPath);

                    xtrWriter = new XmlTextWriter(strRelsFolderPath + Path.DirectorySeparatorChar + RELS_XML, System.Text.Encoding.UTF8);
                    xtrWriter.WriteStartDocument(true);
                    xtrWriter.WriteStartElement(RELATIONSHIPS);
                    xtrWriter.WriteAttributeString(XMLNS_TAG, RELATIONS_XMLNS);
                }
            }
            catch (Exception ex)
            {
                LogFile.Error(ex.Message);
                LogFile.Error(ex.StackTrace);
            }
            return xtrWriter;
        }

        /// <summary>
        /// Writes one Relationship element each for the app, core and workbook parts, in that
        /// order. XmlTextWriter.Close in the finally block ends the open root element and releases
        /// the file even after a failed write.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void WriteDataToRelsXml(ref XmlTextWriter p_xmlWriter)
        {
            try
            {
                //write app.xml
                p_xmlWriter.WriteStartElement(RELATIONSHIP);
                p_xmlWriter.WriteAttributeString(ID, APP_XML_RELS_ID);
                p_xmlWriter.WriteAttributeString(TYPE, APP_XML_RELS_TYPE);
                p_xmlWriter.WriteAttributeString(TARGET, APP_XML_RELS_TARGET);
                p_xmlWriter.WriteEndElement();

                //write core.xml
                p_xmlWriter.WriteStartElement(RELATIONSHIP);
                p_xmlWriter.WriteAttributeString(ID, CORE_XML_RELS_ID);
                p_xmlWriter.WriteAttributeString(TYPE, CORE_XML_RELS_TYPE);
                p_xmlWriter.WriteAttributeString(TARGET, CORE_XML_RELS_TARGET);
                p_xmlWriter.WriteEndElement();

                //write workbook.xml
                p_xmlWriter.WriteStartElement(RELATIONSHIP);
                p_xmlWriter.WriteAttributeString(ID, DOCUMENT_XML_RELS_ID);
                p_xmlWriter.WriteAttributeString(TYPE, DOCUMENT_XML_RELS_TYPE);
                p_xmlWriter.WriteAttributeString(TARGET, WORKBOOK_XML_RELS_TARGET);
                p_xmlWriter.WriteEndElement();
            }
            catch (Exception ex)
            {
                LogFile.Error(ex.Message);
                LogFile.Error(ex.StackTrace);
            }
            finally
            {
                p_xmlWriter?.Close();
                // Because the writer is passed by ref, this also clears the caller's variable, so
                // the closed writer cannot be reused.
                p_xmlWriter = null;
            }
        }

        /// <summary>
        /// CreateContentTypexml supplies the writer, and WriteDataToContentTypeXml fills it and
        /// closes it; failures in either step are only logged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ConstructContentTypeXml()
        {
            try
            {
                XmlTextWriter xtrWriter = CreateContentTypexml(m_strDeflatedOOXMLPath);
                WriteDataToContentTypeXml(ref xtrWriter);
            }
            catch (NullReferenceException ex)
            {
                LogFile.Error(ex.Message);
                LogFile.Error(ex.StackTrace);
            }
            catch (Exception ex)
            {
                LogFile.Error(ex.Message);
                LogFile.Error(ex.StackTrace);
            }
        }

        /// <summary>
        /// Writes the Default entries for EXTENSION_RELS and EXTENSION_XML, then walks the unpacked
        /// package to add one entry per media extension and one per part. Close in the finally
        /// block ends the root element left open by the writer's creator.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void WriteDataToContentTypeXml(ref XmlTextWriter p_xmlWriter)
        {
            try
            {
                p_xmlWriter.WriteStartElement(CONTENT_DEFAULT);
                p_xmlWriter.WriteAttributeString(CONTENT_EXTENSION, EXTENSION_RELS);
                p_xmlWriter.WriteAttributeString(CONTENT_TYPE_ATTRIBUTE, CONTENT_TYPE_VALUE);
                p_xmlWriter.WriteEndElement();

                p_xmlWriter.WriteStartElement(CONTENT_DEFAULT);
                p_xmlWriter.WriteAttributeString(CONTENT_EXTENSION, EXTENSION_XML);
                p_xmlWriter.WriteAttributeString(CONTENT_TYPE_ATTRIBUTE, CONTENT_TYPE_XML_VALUE);
                p_xmlWriter.WriteEndElement();

                // The walk starts at the package root, so every part under the unpacked folder is
                // considered.
                DirectoryInfo dirInfo = new DirectoryInfo(m_strDeflatedOOXMLPath);
                // The list starts as null; TailorContentTypeXml creates it on first use and shares
                // it through every recursion level, so each extension gets a single Default entry
                // for the whole package.
                List<string> listRegisteredExtensions = null;

                // Loop through all files and folders
                TailorContentTypeXml(ref p_xmlWriter, dirInfo,ref listRegisteredExtensions);
                listRegisteredExtensions = null;
            }
            catch (NullReferenceException ex)
            {
                LogFile.Error(ex.Message);
                LogFile.Error(ex.StackTrace);
            }
            catch (Exception ex)
            {
                LogFile.Error(ex.Message);
                LogFile.Error(ex.StackTrace);
            }
            finally
            {
                p_xmlWriter?.Close();
            }
        }

        /// <summary>
        /// Walks depth-first, handling a folder's files before its subfolders and skipping every
        /// _RELS folder. Media, embedding, ActiveX, printer-settings and .vml files yield one
        /// Default per extension; all other files yield an Override with their part name. Each call
        /// has its own catch, so a failure in a subfolder is logged and the parent carries on with
        /// the next sibling.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void TailorContentTypeXml(ref XmlTextWriter p_xmlWriter, DirectoryInfo p_dirInfo, ref List<string> p_listRegisteredExtensions)
        {
            try
            {
                // Loop through all the files
                foreach (FileInfo file in p_dirInfo.GetFiles())
                {
                    // The tests use Contains on the full path, so a folder name anywhere in the
                    // path, even above the package root, puts the file in this branch.
                    if (file.FullName.Contains(MEDIA) || file.FullName.Contains(EMBEDDINGS) 
                        || file.FullName.Contains(ACTIVE_X) || file.FullName.Contains(PRINTER_SETTINGS) 
                        || file.Extension.Equals(".vml"))
                    {
                        // A name containing ".xml" is skipped; the later files in the same folder
                        // are still listed.
                        if (file.Name.Contains(".xml"))
                            continue;

                        // Embedded objects named with "oleObject" get no Default entry from this
                        // method.
                        if (file.Name.Contains("oleObject"))
                            continue;

                        // For example, "image1.png" gives "png", and a name with no extension
                        // gives an empty string.
                        var strExtensionName = Path.GetExtension(file.FullName).Replace(".", "");
                        string strAdditionalInfo = string.Empty;
                        // When a path matches both, the ActiveX label wins;
                        // WriteExtensionAttribute uses it only for "bin".
                        if (file.FullName.Contains(ACTIVE_X))
                            strAdditionalInfo = ACTIVE_X;
                        else if (file.FullName.Contains(PRINTER_SETTINGS))
                            strAdditionalInfo = PRINTER_SETTINGS;
                        if (p_listRegisteredExtensions == null)
                            p_listRegisteredExtensions = new List<string>();
                        // Only the first file of each extension is listed, so two png files
                        // produce a single Default for png.
                        if (p_listRegisteredExtensions.Contains(strExtensionName))
                            continue;
                        if (!p_listRegisteredExtensions.Contains(strExtensionName))
                            p_listRegisteredExtensions.Add(strExtensionName);

                        // Add title to XML file
                        p_xmlWriter.WriteStartElement(CONTENT_DEFAULT);
                        p_xmlWriter.WriteAttributeString(CONTENT_EXTENSION, strExtensionName);
                        // For an extension the switch does not know, the Default element has an
                        // Extension but no ContentType attribute.
                        WriteExtensionAttribute(strExtensionName,strAdditionalInfo, ref p_xmlWriter);
                        p_xmlWriter.WriteEndElement();
                    }
                    else
                    {
                        string strPartName = string.Empty;
                        // The content types part and THUMBS_DB files get no Override.
                        if (file.Name != CONTENT_TYPES_XML && file.Name != THUMBS_DB)
                        {
                            // GetFileEntry supplies the part name written as PartName; any name
                            // containing ITEM_XML is then left out.
                            strPartName = GetFileEntry(file.FullName);
                            if (!strPartName.Contains(ITEM_XML))
                            {
                                // Add title to XML file
                                p_xmlWriter.WriteStartElement(OVERRIDE);
                                p_xmlWriter.WriteAttributeString(PARTNAME, strPartName);
                                WritePartnameAttribute(strPartName, ref p_xmlWriter);
                                p_xmlWriter.WriteEndElement();
                            }
                        }
                    }
                }

                // Loop through the sub directories recursively
                foreach (DirectoryInfo dir in p_dirInfo.GetDirectories())
                {
                    // The name comparison is exact, so a folder whose name differs from _RELS only
                    // in case is still walked.
                    if (dir.Name != _RELS)
                        TailorContentTypeXml(ref p_xmlWriter, dir, ref p_listRegisteredExtensions);
                }
            }
            catch (NullReferenceException ex)
            {
                LogFile.Error(ex.Message);
                LogFile.Error(ex.StackTrace);
            }
            catch (Exception ex)
            {
                LogFile.Error(ex.Message);
                LogFile.Error(ex.StackTrace);
            }
        }

        /// <summary>
        /// Maps an extension, without its dot, to a ContentType attribute. The switch is
        /// case-sensitive, so "PNG" reaches the default case and no attribute is written.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void WriteExtensionAttribute(string p_strExtension, string p_strAdditionalInfo, ref XmlTextWriter p_xmlWriter)
        {
            try
            {
                switch (p_strExtension)
                {
                    case "docx":
                        p_xmlWriter.WriteAttributeString(CONTENT_TYPE_ATTRIBUTE, DOCX_ATTRIBUTE); break;
                    case "docm":
                        p_xmlWriter.WriteAttributeString(CONTENT_TYPE_ATTRIBUTE, DOCM_ATTRIBUTE); break;
                    case "doc":
                        p_xmlWriter.WriteAttributeString(CONTENT_TYPE_ATTRIBUTE, DOC_ATTRIBUTE); break;
                    case "xlsx":
                        p_xmlWriter.WriteAttributeString(CONTENT_TYPE_ATTRIBUTE, XLSX_ATTRIBUTE); break;
                    case "xlsm":
                        p_xmlWriter.WriteAttributeString(CONTENT_TYPE_ATTRIBUTE, XLSM_ATTRIBUTE); break;
                    case "xls":
                        p_xmlWriter.WriteAttributeString(CONTENT_TYPE_ATTRIBUTE, XLS_ATTRIBUTE); break;
                    case "pptx":
                        p_xmlWriter.WriteAttributeString(CONTENT_TYPE_ATTRIBUTE, PPTX_ATTRIBUTE); break;
                    case "pptm":
                        p_xmlWriter.WriteAttributeString(CONTENT_TYPE_ATTRIBUTE, PPTM_ATTRIBUTE); break;
                    case "ppt":
                        p_xmlWriter.WriteAttributeString(CONTENT_TYPE_ATTRIBUTE, PPT_ATTRIBUTE); break;
                    case "sldx":
                        p_xmlWriter.WriteAttributeString(CONTENT_TYPE_ATTRIBUTE, SLDX_ATTRIBUTE); break;
                    case "sldm":
                        p_xmlWriter.WriteAttributeString(CONTENT_TYPE_ATTRIBUTE, SLDM_ATTRIBUTE); break;
                    // A "bin" file gets a type only when its path marked it as ActiveX or printer
                    // settings; otherwise no attribute is written.
                    case "bin":
                        if (p_strAdditionalInfo == ACTIVE_X)
                            p_xmlWriter.WriteAttributeString(CONTENT_TYPE_ATTRIBUTE, ACTIVEX_ATTRIBUTE);
                        else if (p_strAdditionalInfo == PRINTER_SETTINGS)
                            p_xmlWriter.WriteAttributeString(CONTENT_TYPE_ATTRIBUTE, PRINTER_SETTINGS_ATTRIBUTE);
                        break;
                    case "xlsb":
                        p_xmlWriter.WriteAttributeString(CONTENT_TYPE_ATTRIBUTE, XLSB_ATTRIBUTE); break;
                    // The extension becomes the image subtype: "svg" gives IMAGE_QUALIFIER +
                    // "svg+xml", "jpg" gives IMAGE_QUALIFIER + "jpeg", and "png" is used as it is.
                    case "gif": case "jpg": case "jpeg": case "bmp": case "png": case "svg":
                        if (p_strExtension.Equals("svg"))
                            p_strExtension = "svg+xml";
                        if(p_strExtension.Equals("jpg"))
                            p_strExtension = "jpeg";
                        p_xmlWriter.WriteAttributeString(CONTENT_TYPE_ATTRIBUTE, IMAGE_QUALIFIER + p_strExtension);
                        break;
                    // These extensions are appended unchanged after X_IMAGE_QUALIFIER.
                    case "emf": case "wmf":
                        p_xmlWriter.WriteAttributeString(CONTENT_TYPE_ATTRIBUTE, X_IMAGE_QUALIFIER + p_strExtension);
                        break;
                    case "vml":
                        p_xmlWriter.WriteAttributeString(CONTENT_TYPE_ATTRIBUTE, VML_ATTRIBUTE);
                        break;
                    // Files with a "tmp" extension are typed as png images.
                    case "tmp":
                        p_xmlWriter.WriteAttributeString(CONTENT_TYPE_ATTRIBUTE, IMAGE_QUALIFIER + "png");
                        break;
                    default:
                        break;
                }
            }
            catch (NullReferenceException ex)
            {
                LogFile.Error(ex.Message);
                LogFile.Error(ex.StackTrace);
            }
            catch (Exception ex)
            {
                LogFile.Error(ex.Message);
                LogFile.Error(ex.StackTrace);
            }
        }

        /// <summary>
        /// Picks the Override ContentType by substring tests. The first match in the chain wins, so
        /// reordering the tests can change the type of a name that contains several constants.
        /// DIAGRAM_DRAWING_XML reuses DRAWINGS_ATTRIBUTE. An unmatched name is logged, and its
        /// Override carries only a PartName.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void WritePartnameAttribute(string p_strCanonicalName, ref XmlTextWriter p_xmlWriter)
        {
            try
            {
                if (p_strCanonicalName.Contains(WORKBOOK_XML))
                    p_xmlWriter.WriteAttributeString(CONTENT_TYPE_ATTRIBUTE, WORKBOOK_ATTRIBUTE);
                else if (p_strCanonicalName.Contains(SHEETS_XML))
                    p_xmlWriter.WriteAttributeString(CONTENT_TYPE_ATTRIBUTE, SHEET_ATTRIBUTE);
                else if (p_strCanonicalName.Contains(STYLES_XML))
                    p_xmlWriter.WriteAttributeString(CONTENT_TYPE_ATTRIBUTE, XLS_STYLES_ATTRIBUTE);
                else if (p_strCanonicalName.Contains(APP_XML))
                    p_xmlWriter.WriteAttributeString(CONTENT_TYPE_ATTRIBUTE, APP_ATTRIBUTE);
                else if (p_strCanonicalName.Contains(CORE_XML))
                    p_xmlWriter.WriteAttributeString(CONTENT_TYPE_ATTRIBUTE, CORE_ATTRIBUTE);
                else if (p_strCanonicalName.Contains(CUSTOM_XML))
                    p_xmlWriter.WriteAttributeString(CONTENT_TYPE_ATTRIBUTE, CUSTOM_ATTRIBUTE);
                else if (p_strCanonicalName.Contains(THEME1_XML))
                    p_xmlWriter.WriteAttributeString(CONTENT_TYPE_ATTRIBUTE, THEME1_ATTRIBUTE);
                else if (p_strCanonicalName.Contains(ACTIVEX_PARTNAME))
                    p_xmlWriter.WriteAttributeString(CONTENT_TYPE_ATTRIBUTE, ACTIVEX_CONTENTTYPE);
                else if (p_strCanonicalName.Contains(SHARED_STRINGS_XML))
                    p_xmlWriter.WriteAttributeString(CONTENT_TYPE_ATTRIBUTE, SHARED_STRINGS_ATTRIBUTE);
                else if (p_strCanonicalName.Contains(PIVOT_TABLE_XML))
                    p_xmlWriter.WriteAttributeString(CONTENT_TYPE_ATTRIBUTE, PIVOT_TABLE_ATTRIBUTE);
                else if (p_strCanonicalName.Contains(PIVOT_CACHE_DEF_XML))
                    p_xmlWriter.WriteAttributeString(CONTENT_TYPE_ATTRIBUTE, PIVOT_CACHE_DEF_ATTRIBUTE);
                else if (p_strCanonicalName.Contains(PIVOT_CACHE_RECORDS_XML))
                    p_xmlWriter.WriteAttributeString(CONTENT_TYPE_ATTRIBUTE, PIVOT_CACHE_RECORDS_ATTRIBUTE);
                else if (p_strCanonicalName.Contains(TABLE_XML))
                    p_xmlWriter.WriteAttributeString(CONTENT_TYPE_ATTRIBUTE, TABLE_ATTRIBUTE);
                else if (p_strCanonicalName.Contains(DRAWINGS_XML))
                    p_xmlWriter.WriteAttributeString(CONTENT_TYPE_ATTRIBUTE, DRAWINGS_ATTRIBUTE);
                else if (p_strCanonicalName.Contains(DIAGRAMS_LAYOUT_XML))
                    p_xmlWriter.WriteAttributeString(CONTENT_TYPE_ATTRIBUTE, DIAGRAMS_LAYOUT_ATTRIBUTE);
                else if (p_strCanonicalName.Contains(DIAGRAMS_QUICKSTYLE_XML))
                    p_xmlWriter.WriteAttributeString(CONTENT_TYPE_ATTRIBUTE, DIAGRAMS_QUICKSTYLE_ATTRIBUTE);
                else if (p_strCanonicalName.Contains(DIAGRAMS_DATA_XML))
                    p_xmlWriter.WriteAttributeString(CONTENT_TYPE_ATTRIBUTE, DIAGRAMS_DATA_ATTRIBUTE);
                else if (p_strCanonicalName.Contains(DIAGRAMS_COLORS_XML))
                    p_xmlWriter.WriteAttributeString(CONTENT_TYPE_ATTRIBUTE, DIAGRAMS_COLORS_ATTRIBUTE);
                else if (p_strCanonicalName.Contains(XLS_CHARTS_XML))
                    p_xmlWriter.WriteAttributeString(CONTENT_TYPE_ATTRIBUTE, XLS_CHARTS_ATTRIBUTE);
                else if (p_strCanonicalName.Contains(CHART_STYLE_XML))
                    p_xmlWriter.WriteAttributeString(CONTENT_TYPE_ATTRIBUTE, CHART_STYLE_ATTRIBUTES);
                else if (p_strCanonicalName.Contains(CHART_COLORS_XML))
                    p_xmlWriter.WriteAttributeString(CONTENT_TYPE_ATTRIBUTE, CHART_COLORS_ATTRIBUTES);
                else if (p_strCanonicalName.Contains(ITEM_PROPS_XML))
                    p_xmlWriter.WriteAttributeString(CONTENT_TYPE_ATTRIBUTE, ITEM_PROPS_ATTRIBUTE);
                else if (p_strCanonicalName.Contains(CALC_CHAIN_XML))
                    p_xmlWriter.WriteAttributeString(CONTENT_TYPE_ATTRIBUTE, CALC_CHAIN_ATTRIBUTE);
                else if (p_strCanonicalName.Contains(QUERY_TABLE_XML))
                    p_xmlWriter.WriteAttributeString(CONTENT_TYPE_ATTRIBUTE, QUERY_TABLE_ATTRIBUTE);
                else if (p_strCanonicalName.Contains(CONNECTION_XML))
                    p_xmlWriter.WriteAttributeString(CONTENT_TYPE_ATTRIBUTE, CONNECTION_ATTRIBUTE);
                else if (p_strCanonicalName.Contains(DIAGRAM_DRAWING_XML))
                    p_xmlWriter.WriteAttributeString(CONTENT_TYPE_ATTRIBUTE, DRAWINGS_ATTRIBUTE);
                else if (p_strCanonicalName.Contains(EXTERNAL_LINK_XML))
                    p_xmlWriter.WriteAttributeString(CONTENT_TYPE_ATTRIBUTE, EXTERNAL_LINK_ATTRIBUTE);
                else if (p_strCanonicalName.Contains(COMMENT_XML))
                    p_xmlWriter.WriteAttributeString(CONTENT_TYPE_ATTRIBUTE, COMMENT_ATTRIBUTE);
                else
                    LogFile.Error("Unsupported PARTNAME : " + p_strCanonicalName);
            }
            catch (Exception ex)
            {
                LogFile.Error(ex.Message);
                LogFile.Error(ex.StackTrace);
            }
        }

        /// <summary>
        /// Parses the content types part first and the root relationships part second. The bare
        /// catch rethrows with throw;, so callers see the original exception type and stack.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void ParseManifests()
        {
            try
            {
                ParseContentTypesXml();
                ParseRelsXml();
            }
            catch
            {
                throw;
            }
        }
    }
}
