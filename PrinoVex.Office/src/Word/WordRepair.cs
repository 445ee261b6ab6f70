/*
 * Repairs Word OOXML packages that the base reader unpacks into a folder. A missing or corrupt
 * relationships file or content-types manifest is rebuilt from the files on disk, both are parsed,
 * and the main document's text is stripped of tags into a temp file. AdvancedRepair drives a list
 * of paths: it sets SourcePath for each file, runs the advanced sequence or text-only extraction,
 * and raises progress, folder and file events. NormalRepair runs a shorter check and then builds
 * the output file. The steps share inherited fields: m_strDeflatedOOXMLPath from unpacking, and
 * m_strRepairedMetaData, which must name a new temp folder before text is extracted.
 */
using PrinoVex.Office.Common;
using PrinoVex.Office.ConfigurationSettings;
using PrinoVex.Office.CustomExceptions;
using PrinoVex.Office.IOffice;
using PrinoVex.Office.Reader;
using SysZipUtils = PrinoVex.Zip.SysZipUtils;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Xml;

namespace PrinoVex.Office.Word
{
    /// <summary>
    /// Instances keep per-file state in inherited members (SourcePath, the unpacked path and the
    /// text folder), and each file's pass overwrites it. Whatever a file needs afterwards is
    /// therefore copied onto its OfficeFile, as the advanced sequence does with both temp folders.
    /// </summary>
    internal class WordRepair : OfficeReader, IDisposable
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public WordRepair(string Key) : base(Key)
        {
            

        }

        /// <summary>
        /// Passes false, which in the dispose pattern marks a call from the finalizer, where other
        /// managed objects must not be touched; the cleanup itself lives in the inherited
        /// Dispose(bool).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        ~WordRepair()
        {
            Dispose(false);
        }

        /// <summary>
        /// Handles each listed path in order and returns the status of the last one handled, not of
        /// the whole list. A null or empty list returns false after only the root folder event. An
        /// exception that escapes the inner catches is logged at the bottom and ends the loop, so
        /// later paths are not handled.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool AdvancedRepair(List<string> p_listFileToRepair, bool p_boolTextExtractMode)
        {
            bool boolStatus = false;
            OfficeFile objOfficeFile = null;
            try
            {
                string strRootFolderName = string.Empty;
                // The root folder name depends only on whether the configured product name
                // contains Viewer; the folder is raised once, before the loop, and every repaired
                // file below is parented to it.
                if (ConfigurationSettings.Configuration.ProductName.Contains("Viewer"))
                {
                    strRootFolderName = "PrinoVex DOCX Viewer";
                }
                else
                {
                    strRootFolderName = "PrinoVex Word Recovery";
                }
                OfficeFolder objOfficeFolder = CreateRootFolder(strRootFolderName);
                // A null list makes this comparison false, so nothing is processed and no
                // exception is raised.
                if (p_listFileToRepair?.Count > 0)
                {
                    foreach (string strFilePath in p_listFileToRepair)
                    {
                        // Checked once per path before any work; a stop requested while a file is
                        // running only takes effect here on the next pass.
                        if (StopRepairProcess)
                        {
                            break;
                        }
                        // Set before anything else for this file because the unpacking calls
                        // further down take no path argument.
                        SourcePath = strFilePath;
                        FileFormatType FileType = DetermineFileFormatSpecification(strFilePath);
                        // A fresh object per path; a path that is not OOXML still gets one, left
                        // blank, and it is still passed to OnFileFound below.
                        objOfficeFile = new OfficeFile();
                        OnProgressUpdate(new ProgressUpdateEventArgs() { Percentage = 0, FilePath = strFilePath, OwnerModule = ProgressUpdateEventArgs.ProgressCategory.Repair });
                        if (FileType == FileFormatType.OOXML)
                        {
                            if (!p_boolTextExtractMode)
                            {
                                // IDs are one-based positions in the list; IndexOf finds the first
                                // match, so a path listed twice gets the same ID both times, e.g.
                                // [a, b, a] gives 1, 2, 1.
                                objOfficeFile.FileID = p_listFileToRepair.IndexOf(strFilePath) + 1;
                                objOfficeFile.FileName = Path.GetFileName(strFilePath);
                                objOfficeFile.FilePath = strFilePath;
                                objOfficeFile.ParentFolder = objOfficeFolder;
                                try
                                {
                                    // The sequence writes the temp folder paths and the extracted
                                    // text path onto this object before it is reported below.
                                    boolStatus = RunOOXMLAdvancedRepairSequence(ref objOfficeFile);
                                }
                                catch (SysZipUtils.CustomExceptions.FileDoesNotExistException)
                                {
                                    // A source file that cannot be found skips the rest of this
                                    // pass: no 100 percent progress, no RepairStatus and no
                                    // OnFileFound event for it.
                                    continue;
                                }
                                catch (Exception e) when (e is MainContentFileMissing || e is MissingMediaResourceException || e is RegisteredManifestMissingException)
                                {
                                    // The file is reported as not repaired by the assignment after
                                    // the catch.
                                    boolStatus = false;
                                }
                                // Completion is reported even when the repair returned false, so a
                                // listener sees 100 percent for every file that was not skipped.
                                OnProgressUpdate(new ProgressUpdateEventArgs() { Percentage = 100, OwnerModule = ProgressUpdateEventArgs.ProgressCategory.Repair });
                                objOfficeFile.RepairStatus = boolStatus;
                            }
                            else
                            {
                                // Text-only mode fills only the extracted text of the file object
                                // that OnFileFound below raises.
                                boolStatus = ExtractTextFromDocument(ref objOfficeFile);
                            }
                        }
                        // A stop requested while this file ran suppresses its event, so a file cut
                        // off partway is never reported.
                        if (!StopRepairProcess)
                        {
                            OnFileFound(objOfficeFile);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                // Errors reaching this point end the whole batch; the returned status is whatever
                // the last completed step set.
                LogFile.Error(exc.Message);
                LogFile.Error(exc.StackTrace);
            }
            return boolStatus;
        }

        /// <summary>
        /// Builds the top of the folder tree with ID 0 and no parent and raises it before
        /// returning. If an event handler throws, the error is logged and the folder is still
        /// returned, so files are parented to it either way.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private OfficeFolder CreateRootFolder(string p_strRootFolderName)
        {
            OfficeFolder objFolder = new OfficeFolder();
            try
            {
                objFolder.FolderID = 0;
                objFolder.FolderName = p_strRootFolderName;
                objFolder.ParentFolder = null;
                OnFolderFound(objFolder);
            }
            catch (Exception ex)
            {
                LogFile.Error(ex.Message);
                LogFile.Error(ex.StackTrace);
            }
            return objFolder;
        }

        /// <summary>
        /// Lets derived classes raise the file event through this class.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void OnFileFoundEvent(OfficeFile p_objOfficeFile)
        {
            OnFileFound(p_objOfficeFile);
        }

        /// <summary>
        /// Lets derived classes raise the folder event through this class.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void OnFolderFoundEvent(OfficeFolder p_objOfficeFolder)
        {
            OnFolderFound(p_objOfficeFolder);
        }

        /// <summary>
        /// Runs the shorter repair for each OOXML path and, on success, builds the output file from
        /// a new OfficeFile; paths that are not OOXML are skipped silently. It returns only the
        /// last file's status, ignores StopRepairProcess and raises no progress or file events. The
        /// four package exceptions are logged with their extra detail and rethrown, which stops the
        /// list at that file; any other error is logged and the current status returned.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool NormalRepair(List<string> p_listFileToRepair)
        {
            bool boolStatus = false;
            try
            {
                if (p_listFileToRepair?.Count > 0)
                {
                    foreach (string strFilePath in p_listFileToRepair)
                    {
                        OfficeFile objOfficeFile = new OfficeFile();
                        SourcePath = strFilePath;
                        FileFormatType FileType = DetermineFileFormatSpecification(strFilePath);
                        if (FileType == FileFormatType.OOXML)
                        {
                            boolStatus = RunOOXMLRepairSequence();
                            if (boolStatus)
                            {
                                // ConstructOOXMLFile only runs when the sequence returned true; a
                                // false sequence leaves the status false for this file.
                                boolStatus = ConstructOOXMLFile(objOfficeFile);
                            }
                        }
                    }
                }
            }
            catch (MainContentFileMissing e)
            {
                LogFile.Error(e.Message);
                LogFile.Error(e.StackTrace);
                throw;
            }
            catch (MissingMediaResourceException e)
            {
                LogFile.Error(e.MediaResource + " : " + e.Message);
                LogFile.Error(e.StackTrace);
                throw;
            }
            catch (RegisteredManifestMissingException e)
            {
                LogFile.Error(e.ManifestName + " : " + e.Message);
                LogFile.Error(e.StackTrace);
                throw;
            }
            catch (MalformedXmlException e)
            {
                LogFile.Error(e.XmlFile + " : " + e.Message);
                LogFile.Error(e.StackTrace);
                throw;
            }
            catch (Exception exc)
            {
                LogFile.Error(exc.Message);
                LogFile.Error(exc.StackTrace);
            }
            return boolStatus;
        }

        /// <summary>
        /// Unpacks the current file, checks that the main document part exists, makes sure a
        /// readable content-types manifest is present and parses both manifests. Unlike the
        /// advanced sequence it never rebuilds the relationships file. It returns false when
        /// unpacking fails or an unlisted error occurs; the four package exceptions go up to
        /// NormalRepair unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool RunOOXMLRepairSequence()
        {
            bool boolStatus = false;
            try
            {
                int intStatusCode = -1;
                // The status code from unpacking is not used in this sequence.
                boolStatus = DeflateOOXMLFile(out intStatusCode);
                if (boolStatus)
                {
                    // Opens the unpacked location with the shell's default handler before the
                    // manifests are checked or rebuilt; a shell that cannot open it does not
                    // stop the repair.
                    Process objProcess = new Process();
                    objProcess.StartInfo = new ProcessStartInfo
                    {
                        FileName = m_strDeflatedOOXMLPath,
                        UseShellExecute = true,
                        Verb = @"open"
                    };
                    try { objProcess.Start(); }
                    catch (Exception exc) { LogFile.Error(exc.Message); }
                    // Disposing the Process object only releases it here; whatever the shell
                    // opened is not waited for or closed.
                    objProcess.Dispose();
                    // Presence of the manifest is recorded first, but it is acted on only after
                    // the main part is known to exist, so a package without DOCUMENT_XML is never
                    // given a new manifest.
                    bool boolContentTypesExists = DoesFileExists(m_strDeflatedOOXMLPath, PrinoVex.Office.Common.CommonMembers.CONTENT_TYPES_XML);
                    if (!DoesFileExists(m_strDeflatedOOXMLPath + Path.DirectorySeparatorChar + CommonMembers.WORD_DATAFOLDER, PrinoVex.Office.Common.CommonMembers.DOCUMENT_XML))
                    {
                        throw new MainContentFileMissing(PrinoVex.Office.Common.CommonMembers.DOCUMENT_XML + " : " + ExceptionMessages.FILE_NOT_FOUND);
                    }
                    if (!boolContentTypesExists)
                    {
                        ConstructContentTypeXml();
                    }
                    // Tested even right after a rebuild, so a freshly written manifest that fails
                    // the check is deleted and written once more; there is no further retry.
                    if (IsXmlCorrupt(m_strDeflatedOOXMLPath, CommonMembers.CONTENT_TYPES_XML))
                    {
                        File.Delete(m_strDeflatedOOXMLPath + Path.DirectorySeparatorChar + CommonMembers.CONTENT_TYPES_XML);
                        ConstructContentTypeXml();
                    }
                    // Runs only after a content-types manifest has been ensured, because
                    // ParseManifests reads that manifest first.
                    ParseManifests();
                }
            }
            catch (RegisteredManifestMissingException)
            {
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
            catch (MalformedXmlException)
            {
                throw;
            }
            catch (Exception exc)
            {
                LogFile.Error(exc.Message);
                LogFile.Error(exc.StackTrace);
                boolStatus = false;
            }
            return boolStatus;
        }

        /// <summary>
        /// Parses the content-types manifest and then the relationships. The catch rethrows with
        /// the original stack, so any exception reaches the caller unchanged, and a content-types
        /// failure skips the relationships parse.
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

        /// <summary>
        /// Throws MalformedXmlException naming the part path when the unpacked main document fails
        /// the corruption check. Forward slashes in that path become backslashes before it is
        /// appended directly to the unpacked folder path.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void IsDocumentXmlMalformed()
        {
            string strDocumentXmlLocation = m_strDeflatedOOXMLPath + PrinoVex.Office.Common.CommonMembers.DOCUMENT_XML_PATH.Replace("/", "\\");
            if (IsXmlCorrupt(strDocumentXmlLocation))
            {
                throw new MalformedXmlException(PrinoVex.Office.Common.CommonMembers.DOCUMENT_XML_PATH, ExceptionMessages.MALFORMED_XML);
            }
        }

        /// <summary>
        /// Writes a new package relationships file under the unpacked folder. Creation and content
        /// are split so that WriteDataToRelsXml always closes the writer; any failure is only
        /// logged, leaving whatever was written so far.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ConstructRelsXml()
        {
            try
            {
                XmlTextWriter objRelsWriter = CreateRelsXml(m_strDeflatedOOXMLPath);
                WriteDataToRelsXml(ref objRelsWriter);
            }
            catch (Exception exc)
            {
                LogFile.Error(exc.Message);
                LogFile.Error(exc.StackTrace);
            }
        }

        /// <summary>
        /// Creates the relationships folder if needed, opens a UTF-8 writer on the relationships
        /// file, and writes the declaration and the opening root element with its namespace. The
        /// root is left open for the caller to fill. An empty or null location returns null, and so
        /// does a failure, which is logged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private XmlTextWriter CreateRelsXml(string p_strTemporaryLocation)
        {
            XmlTextWriter objRelsWriter = null;
            try
            {
                if (!string.IsNullOrEmpty(p_strTemporaryLocation))
                {
                    string RelsFolderPath = p_strTemporaryLocation + Path.DirectorySeparatorChar + PrinoVex.Office.Common.CommonMembers.RELS_FOLDER_NAME;
                    if (!Directory.Exists(RelsFolderPath))
                    {
                        Directory.CreateDirectory(RelsFolderPath);
                    }
                    objRelsWriter = new XmlTextWriter(RelsFolderPath + Path.DirectorySeparatorChar + CommonMembers.RELS_XML, Encoding.UTF8);
                    // Passing true writes standalone="yes" in the XML declaration.
                    objRelsWriter.WriteStartDocument(true);
                    objRelsWriter.WriteStartElement(CommonMembers.RELATIONSHIPS);
                    objRelsWriter.WriteAttributeString(CommonMembers.XMLNS_TAG, CommonMembers.RELATIONS_XMLNS);
                }

            }
            catch (Exception exc)
            {
                LogFile.Error(exc.Message);
                LogFile.Error(exc.StackTrace);
            }
            return objRelsWriter;
        }

        /// <summary>
        /// Appends three fixed relationships, then a fourth only when the custom properties part
        /// exists on disk under DOC_PROPS_FOLDER. The finally block closes the writer even after an
        /// error, which also ends the still-open root element, and nulls the caller's reference
        /// through ref. A null writer from CreateRelsXml throws on the first write; that is logged,
        /// and Close is skipped by the null check.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void WriteDataToRelsXml(ref XmlTextWriter p_xmlWriter)
        {
            try
            {

                p_xmlWriter.WriteStartElement(CommonMembers.RELATIONSHIP);
                p_xmlWriter.WriteAttributeString(CommonMembers.ID, CommonMembers.APP_XML_RELS_ID);
                p_xmlWriter.WriteAttributeString(CommonMembers.TYPE, CommonMembers.APP_XML_RELS_TYPE);
                p_xmlWriter.WriteAttributeString(CommonMembers.TARGET, CommonMembers.APP_XML_RELS_TARGET);
                p_xmlWriter.WriteEndElement();

                p_xmlWriter.WriteStartElement(CommonMembers.RELATIONSHIP);
                p_xmlWriter.WriteAttributeString(CommonMembers.ID, CommonMembers.CORE_XML_RELS_ID);
                p_xmlWriter.WriteAttributeString(CommonMembers.TYPE, CommonMembers.CORE_XML_RELS_TYPE);
                p_xmlWriter.WriteAttributeString(CommonMembers.TARGET, CommonMembers.CORE_XML_RELS_TARGET);
                p_xmlWriter.WriteEndElement();

                p_xmlWriter.WriteStartElement(CommonMembers.RELATIONSHIP);
                p_xmlWriter.WriteAttributeString(CommonMembers.ID, CommonMembers.DOCUMENT_XML_RELS_ID);
                p_xmlWriter.WriteAttributeString(CommonMembers.TYPE, CommonMembers.DOCUMENT_XML_RELS_TYPE);
                p_xmlWriter.WriteAttributeString(CommonMembers.TARGET, CommonMembers.DOCUMENT_XML_RELS_TARGET);
                p_xmlWriter.WriteEndElement();

                if (File.Exists(m_strDeflatedOOXMLPath + Path.DirectorySeparatorChar + CommonMembers.DOC_PROPS_FOLDER + Path.DirectorySeparatorChar + CommonMembers.CUSTOM_XML))
                {
                    p_xmlWriter.WriteStartElement(CommonMembers.RELATIONSHIP);
                    p_xmlWriter.WriteAttributeString(CommonMembers.ID, CommonMembers.CUSTOM_XML_RELS_ID);
                    p_xmlWriter.WriteAttributeString(CommonMembers.TYPE, CommonMembers.CUSTOM_XML_RELS_TYPE);
                    p_xmlWriter.WriteAttributeString(CommonMembers.TARGET, CommonMembers.CUSTOM_XML_RELS_TARGET);
                    p_xmlWriter.WriteEndElement();
                }
            }
            catch (Exception exc)
            {
                LogFile.Error(exc.Message);
                LogFile.Error(exc.StackTrace);
            }
            finally
            {
                p_xmlWriter?.Close();
                p_xmlWriter = null;
            }
        }

        /// <summary>
        /// Rebuilds the content-types manifest from the files on disk. The writer comes from
        /// CreateContentTypexml and is always closed by WriteDataToContentTypeXml. Any failure is
        /// logged rather than thrown, so the callers go on to parse whatever was written.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ConstructContentTypeXml()
        {
            try
            {
                XmlTextWriter objContentTypeXmlWriter = CreateContentTypexml(m_strDeflatedOOXMLPath);
                WriteDataToContentTypeXml(ref objContentTypeXmlWriter);
            }
            catch (NullReferenceException exc)
            {
                LogFile.Error(exc.Message);
                LogFile.Error(exc.StackTrace);
            }
            catch (Exception exc)
            {
                LogFile.Error(exc.Message);
                LogFile.Error(exc.StackTrace);
            }
        }

        /// <summary>
        /// Writes the two fixed Default entries for the rels and xml extensions, then walks the
        /// unpacked folder tree for the rest. The finally block closes the writer, which also
        /// closes any element still open.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void WriteDataToContentTypeXml(ref XmlTextWriter p_xmlWriter)
        {
            try
            {
                //WRITE DEFAULT CONTENT TYPES
                p_xmlWriter.WriteStartElement(CommonMembers.CONTENT_DEFAULT);
                p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_EXTENSION, CommonMembers.EXTENSION_RELS);
                p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE, CommonMembers.CONTENT_TYPE_VALUE);
                p_xmlWriter.WriteEndElement();

                p_xmlWriter.WriteStartElement(CommonMembers.CONTENT_DEFAULT);
                p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_EXTENSION, CommonMembers.EXTENSION_XML);
                p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE, CommonMembers.CONTENT_TYPE_XML_VALUE);
                p_xmlWriter.WriteEndElement();

                DirectoryInfo objDir = new DirectoryInfo(m_strDeflatedOOXMLPath);
                List<string> listRegisteredExtensions = null;
                // The list is passed by ref because the walk creates it on first use and shares it
                // across every level of recursion, so each extension is registered once for the
                // whole tree; nulling it afterwards only drops this local reference.
                TailorContentTypeXml(ref p_xmlWriter, objDir, ref listRegisteredExtensions);
                listRegisteredExtensions = null;
            }
            catch (NullReferenceException exc)
            {
                LogFile.Error(exc.Message);
                LogFile.Error(exc.StackTrace);
            }
            catch (Exception exc)
            {
                LogFile.Error(exc.Message);
                LogFile.Error(exc.StackTrace);
            }
            finally
            {
                p_xmlWriter?.Close();
            }
        }

        /// <summary>
        /// Visits the files of one directory, then recurses into each subdirectory except those
        /// named _RELS. Files whose full path contains MEDIA, EMBEDDINGS or ACTIVE_X get one
        /// Default entry per extension across the whole walk. Every other file except the
        /// content-types manifest, ITEM_XML and THUMBS_DB gets its own Override entry keyed by its
        /// part name. An error is logged and ends this directory's walk, while the caller's loop
        /// goes on to its next sibling.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void TailorContentTypeXml(ref XmlTextWriter p_xmlWriter, DirectoryInfo p_dirInfo, ref List<string> p_listRegisteredExtensions)
        {            
            try
            {
                foreach (FileInfo file in p_dirInfo.GetFiles())
                {
                    if (file.FullName.Contains(CommonMembers.MEDIA) || file.FullName.Contains(CommonMembers.EMBEDDINGS) || file.FullName.Contains(CommonMembers.ACTIVE_X))
                    {
                        // An xml file in one of these folders is skipped; the rest of that
                        // directory's files and its subdirectories are still visited.
                        if (file.Name.Contains(".xml"))
                        {
                            continue;
                        }
                        // The extension is taken without its dot and in the case it has on disk,
                        // e.g. image1.jpeg gives jpeg; the switch in WriteExtensionAttribute only
                        // matches lower-case names.
                        string strFileExtension = Path.GetExtension(file.FullName).Replace(".", "");
                        string strAdditionalInfo = string.Empty;
                        // Only ActiveX files carry this extra tag, which lets a bin file there get
                        // the ActiveX type instead of the generic binary one.
                        if (file.FullName.Contains(CommonMembers.ACTIVE_X))
                        {
                            strAdditionalInfo = CommonMembers.ACTIVE_X;
                        }
                        if (p_listRegisteredExtensions == null)
                        {
                            p_listRegisteredExtensions = new List<string>();
                        }
                        // The first file met with an extension decides its Default entry. For
                        // example, if a bin file under EMBEDDINGS is visited before one under
                        // ACTIVE_X, the single bin entry gets the generic binary type.
                        if (!p_listRegisteredExtensions.Contains(strFileExtension))
                        {
                            if (!p_listRegisteredExtensions.Contains(strFileExtension))
                            {
                                p_listRegisteredExtensions.Add(strFileExtension);
                            }
                            p_xmlWriter.WriteStartElement(CommonMembers.CONTENT_DEFAULT);
                            p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_EXTENSION, strFileExtension);
                            WriteExtensionAttribute(strFileExtension, strAdditionalInfo, ref p_xmlWriter);
                            p_xmlWriter.WriteEndElement();
                        }
                    }
                    else
                    {
                        string strPartnameValue = string.Empty;
                        if (file.Name != CommonMembers.CONTENT_TYPES_XML && file.Name != CommonMembers.ITEM_XML && file.Name != CommonMembers.THUMBS_DB)
                        {
                            // The same part name is written as PartName and passed on to choose
                            // the content type, so both come from one value.
                            strPartnameValue = GetFileEntry(file.FullName);
                            p_xmlWriter.WriteStartElement(CommonMembers.OVERRIDE);
                            p_xmlWriter.WriteAttributeString(CommonMembers.PARTNAME, strPartnameValue);
                            WritePartnameAttribute(strPartnameValue, ref p_xmlWriter);
                            p_xmlWriter.WriteEndElement();
                        }
                    }
                }
                // Subdirectories are visited only after every file of this directory, and a _RELS
                // directory anywhere in the tree is skipped together with everything under it.
                foreach (DirectoryInfo InnerDirInfo in p_dirInfo.GetDirectories())
                {
                    if (InnerDirInfo.Name != CommonMembers._RELS)
                    {
                        TailorContentTypeXml(ref p_xmlWriter, InnerDirInfo, ref p_listRegisteredExtensions);
                    }
                }
            }
            catch (NullReferenceException exc)
            {
                LogFile.Error(exc.Message);
                LogFile.Error(exc.StackTrace);
            }
            catch (Exception exc)
            {
                LogFile.Error(exc.Message);
                LogFile.Error(exc.StackTrace);
            }
        }

        /// <summary>
        /// Adds the ContentType attribute to an Override element that the caller has already opened
        /// and will close; the type is chosen from the part name alone.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void WritePartnameAttribute(string p_strCanonicalName, ref XmlTextWriter p_xmlWriter)
        {
            try
            {
                // Matches by substring in this fixed order, so the first check that fits wins;
                // STYLES_XML and COMMENTS are whole file names, so stylesWithEffects.xml,
                // commentsIds.xml and commentsExtended.xml do not fit them and reach their own
                // checks below.
                if (p_strCanonicalName.Contains(CommonMembers.DOCUMENT_XML))
                {
                    p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE, CommonMembers.DOCUMENT_ATTRIBUTE);
                }
                else if (p_strCanonicalName.Contains(CommonMembers.STYLES_XML))
                {
                    p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE, CommonMembers.STYLES_ATTRIBUTE);
                }
                else if (p_strCanonicalName.Contains(CommonMembers.APP_XML))
                {
                    p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE, CommonMembers.APP_ATTRIBUTE);
                }
                else if (p_strCanonicalName.Contains(CommonMembers.CORE_XML))
                {
                    p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE, CommonMembers.CORE_ATTRIBUTE);
                }
                else if (p_strCanonicalName.Contains(CommonMembers.SETTINGS_XML))
                {
                    p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE, CommonMembers.SETTINGS_ATTRIBUTE);
                }
                else if (p_strCanonicalName.Contains(CommonMembers.FONT_TABLE_XML))
                {
                    p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE, CommonMembers.FONT_TABLE_ATTRIBUTE);
                }
                else if (p_strCanonicalName.Contains(CommonMembers.WEB_SETTINGS_XML))
                {
                    p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE, CommonMembers.WEB_SETTINGS_ATTRIBUTE);
                }
                else if (p_strCanonicalName.Contains(CommonMembers.THEME1_XML))
                {
                    p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE, CommonMembers.THEME1_ATTRIBUTE);
                }
                else if (p_strCanonicalName.Contains(CommonMembers.NUMBERING_XML))
                {
                    p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE, CommonMembers.NUMBERING_ATTRIBUTE);
                }
                else if (p_strCanonicalName.Contains(CommonMembers.FOOTNOTES_XML))
                {
                    p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE, CommonMembers.FOOTNOTES_ATTRIBUTE);
                }
                else if (p_strCanonicalName.Contains(CommonMembers.ENDNOTES_XML))
                {
                    p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE, CommonMembers.ENDNOTES_ATTRIBUTE);
                }
                else if (p_strCanonicalName.Contains(CommonMembers.ITEM_PROPS1))
                {
                    p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE, CommonMembers.ITEM_PROPS1_ATTRIBUTES);
                }
                else if (p_strCanonicalName.Contains(CommonMembers.STYLES_WITH_EFFECTS_XML))
                {
                    p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE, CommonMembers.STYLES_WITH_EFFECTS_ATTRIBUTES);
                }
                else if (p_strCanonicalName.Contains(CommonMembers.CHARTS))
                {
                    p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE, CommonMembers.CHARTS_ATTRIBUTE);
                }
                else if (p_strCanonicalName.Contains(CommonMembers.HEADER))
                {
                    p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE, CommonMembers.HEADER_ATTRIBUTE);
                }
                else if (p_strCanonicalName.Contains(CommonMembers.FOOTER))
                {
                    p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE, CommonMembers.FOOTER_ATTRIBUTE);
                }
                else if (p_strCanonicalName.Contains(CommonMembers.QUICK_STYLE))
                {
                    p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE, CommonMembers.QUICK_STYLE_ATTRIBUTE);
                }
                else if (p_strCanonicalName.Contains(CommonMembers.COLORS))
                {
                    p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE, CommonMembers.COLORS_ATTRIBUTE);
                }
                else if (p_strCanonicalName.Contains(CommonMembers.DATA))
                {
                    p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE, CommonMembers.DATA_ATTRIBUTE);
                }
                else if (p_strCanonicalName.Contains(CommonMembers.LAYOUT))
                {
                    p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE, CommonMembers.LAYOUT_ATTRIBUTE);
                }
                else if (p_strCanonicalName.Contains(CommonMembers.ACTIVEX_PARTNAME))
                {
                    p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE, CommonMembers.ACTIVEX_CONTENTTYPE);
                }
                else if (p_strCanonicalName.Contains(CommonMembers.PEOPLE))
                {
                    // People parts are given the same content type as comments parts.
                    p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE, CommonMembers.COMMENTS_XML_ATTRIBUTES);
                }
                else if (p_strCanonicalName.Contains(CommonMembers.CUSTOM_XML))
                {
                    p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE, CommonMembers.CUSTOM_ATTRIBUTE);
                }
                else if (p_strCanonicalName.Contains(CommonMembers.COMMENTS))
                {
                    p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE, CommonMembers.COMMENTS_XML_ATTRIBUTES);
                }
                else if (p_strCanonicalName.Contains(CommonMembers.COMMENTS_IDS))
                {
                    p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE, CommonMembers.COMMENTS_IDS_ATTRIBUTES);
                }
                else if (p_strCanonicalName.Contains(CommonMembers.COMMENTS_EXTENDED))
                {
                    p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE, CommonMembers.COMMENTS_EXTENDED_ATTRIBUTES);
                }
                else if (p_strCanonicalName.Contains(CommonMembers.CHART_COLORS))
                {
                    p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE, CommonMembers.CHART_COLORS_ATTRIBUTES);
                }
                else if (p_strCanonicalName.Contains(CommonMembers.CHART_STYLE))
                {
                    p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE, CommonMembers.CHART_STYLE_ATTRIBUTES);
                }
                else if (p_strCanonicalName.Contains(CommonMembers.CHART_DRAWING))
                {
                    p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE, CommonMembers.CHART_DRAWING_ATTRIBUTES);
                }
                else
                {
                    // An unmatched part name is only logged, so the caller closes its Override
                    // element with a PartName and no ContentType attribute.
                    LogFile.Error("Unsupported PARTNAME : " + p_strCanonicalName);
                }
            }
            catch (Exception exc)
            {
                LogFile.Error(exc.Message);
                LogFile.Error(exc.StackTrace);
            }
        }

        /// <summary>
        /// Adds the ContentType attribute to a Default element opened by the caller. The type is
        /// chosen from the lower-case extension and, for bin files, from whether they came from an
        /// ActiveX folder. Any extension not listed, including upper-case forms, gets no attribute,
        /// so its Default entry carries only the Extension.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void WriteExtensionAttribute(string p_strExtension, string p_strAdditionalInfo, ref XmlTextWriter p_xmlWriter)
        {
            try
            {
                switch (p_strExtension)
                {
                    case "png":
                    case "jpg":
                    case "jpeg":
                    case "gif":
                    case "bmp":
                    case "svg":
                        {
                            // These rewrites change only the local copy, and the caller has
                            // already written the Extension attribute. So jpg stays jpg there
                            // while its type ends in jpeg, and svg is typed as svg+xml.
                            if (p_strExtension.Equals("svg"))
                            {
                                p_strExtension = "svg+xml";
                            }
                            if (p_strExtension.Equals("jpg"))
                            {
                                p_strExtension = "jpeg";
                            }
                            p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE, CommonMembers.IMAGE_QUALIFIER + p_strExtension);
                            break;
                        }
                    // Metafiles use a different qualifier; emf, for example, is written as that
                    // qualifier followed by emf.
                    case "emf":
                    case "wmf":
                        {
                            p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE, CommonMembers.X_IMAGE_QUALIFIER + p_strExtension);
                            break;
                        }
                    case "bin":
                        {
                            if (p_strAdditionalInfo == CommonMembers.ACTIVE_X)
                            {
                                p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE, CommonMembers.ACTIVEX_ATTRIBUTE);
                            }
                            else
                            {
                                p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE, CommonMembers.BIN_ATTRIBUTE);
                            }
                            break;
                        }
                    // Temporary files found in these folders are typed as png images.
                    case "tmp":
                        {
                            p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE, CommonMembers.IMAGE_QUALIFIER + "png");
                            break;
                        }
                    case "xlsb":
                        {
                            p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE, CommonMembers.XLSB_ATTRIBUTE);
                            break;
                        }
                    case "xlsm":
                        {
                            p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE, CommonMembers.XLSM_ATTRIBUTE);
                            break;
                        }
                    case "xlsx":
                        {
                            p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE, CommonMembers.XLSX_ATTRIBUTE);
                            break;
                        }
                    case "sldm":
                        {
                            p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE, CommonMembers.SLDM_ATTRIBUTE);
                            break;
                        }
                    case "sldx":
                        {
                            p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE, CommonMembers.SLDX_ATTRIBUTE);
                            break;
                        }
                    case "xls":
                        {
                            p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE, CommonMembers.XLS_ATTRIBUTE);
                            break;
                        }
                    case "docx":
                        {
                            p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE, CommonMembers.DOCX_ATTRIBUTE);
                            break;
                        }
                    case "pptx":
                        {
                            p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE, CommonMembers.PPTX_ATTRIBUTE);
                            break;
                        }
                    case "pptm":
                        {
                            p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE, CommonMembers.PPTM_ATTRIBUTE);
                            break;
                        }
                    case "ppt":
                        {
                            p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE, CommonMembers.PPT_ATTRIBUTE);
                            break;
                        }
                    case "doc":
                        {
                            p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE, CommonMembers.DOC_ATTRIBUTE);
                            break;
                        }
                    case "docm":
                        {
                            p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE, CommonMembers.DOCM_ATTRIBUTE);
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }
            }
            catch (NullReferenceException exc)
            {
                LogFile.Error(exc.Message);
                LogFile.Error(exc.StackTrace);
            }
            catch (Exception exc)
            {
                LogFile.Error(exc.Message);
                LogFile.Error(exc.StackTrace);
            }
        }

        /// <summary>
        /// Unpacks the current file, creates a fresh temp folder for extracted text, and stores it
        /// and the unpacked path on the file object. It then rebuilds a missing or corrupt
        /// relationships file or content-types manifest, parses both and extracts the document
        /// text. Progress runs from 0 to 50 here and on to 100 during extraction. Four exception
        /// types, including a missing source file, go up to AdvancedRepair unchanged; other errors
        /// are logged and return false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool RunOOXMLAdvancedRepairSequence(ref OfficeFile p_objOfficeFile)
        {
            bool boolStatus = false;
            try
            {
                int intStatusCode = -1;
                // The inner catch only rethrows, so a missing source file leaves through the
                // matching outer clause before any temp folder is made.
                try
                {
                    boolStatus = DeflateOOXMLFile(out intStatusCode);
                }
                catch (SysZipUtils.CustomExceptions.FileDoesNotExistException)
                {
                    throw;
                }
                // A new GUID per file keeps each file's text output apart; the folder is made even
                // when unpacking returned false, and is stored on the file object either way.
                string strGUID = System.Guid.NewGuid().ToString();
                string strRepairedMetaDataPath = System.IO.Path.GetTempPath() + strGUID;
                if (!System.IO.Directory.Exists(strRepairedMetaDataPath))
                {
                    System.IO.Directory.CreateDirectory(strRepairedMetaDataPath);
                }
                // Must be set before ReadDocumentXmlForText below, because the text file's path is
                // built from this field.
                m_strRepairedMetaData = strRepairedMetaDataPath;
                p_objOfficeFile.PreviewMetaData = strRepairedMetaDataPath;
                p_objOfficeFile.TemporaryLocation = m_strDeflatedOOXMLPath;
                OnProgressUpdate(new ProgressUpdateEventArgs() { Percentage = 0,  OwnerModule = ProgressUpdateEventArgs.ProgressCategory.Repair });                
                if (boolStatus)
                {
                    // All three manifest checks are taken before anything is rebuilt, so the
                    // corrupt-relationships flag describes the file as unpacked, not one written
                    // in this method.
                    bool boolRels, boolRelsCorrupt, boolContentTypes;
                    string RelsFolderPath = m_strDeflatedOOXMLPath + System.IO.Path.DirectorySeparatorChar + PrinoVex.Office.Common.CommonMembers.RELS_FOLDER_NAME;
                    boolRels = DoesFileExists(RelsFolderPath, PrinoVex.Office.Common.CommonMembers.RELS_XML);
                    boolRelsCorrupt = IsXmlCorrupt(RelsFolderPath, PrinoVex.Office.Common.CommonMembers.RELS_XML);
                    boolContentTypes = DoesFileExists(m_strDeflatedOOXMLPath, PrinoVex.Office.Common.CommonMembers.CONTENT_TYPES_XML);
                    OnProgressUpdate(new ProgressUpdateEventArgs() { Percentage = 10, OwnerModule = ProgressUpdateEventArgs.ProgressCategory.Repair });
                    bool boolDocument = DoesFileExists(m_strDeflatedOOXMLPath + Path.DirectorySeparatorChar + CommonMembers.WORD_DATAFOLDER, PrinoVex.Office.Common.CommonMembers.DOCUMENT_XML);
                    OnProgressUpdate(new ProgressUpdateEventArgs() { Percentage = 20, OwnerModule = ProgressUpdateEventArgs.ProgressCategory.Repair });
                    // A missing main document ends the sequence before any manifest is rebuilt or
                    // any text read.
                    if (!boolDocument)
                    {
                        throw new MainContentFileMissing(PrinoVex.Office.Common.CommonMembers.DOCUMENT_XML + " : " + ExceptionMessages.FILE_NOT_FOUND);
                    }
                    // Missing and corrupt are separate cases: a missing file is built once, while
                    // a corrupt one is deleted first and then built.
                    if (!boolRels)
                    {
                        ConstructRelsXml();
                    }
                    if (boolRelsCorrupt)
                    {
                        File.Delete(RelsFolderPath + Path.DirectorySeparatorChar + CommonMembers.RELS_XML);
                        ConstructRelsXml();
                    }
                    if (!boolContentTypes)
                    {
                        ConstructContentTypeXml();
                    }
                    // Tested after any rebuild above, so a manifest written moments ago must also
                    // pass; if it fails, it is deleted and written a second time.
                    if (IsXmlCorrupt(m_strDeflatedOOXMLPath, CommonMembers.CONTENT_TYPES_XML))
                    {
                        File.Delete(m_strDeflatedOOXMLPath + Path.DirectorySeparatorChar + CommonMembers.CONTENT_TYPES_XML);
                        ConstructContentTypeXml();
                    }
                    OnProgressUpdate(new ProgressUpdateEventArgs() { Percentage = 30, OwnerModule = ProgressUpdateEventArgs.ProgressCategory.Repair });
                    // Exceptions from parsing, other than the rethrown types, are logged by the
                    // outer catch and turn the result false.
                    ParseManifests();
                    OnProgressUpdate(new ProgressUpdateEventArgs() { Percentage = 40, OwnerModule = ProgressUpdateEventArgs.ProgressCategory.Repair });
                    
                    OnProgressUpdate(new ProgressUpdateEventArgs() { Percentage = 50, OwnerModule = ProgressUpdateEventArgs.ProgressCategory.Repair });

                    // Its result is ignored; the method returns the unpacking status, or false
                    // when a step after unpacking failed.
                    ReadDocumentXmlForText(ref p_objOfficeFile);
                }
            }
            catch (RegisteredManifestMissingException)
            {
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
            catch (SysZipUtils.CustomExceptions.FileDoesNotExistException)
            {
                throw;
            }
            catch (Exception exc)
            {
                LogFile.Error(exc.Message);
                LogFile.Error(exc.StackTrace);
                // A step that failed after unpacking leaves the file not repaired.
                boolStatus = false;
            }
            return boolStatus;
        }

        /// <summary>
        /// Unpacks the current file and writes its text to a new temp folder.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]        
        private bool ExtractTextFromDocument(ref OfficeFile p_objOfficeFile)
        {
            // Unlike the advanced sequence, this runs no manifest checks and leaves
            // PreviewMetaData, TemporaryLocation and the file's ID, name and path unset. It
            // returns true only when a non-empty text path was stored.
            bool boolStatus = false;
            try
            {
                int intStatusCode = -1;
                if (DeflateOOXMLFile(out intStatusCode))
                {
                    // The text folder must exist before ReadDocumentXmlForText, since the output
                    // file is created inside it; the GUID keeps each call's output separate.
                    m_strRepairedMetaData = System.IO.Path.GetTempPath() + System.Guid.NewGuid().ToString();
                    System.IO.Directory.CreateDirectory(m_strRepairedMetaData);
                    boolStatus = ReadDocumentXmlForText(ref p_objOfficeFile);
                }
            }
            catch (Exception exc)
            {
                LogFile.Error(exc.Message);
                LogFile.Error(exc.StackTrace);
            }
            return boolStatus;
        }

        /// <summary>
        /// Opens the main document part read-only when it exists and hands the stream to
        /// ReadDocument, which closes it. A missing part leaves the stream null, so ReadDocument
        /// returns false without reading.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool ReadDocumentXmlForText(ref OfficeFile p_objFile)
        {
            bool boolStatus = false;
            FileStream fs = null;
            try
            {
                string strDocPath = m_strDeflatedOOXMLPath + Path.DirectorySeparatorChar + CommonMembers.WORD_DATAFOLDER + Path.DirectorySeparatorChar + CommonMembers.DOCUMENT_XML;
                if (File.Exists(strDocPath))
                {
                    fs = new FileStream(strDocPath, FileMode.Open, FileAccess.Read);
                }
                boolStatus = ReadDocument(ref p_objFile, ref fs);
            }            
            catch (Exception e)
            {
                LogFile.Error(e.Message);
                LogFile.Error(e.StackTrace);
            }
            return boolStatus;
        }

        /// <summary>
        /// Wraps the stream in a reader, strips its tags into the temp text file and stores that
        /// file's path on the office file; the status is true only when a non-empty path came back.
        /// Both stream and reader are closed in finally, and the caller's stream reference is
        /// nulled through ref.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool ReadDocument(ref OfficeFile p_refOfficeFile, ref FileStream p_FileStream)
        {
            bool boolStatus = false;
            StreamReader sr = null;
            try
            {
                if (p_FileStream != null)
                {
                    sr = new StreamReader(p_FileStream);                                       
                    string strRefOutputPath = StripDocumentFileOfXmlTags(ref p_FileStream, ref sr);
                    if (!string.IsNullOrEmpty(strRefOutputPath))
                    {
                        p_refOfficeFile.ExtractedTextPath = strRefOutputPath;
                        boolStatus = true;
                    }
                }
            }
            catch (Exception exc)
            {
                LogFile.Error(exc.Message);
                LogFile.Error(exc.StackTrace);
            }
            finally
            {
                p_FileStream?.Close();
                sr?.Close();
                p_FileStream = null;
                sr = null;
            }
            return boolStatus;
        }

        /// <summary>
        /// Returns the output path even if writing failed partway, but an empty string when a stop
        /// is requested; in that case the finally block still flushes and closes the partly written
        /// file.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string StripDocumentFileOfXmlTags(ref FileStream p_fileStream, ref StreamReader p_StreamReader)
        {
            string strOutputPath = string.Empty;
            bool isXmlTag = false;
            StreamWriter sw = CreateTempTextFile(out strOutputPath);
            try
            {
                // Strips tags by toggling on '<' and '>' one character at a time; text between
                // tags is copied verbatim, so entities such as &amp; stay unescaped and runs from
                // adjacent elements are concatenated with no separator.
                while (p_StreamReader.Peek() >= 0)
                {
                    if (StopRepairProcess)
                    {
                        return string.Empty;
                    }
                    // Peek being non-negative means Read returns a character here, so the cast
                    // never sees the end-of-stream value -1.
                    char c = (char)p_StreamReader.Read();
                    // The angle brackets themselves are never written; a stray closing bracket in
                    // text resets the flag and is dropped.
                    if (c == 0x3c)//<
                    {
                        isXmlTag = true;
                    }
                    else if (c == 0x3e)//>
                    {
                        isXmlTag = false;
                    }
                    else if (!isXmlTag && sw != null)
                    {
                        sw.Write(c);
                    }
                    // Rounds the share read to a whole percent, halves it into 0..50 and adds it
                    // to the 50 already shown. For example, Position 500 of Length 1000 gives
                    // (100000 + 1000) / 2000 = 50, halved to 25, so 75 percent. Position belongs
                    // to the FileStream, which the reader's buffer runs ahead of, so progress
                    // moves in buffer-sized steps. An empty file never enters the loop, so Length
                    // is never zero here.
                    int progress = (int)((((p_fileStream.Position * 200) + p_fileStream.Length) / (p_fileStream.Length * 2)) / 2);
                    OnProgressUpdate(new ProgressUpdateEventArgs() { Percentage = 50 + progress, OwnerModule = ProgressUpdateEventArgs.ProgressCategory.Repair });
                }
            }
            catch (Exception exc)
            {
                LogFile.Error(exc.Message);
                LogFile.Error(exc.StackTrace);
            }
            finally
            {
                sw?.Flush();
                sw?.Close();
                sw = null;
            }
            return strOutputPath;
        }

        /// <summary>
        /// Builds the output path by appending TEXT_EXTRACT_OUTPUT directly to
        /// m_strRepairedMetaData, so that field must already name the temp folder. A new file is
        /// created and opened for appending. If a file of that name already exists, no writer is
        /// returned but the path still is, and the stripper then reads without writing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private StreamWriter CreateTempTextFile(out string p_strOutputPath)
        {
            StreamWriter sw = null;
            p_strOutputPath = string.Empty;
            try
            {
                p_strOutputPath = m_strRepairedMetaData + CommonMembers.TEXT_EXTRACT_OUTPUT;
               
                if (!File.Exists(p_strOutputPath))
                {
                    // The empty using block closes the handle from File.Create so that AppendText
                    // can open the file again.
                    using (File.Create(p_strOutputPath)){}
                    sw = File.AppendText(p_strOutputPath);
                }              
            }
            catch (Exception exc)
            {
                LogFile.Error(exc.Message);
                LogFile.Error(exc.StackTrace);
            }
            return sw;
        }
    }
}
