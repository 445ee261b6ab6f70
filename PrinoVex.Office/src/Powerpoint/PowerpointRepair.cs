/*
 * Checks and rebuilds the package-level parts of unpacked PowerPoint OOXML files for a batch of
 * paths. AdvancedRepair and NormalRepair loop over the paths and set SourcePath for each one. They
 * then call RunOOXMLAdvancedRepairSequence, which deflates the package through the base reader and
 * requires the presentation part. When the root relationships file or the content-types file is
 * missing or corrupt, the sequence writes a new one. The new content-types file comes from a
 * recursive walk of the unpacked folder that maps file extensions and part names to content types.
 * State passes between steps through base members such as SourcePath and m_strDeflatedOOXMLPath,
 * and progress, folder and file events are raised to listeners along the way.
 */
using PrinoVex.Office.Common;
using PrinoVex.Office.CustomExceptions;
using PrinoVex.Office.IOffice;
using PrinoVex.Office.Reader;
using PrinoVex.Zip.SysZipUtils;
using PrinoVex.Zip.SysZipUtils.CustomExceptions;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.IO.Compression;
using System.Xml;

namespace PrinoVex.Office.Powerpoint
{
    /// <summary>
    /// Repair Logic for Powerpoint file format (OOXML) ( 2010 and above)
    /// </summary>
    internal class PowerpointRepair : OfficeReader, IDisposable
    {
        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="Key"></param>
        public PowerpointRepair(string Key) : base(Key)
        {

        }
        #endregion

        #region AdvancedRepairLogic
        /// <summary>
        /// Advanced Repair Logic
        /// </summary>
        /// <param name="p_listFilesToRepair"></param>
        /// <param name="p_boolTextExtractMode"></param>
        /// <returns></returns>
        public override bool AdvancedRepair(List<string> p_listFilesToRepair, Boolean p_boolTextExtractMode)
        {
            // Objects
            bool boolReturnValue = false;

            // Declared outside the loop and replaced on each pass, so the object raised through
            // OnFileFound is always the one built for the current path.
            OfficeFile objOfficeFile = null;

            try
            {
                // The root name depends only on whether the configured product name contains
                // "Viewer", an ordinal, case-sensitive match; any other product name gets the
                // recovery name.
                string strRootFolderName = string.Empty;

                if (ConfigurationSettings.Configuration.ProductName.Contains("Viewer"))
                {
                    strRootFolderName = "PrinoVex PPTX Viewer";
                }
                else
                {
                    strRootFolderName = "PrinoVex PowerPoint Recovery";
                }

                // One root folder is created and announced on every call, even when the list is
                // null or empty, and every repaired file is attached under it as its parent.
                OfficeFolder objRepairfolder = CreateRootFolder(strRootFolderName);

                // Files to repair
                if (p_listFilesToRepair?.Count > 0)
                {
                    // boolReturnValue is overwritten for each repaired OOXML file, so the method's
                    // result reflects only the last one. Files skipped for their format or for
                    // text extract mode leave it as it was.
                    foreach (string FilePath in p_listFilesToRepair)
                    {
                        // Stop Repair
                        if (StopRepairProcess)
                        {
                            // Stop is only checked at the top of each pass, so a file whose
                            // sequence has already started runs to the end before the batch stops.
                            break;
                        }

                        // SourcePath is shared base state that must name the current file before
                        // the sequence runs, because DeflateOOXMLFile takes no path argument.
                        SourcePath = FilePath;

                        // Determine File format
                        FileFormatType format = DetermineFileFormatSpecification(FilePath);

                        // A fresh object is built even for files that will not be repaired. Those
                        // are still raised through OnFileFound, with no ID, name, path or parent
                        // set.
                        objOfficeFile = new OfficeFile();

                        // This percentage-0 event is the only progress event in the batch that
                        // carries FilePath; later ones carry just the percentage and category.
                        OnProgressUpdate(new ProgressUpdateEventArgs
                        {
                            Percentage = 0,
                            FilePath = FilePath,
                            OwnerModule = ProgressUpdateEventArgs.ProgressCategory.Repair
                        });

                        // Performing repair only if XML type and 
                        // not text extract mode for Viewer
                        if (format == FileFormatType.OOXML && !p_boolTextExtractMode)
                        {
                            // FileID is the 1-based position of the first occurrence of the path,
                            // so a repeated path reuses that ID: for ["a","b","a"] the third entry
                            // gets ID 1, not 3.
                            objOfficeFile.FileID = (p_listFilesToRepair.IndexOf(FilePath) + 1);
                            objOfficeFile.FileName = Path.GetFileName(FilePath);
                            objOfficeFile.FilePath = FilePath;

                            // OOXML type repair
                            objOfficeFile.ParentFolder = objRepairfolder;

                            // Only the exception types named below are handled per file. Anything
                            // else thrown by the sequence escapes to the outer catch, which logs
                            // it and ends the whole batch without raising FileFound for this file.
                            try
                            {
                                boolReturnValue = RunOOXMLAdvancedRepairSequence(ref objOfficeFile);
                            }
                            catch (FileDoesNotExistException)
                            {
                                // A file that no longer exists is skipped without a report, and
                                // the batch goes on with the next file.
                                continue;
                            }
                            catch (Exception ex) when (ex is MainContentFileMissing || 
                                                       ex is MissingMediaResourceException ||
                                                       ex is RegisteredManifestMissingException)
                            {
                                // These three types mark the file as failed, but it is still
                                // reported and the batch goes on to the next path.
                                boolReturnValue = false;
                            }

                            // Sent after both a successful and a handled failed sequence, so
                            // listeners always see 100 for a repaired OOXML file.
                            OnProgressUpdate(new ProgressUpdateEventArgs
                            {
                                Percentage = 100,
                                OwnerModule = ProgressUpdateEventArgs.ProgressCategory.Repair
                            });

                            // RepairStatus is only set on this branch; non-OOXML files and files
                            // seen in text extract mode keep the object's default.
                            objOfficeFile.RepairStatus = boolReturnValue;
                        }

                        // Raising FileFound Event
                        if (!StopRepairProcess)
                        {
                            // Checked again here so that a stop requested while the sequence ran
                            // also suppresses the report of the file just processed.
                            OnFileFound(objOfficeFile);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure outside the per-file handling is logged and swallowed. The method then
                // returns whatever the last completed file produced, or false if none completed.
                LogFile.Error(ex.Message);
                LogFile.Error(ex.StackTrace);
            }

            return boolReturnValue;
        }
        #endregion

        #region NormalRepairLogic
        /// <summary>
        /// Normal Repair Logic: repairs each OOXML file and packs it beside the source
        /// </summary>
        /// <param name="p_listFilesToRepair"></param>
        /// <returns></returns>
        public override bool NormalRepair(List<string> p_listFilesToRepair)
        {
            // Unlike AdvancedRepair, this method builds no root folder, raises no progress or
            // file-found events, ignores stop requests and gives the OfficeFile no name, path or
            // parent before repairing and packing.
            bool boolReturnValue = false;

            try
            {
                if (p_listFilesToRepair?.Count > 0)
                {
                    foreach (string FilePath in p_listFilesToRepair)
                    {
                        // Each path gets its own object; the sequence sets its PreviewMetaData and
                        // TemporaryLocation, and ConstructOOXMLFile then receives it.
                        OfficeFile objOfficeFile = new OfficeFile();
                        SourcePath = FilePath;

                        // Non-OOXML paths are skipped and leave the current result unchanged.
                        if (DetermineFileFormatSpecification(FilePath) == FileFormatType.OOXML)
                        {
                            // The result is overwritten per OOXML file, so the returned value
                            // reflects the last one processed.
                            boolReturnValue = RunOOXMLAdvancedRepairSequence(ref objOfficeFile);

                            // Packing the repaired parts
                            if (boolReturnValue)
                            {
                                // Packing runs only after a successful sequence, and its result
                                // replaces the sequence's result.
                                boolReturnValue = ConstructOOXMLFile(objOfficeFile);
                            }
                        }
                    }
                }
            }
            catch (Exception ex) when (ex is MainContentFileMissing ||
                                       ex is MissingMediaResourceException ||
                                       ex is RegisteredManifestMissingException)
            {
                // These three types are logged and then rethrown to the caller, so the paths after
                // the failing one are never processed.
                LogFile.Error(ex.Message);
                LogFile.Error(ex.StackTrace);
                throw;
            }
            catch (Exception ex)
            {
                LogFile.Error(ex.Message);
                LogFile.Error(ex.StackTrace);
                // Any other exception also ends the loop, but the caller only sees a false result.
                boolReturnValue = false;
            }

            return boolReturnValue;
        }
        #endregion

        #region OfficeUtilityMethods

        #region CreateRootFolder
        /// <summary>
        /// Creation of root folder in Tree
        /// </summary>
        /// <param name="p_strRootFolderName">Root folder name</param>
        /// <returns></returns>
        private OfficeFolder CreateRootFolder(string p_strRootFolderName)
        {
            // FolderID 0 together with a null ParentFolder is what marks this folder as the tree's
            // root.
            OfficeFolder objRootFolder = new OfficeFolder();

            try
            {
                // Root folder for the file
                objRootFolder.FolderID = 0;
                objRootFolder.FolderName = p_strRootFolderName;
                objRootFolder.ParentFolder = null;

                // Raising the event to add root folder
                OnFolderFound(objRootFolder);
            }
            catch (Exception ex)
            {
                // The folder object is returned even when a FolderFound handler throws, so the
                // caller can still attach files to it.
                LogFile.Error(ex.Message);
                LogFile.Error(ex.StackTrace);
            }

            return objRootFolder;
        }
        #endregion

        #region RunOOXMLAdvancedRepairSequence
        /// <summary>
        /// Runs Advanced Repair Sequence for OOXML files
        /// </summary>
        /// <param name="p_objOfficeFile">Office File object</param>
        private bool RunOOXMLAdvancedRepairSequence(ref OfficeFile p_objOfficeFile)
        {
            // Returns true only when the deflate step reports success and none of the later steps
            // throws. The four rethrown exception types pass to the caller unchanged.
            bool boolReturnValue = false;

            try
            {
                int intStatusCode = -1;
                // Deflate the file
                try
                {
                    // The out status code is set here but is not read later in this method.
                    boolReturnValue = DeflateOOXMLFile(out intStatusCode);
                }
                catch (FileDoesNotExistException)
                {
                    // A missing source file is passed straight up so that AdvancedRepair can skip
                    // it, instead of the general catch below turning it into a plain false result.
                    throw;
                }

                // Repaired Metadata
                string guidFolderName = Guid.NewGuid().ToString();
                // A new GUID-named folder under the system temp path is made on every call, even
                // when deflating failed. GetTempPath ends with a separator, so plain concatenation
                // yields a valid path.
                string repairedMetadata = Path.GetTempPath() + guidFolderName;

                if (Directory.Exists(repairedMetadata) == false)
                {
                    Directory.CreateDirectory(repairedMetadata);
                }

                // The shared field is overwritten for each file, so it only ever holds the
                // metadata folder of the latest file.
                m_strRepairedMetaData = repairedMetadata;
                // The same path goes onto the file object, together with the unpacked location as
                // TemporaryLocation, so each reported file carries its own folders.
                p_objOfficeFile.PreviewMetaData = repairedMetadata;

                // Setting the Temporary location for preview
                p_objOfficeFile.TemporaryLocation = m_strDeflatedOOXMLPath;

                OnProgressUpdate(new ProgressUpdateEventArgs
                {
                    Percentage = 0,
                    OwnerModule = ProgressUpdateEventArgs.ProgressCategory.Repair
                });

                // When deflating failed, all checks are skipped and the method returns false right
                // after the percentage-0 event.
                if (boolReturnValue)
                {
                    // Checking the relsPath folder
                    string relsPath = m_strDeflatedOOXMLPath + Path.DirectorySeparatorChar + CommonMembers.RELS_FOLDER_NAME;
                    // The existence and the corruption of the root relationships file are both
                    // read here, before anything is rebuilt, so the branches further down act on
                    // the state the package was unpacked in.
                    bool doesRelsFileExists = DoesFileExists(relsPath, CommonMembers.RELS_XML);

                    // Checks whether the _rels folder has any corrupted or blank rels file
                    bool isRelsCorrupt = IsXmlCorrupt(relsPath, CommonMembers.RELS_XML);

                    // Checking the Content_Types.xml
                    bool doesContentTypeExists = DoesFileExists(m_strDeflatedOOXMLPath, CommonMembers.CONTENT_TYPES_XML);

                    OnProgressUpdate(new ProgressUpdateEventArgs
                    {
                        Percentage = 10,
                        OwnerModule = ProgressUpdateEventArgs.ProgressCategory.Repair
                    });

                    // Checking the PPT DATA FOLDER
                    string PPTDataPath = m_strDeflatedOOXMLPath + Path.DirectorySeparatorChar + CommonMembers.PPT_DATAFOLDER;
                    // The presentation part is looked for inside the PPT data folder of the
                    // unpacked package.
                    bool DoesPresentationFileExists = DoesFileExists(PPTDataPath, CommonMembers.PRESENTATION_XML);

                    OnProgressUpdate(new ProgressUpdateEventArgs
                    {
                        Percentage = 20,
                        OwnerModule = ProgressUpdateEventArgs.ProgressCategory.Repair
                    });

                    // A missing presentation part is the one case that cannot be repaired. It
                    // throws before either rebuild step, so no relationships or content-types file
                    // is written for such a package.
                    if (DoesPresentationFileExists == false)
                    {
                        throw new MainContentFileMissing(CommonMembers.PRESENTATION_XML + " : " + ExceptionMessages.FILE_NOT_FOUND);
                    }

                    if (doesRelsFileExists == false)
                    {
                        // A missing relationships file is built fresh from fixed entries.
                        ConstructRelsXml();
                    }

                    if (isRelsCorrupt)
                    {
                        // A corrupt relationships file is deleted first so the new writer starts
                        // from an empty file.
                        File.Delete(relsPath + Path.DirectorySeparatorChar + CommonMembers.RELS_XML);
                        ConstructRelsXml();
                    }

                    if (doesContentTypeExists == false)
                    {
                        ConstructContentTypeXml();
                    }

                    // Unlike the relationships check, content-types corruption is read after the
                    // possible rebuild, so a file just written by ConstructContentTypeXml is
                    // checked again and, if found corrupt, deleted and built once more.
                    if (IsXmlCorrupt(m_strDeflatedOOXMLPath, CommonMembers.CONTENT_TYPES_XML))
                    {
                        File.Delete(m_strDeflatedOOXMLPath + Path.DirectorySeparatorChar + CommonMembers.CONTENT_TYPES_XML);
                        ConstructContentTypeXml();
                    }

                    // Progress 30, 40 and 50 are raised back to back with no work between them.
                    OnProgressUpdate(new ProgressUpdateEventArgs
                    {
                        Percentage = 30,
                        OwnerModule = ProgressUpdateEventArgs.ProgressCategory.Repair
                    });

                    OnProgressUpdate(new ProgressUpdateEventArgs
                    {
                        Percentage = 40,
                        OwnerModule = ProgressUpdateEventArgs.ProgressCategory.Repair
                    });

                    OnProgressUpdate(new ProgressUpdateEventArgs
                    {
                        Percentage = 50,
                        OwnerModule = ProgressUpdateEventArgs.ProgressCategory.Repair
                    });
                }
            }
            catch (RegisteredManifestMissingException)
            {
                // These rethrow clauses keep the four types away from the general catch below,
                // which would otherwise turn them into a false result.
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
                // Any other failure, for example while writing or deleting a rebuilt file, is
                // logged and turned into a false result.
                LogFile.Error(ex.Message);
                LogFile.Error(ex.StackTrace);
                // A step that failed after unpacking leaves the file not repaired.
                boolReturnValue = false;
            }

            return boolReturnValue;
        }
        #endregion

        #region ConstructRelsXml
        /// <summary>
        /// Creates Rels folder and Write the data to RelsXml
        /// </summary>
        private void ConstructRelsXml()
        {
            // If CreateRelsXml fails, it returns null. WriteDataToRelsXml then fails on the null
            // writer inside its own try and logs it, so this method does not throw on that path
            // and no entries are written.
            try
            {
                // Create Rels folder
                XmlTextWriter xmlWriter = CreateRelsXml(m_strDeflatedOOXMLPath);

                // Write the relationships
                WriteDataToRelsXml(ref xmlWriter);
            }
            catch (Exception ex)
            {
                LogFile.Error(ex.Message);
                LogFile.Error(ex.StackTrace);
            }
        }
        #endregion

        #region CreateRelsXml
        /// <summary>
        /// Creates RelsXml
        /// </summary>
        /// <param name="p_strTemporaryLocation"></param>
        private XmlTextWriter CreateRelsXml(string p_strTemporaryLocation)
        {
            // Returns null when the location is empty or when creating the folder or the writer
            // fails. Otherwise the writer comes back with the document started and the root
            // element still open, and the caller must write the children and close it.
            XmlTextWriter xmlWriter = null;

            try
            {
                if (!string.IsNullOrEmpty(p_strTemporaryLocation))
                {
                    // Creation of Rels folder
                    string RelsFolderPath = p_strTemporaryLocation + Path.DirectorySeparatorChar + CommonMembers.RELS_FOLDER_NAME;

                    // The relationships folder is created when absent, so a rebuild also works
                    // when the whole folder was lost.
                    if (Directory.Exists(RelsFolderPath) == false)
                    {
                        Directory.CreateDirectory(RelsFolderPath);
                    }

                    // Creation of rels
                    xmlWriter = new XmlTextWriter(RelsFolderPath + Path.DirectorySeparatorChar +
                        CommonMembers.RELS_XML, System.Text.Encoding.UTF8);

                    // Passing true makes the XML declaration carry standalone="yes".
                    xmlWriter.WriteStartDocument(true);
                    // The root element is left open here; closing the writer in WriteDataToRelsXml
                    // ends it.
                    xmlWriter.WriteStartElement(CommonMembers.RELATIONSHIPS);
                    // The namespace is written as an ordinary attribute named by XMLNS_TAG on the
                    // root element.
                    xmlWriter.WriteAttributeString(CommonMembers.XMLNS_TAG, CommonMembers.RELATIONS_XMLNS);
                }
            }
            catch (Exception ex)
            {
                LogFile.Error(ex.Message);
                LogFile.Error(ex.StackTrace);
            }

            return xmlWriter;
        }
        #endregion

        #region WriteDataToRelsXml
        /// <summary>
        /// Writes Data to Rels Xml
        /// </summary>
        /// <param name="p_xmlWriter">XML Writer</param>
        private void WriteDataToRelsXml(ref XmlTextWriter p_xmlWriter)
        {
            // The three fixed relationships are written whether or not their target files exist in
            // the unpacked folder; only the thumbnail entry depends on a file check.
            try
            {
                ///<Relationship Id = "rId1" Type = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/extended-properties" Target = "docProps/app.xml" />
                p_xmlWriter.WriteStartElement(CommonMembers.RELATIONSHIP);
                p_xmlWriter.WriteAttributeString(CommonMembers.ID, CommonMembers.PPT_APP_XML_RELS_ID);
                p_xmlWriter.WriteAttributeString(CommonMembers.TYPE, CommonMembers.APP_XML_RELS_TYPE);
                p_xmlWriter.WriteAttributeString(CommonMembers.TARGET, CommonMembers.APP_XML_RELS_TARGET);
                p_xmlWriter.WriteEndElement();

                ///<Relationship Id="rId2" Type="http://schemas.openxmlformats.org/package/2006/relationships/metadata/core-properties" Target="docProps/core.xml" />
                p_xmlWriter.WriteStartElement(CommonMembers.RELATIONSHIP);
                p_xmlWriter.WriteAttributeString(CommonMembers.ID, CommonMembers.PPT_CORE_XML_RELS_ID);
                p_xmlWriter.WriteAttributeString(CommonMembers.TYPE, CommonMembers.CORE_XML_RELS_TYPE);
                p_xmlWriter.WriteAttributeString(CommonMembers.TARGET, CommonMembers.CORE_XML_RELS_TARGET);
                p_xmlWriter.WriteEndElement();

                ///<Relationship Id="rId1" Type="http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument" Target="ppt/presentation.xml" />
                p_xmlWriter.WriteStartElement(CommonMembers.RELATIONSHIP);
                p_xmlWriter.WriteAttributeString(CommonMembers.ID, CommonMembers.DOCUMENT_XML_RELS_ID);
                p_xmlWriter.WriteAttributeString(CommonMembers.TYPE, CommonMembers.DOCUMENT_XML_RELS_TYPE);
                p_xmlWriter.WriteAttributeString(CommonMembers.TARGET, CommonMembers.PRESENTATION_XML_RELS_TARGET);
                p_xmlWriter.WriteEndElement();

                ///<Relationship Id="rId4" Type="http://schemas.openxmlformats.org/package/2006/relationships/metadata/thumbnail" Target="docProps/thumbnail.jpeg"/>
                if (File.Exists(m_strDeflatedOOXMLPath + Path.DirectorySeparatorChar + CommonMembers.DOC_PROPS_FOLDER + Path.DirectorySeparatorChar + CommonMembers.THUMBNAIL_JPEG))
                {
                    // The thumbnail relationship is added only when the thumbnail file exists in
                    // the docProps folder of the unpacked package.
                    p_xmlWriter.WriteStartElement(CommonMembers.RELATIONSHIP);
                    p_xmlWriter.WriteAttributeString(CommonMembers.ID, CommonMembers.PPT_THUMBNAIL_XML_RELS_ID);
                    p_xmlWriter.WriteAttributeString(CommonMembers.TYPE, CommonMembers.THUMBNAILS_XML_RELS_TYPE);
                    p_xmlWriter.WriteAttributeString(CommonMembers.TARGET, CommonMembers.THUMBNAILS_RELS_TARGET);
                    p_xmlWriter.WriteEndElement();
                }
            }
            catch (Exception ex)
            {
                // A failure partway through keeps the entries written so far, and the finally
                // block still closes the writer so they reach the file.
                LogFile.Error(ex.Message);
                LogFile.Error(ex.StackTrace);
            }
            finally
            {
                // Closing ends any elements still open, including the root opened in
                // CreateRelsXml, and releases the file.
                if (p_xmlWriter != null)
                {
                    p_xmlWriter.Close();
                }
                // The writer is passed by ref, so setting it to null here also clears the caller's
                // variable, and the closed writer cannot be used again.
                p_xmlWriter = null;
            }
        }
        #endregion

        #region ConstructContentTypeXml
        /// <summary>
        /// Creates ContentType xml and Write the entries
        /// </summary>
        private void ConstructContentTypeXml()
        {
            // Same shape as ConstructRelsXml: a failure in either call is logged and ends the
            // rebuild without throwing to RunOOXMLAdvancedRepairSequence.
            try
            {
                // Create Content Type xml
                XmlTextWriter xmlWriter = CreateContentTypexml(m_strDeflatedOOXMLPath);

                // Write the entries
                WriteDataToContentTypeXml(ref xmlWriter);
            }
            catch (NullReferenceException ex)
            {
                // A null writer from CreateContentTypexml is handled the same way as any other
                // failure, by logging it only.
                LogFile.Error(ex.Message);
                LogFile.Error(ex.StackTrace);
            }
            catch (Exception ex)
            {
                LogFile.Error(ex.Message);
                LogFile.Error(ex.StackTrace);
            }
        }
        #endregion

        #region WriteDataToContentTypeXml
        /// <summary>
        /// Write the entries into the ContentTypeXml
        /// </summary>
        /// <param name="p_xmlWriter">XML Writer</param>
        private void WriteDataToContentTypeXml(ref XmlTextWriter p_xmlWriter)
        {
            // The Default entries for rels and xml are always written first; every other entry
            // comes from the folder walk and follows them.
            try
            {
                // Writing Default RELS Extension
                /*<Default Extension="rels" ContentType="application/vnd.openxmlformats-package.relationships+xml" />*/
                p_xmlWriter.WriteStartElement(CommonMembers.CONTENT_DEFAULT);
                p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_EXTENSION, CommonMembers.EXTENSION_RELS);
                p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE, CommonMembers.CONTENT_TYPE_VALUE);
                p_xmlWriter.WriteEndElement();

                // Writing Default XML extension
                /*<Default Extension="xml" ContentType="application/xml" />*/
                p_xmlWriter.WriteStartElement(CommonMembers.CONTENT_DEFAULT);
                p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_EXTENSION, CommonMembers.EXTENSION_XML);
                p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE, CommonMembers.CONTENT_TYPE_XML_VALUE);
                p_xmlWriter.WriteEndElement();

                // Creating Directory info
                DirectoryInfo dirInfo = new DirectoryInfo(m_strDeflatedOOXMLPath);

                // The list starts null and the walk creates it at the first media-like file.
                // Because it is passed by ref, one list is shared across all levels of recursion,
                // so each extension is registered once for the whole package.
                List<string> listRegisteredExtensions = null;

                // Navigate through the files
                TailorContentTypeXml(ref p_xmlWriter, dirInfo, ref listRegisteredExtensions);

                // The list is only needed during the walk and is dropped afterwards.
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
                // Closing ends any elements still open. Unlike the relationships writer, the ref
                // variable is not set to null here.
                if (p_xmlWriter != null)
                {
                    p_xmlWriter.Close();
                }
            }
        }
        #endregion

        #region Navigate Files

        #region TailorContentTypeXmlXml
        /// <summary>
        /// Navigate through the files and create a content type
        /// </summary>
        /// <param name="p_xmlWriter">XML Writer</param>
        /// <param name="p_dirInfo">Directory Info</param>
        private void TailorContentTypeXml(ref XmlTextWriter p_xmlWriter, DirectoryInfo p_dirInfo
            , ref List<string> p_listRegisteredExtensions)
        {
            // The walk is depth-first: a folder's own files are handled before its subfolders. Any
            // subfolder whose name equals _RELS is skipped at every level, so files under such
            // folders get neither a Default nor an Override entry here.
            try
            {
                // Files are classified by substring tests on FullName, which includes the whole
                // temp path, so a match anywhere in the full path sends a file to the Default
                // branch. The ".vml" test is an exact, case-sensitive comparison.
                foreach (FileInfo fleInfo in p_dirInfo.GetFiles())
                {
                    // For Media folder https://docs.microsoft.com/en-us/openspecs/office_standards/ms-oe376/5628d80d-db9d-4eca-8b4d-e9b51a3aaf5e
                    // For Embedded folder
                    // For activex folder
                    // For printerSettings folder

                    if (fleInfo.FullName.Contains(CommonMembers.MEDIA) ||
                        fleInfo.FullName.Contains(CommonMembers.EMBEDDINGS) ||
                        fleInfo.FullName.Contains(CommonMembers.ACTIVE_X) ||
                        fleInfo.FullName.Contains(CommonMembers.PRINTER_SETTINGS) ||
                        fleInfo.FullName.Contains(CommonMembers.THUMBNAIL_RELS) ||
                        fleInfo.Extension.Equals(".vml"))
                    {
                        // Extract Extension
                        string strExtension = Path.GetExtension(fleInfo.FullName).Replace(".", "");

                        // Special file case
                        if (fleInfo.Name.Contains(".xml"))
                        {
                            // Skip image.xml.rel
                            // Skip xlsx.xml.rels for embedded objects
                            continue;
                        }
                        else if (fleInfo.Name.Contains("oleObject"))
                        {
                            // Any name containing ".xml" or "oleObject" is dropped from this
                            // branch entirely, so neither a Default nor an Override entry is
                            // written for it.
                            continue;
                        }

                        // Records which of the two binary folders the file came from, because
                        // "bin" alone does not pick a content type. ACTIVE_X is tested first, so a
                        // path matching both counts as ActiveX.
                        string strAdditionalInfo = string.Empty;

                        if (fleInfo.FullName.Contains(CommonMembers.ACTIVE_X))
                        {
                            strAdditionalInfo = CommonMembers.ACTIVE_X;
                        }
                        else if (fleInfo.FullName.Contains(CommonMembers.PRINTER_SETTINGS))
                        {
                            strAdditionalInfo = CommonMembers.PRINTER_SETTINGS;
                        }

                        // The shared list is created lazily, the first time any file reaches this
                        // point.
                        if (p_listRegisteredExtensions == null)
                        {
                            p_listRegisteredExtensions = new List<string>();
                        }

                        // Avoid writing same extension for contentType
                        if (!p_listRegisteredExtensions.Contains(strExtension))
                        {
                            // Duplicate entries are written due to jpg and jpeg
                            if (!p_listRegisteredExtensions.Contains(strExtension))
                            {
                                // The extension is registered before the entry is written, and
                                // matching is exact, so "jpg" and "jpeg" each get their own entry
                                // while a second "png" is skipped. For "bin", the folder of the
                                // first file met decides the single content type: if a
                                // printer-settings bin comes first, later ActiveX bins get no
                                // entry of their own.
                                p_listRegisteredExtensions.Add(strExtension);
                            }

                            // <Default Extension="gif" ContentType="image/gif" />
                            p_xmlWriter.WriteStartElement(CommonMembers.CONTENT_DEFAULT);

                            // Write the Extension
                            p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_EXTENSION, strExtension);

                            // The Extension attribute is already written, so the Default element
                            // keeps it even when WriteExtensionAttribute adds no content type.
                            WriteExtensionAttribute(strExtension, strAdditionalInfo, ref p_xmlWriter);

                            p_xmlWriter.WriteEndElement();
                        }
                    }
                    else
                    {
                        // Every other file becomes an Override entry, except the content-types
                        // file itself and THUMBS_DB.
                        string strPartName = string.Empty;

                        if (fleInfo.Name != CommonMembers.CONTENT_TYPES_XML && fleInfo.Name != CommonMembers.THUMBS_DB)
                        {
                            // GetFileEntry turns the full file path into the part name written as
                            // PartName.
                            strPartName = GetFileEntry(fleInfo.FullName);

                            // Part names containing ITEM_XML get no Override entry at all.
                            if (!strPartName.Contains(CommonMembers.ITEM_XML))
                            {
                                // <Override PartName="/ppt/presentation.xml" ContentType="application/vnd.openxmlformats-officedocument.presentationml.presentation.main+xml"/>
                                p_xmlWriter.WriteStartElement(CommonMembers.OVERRIDE);
                                p_xmlWriter.WriteAttributeString(CommonMembers.PARTNAME, strPartName);

                                // Writing the Content Type Attribute
                                WritePartnameAttribute(strPartName, ref p_xmlWriter);

                                // The element is closed even when WritePartnameAttribute found no
                                // content type, leaving an Override with only PartName.
                                p_xmlWriter.WriteEndElement();
                            }
                        }
                    }
                }

                // Go through sub folders
                foreach (DirectoryInfo subdirInfo in p_dirInfo.GetDirectories())
                {
                    // Each recursive call shares the same writer and extension list through ref,
                    // so entries from every level go into one file.
                    if (subdirInfo.Name != CommonMembers._RELS)
                    {
                        TailorContentTypeXml(ref p_xmlWriter, subdirInfo, ref p_listRegisteredExtensions);
                    }
                }
            }
            catch (NullReferenceException ex)
            {
                // An exception ends only the current folder's remaining files and subfolders. Each
                // recursive call catches its own failures, so the parent call keeps walking its
                // other subfolders.
                LogFile.Error(ex.Message);
                LogFile.Error(ex.StackTrace);
            }
            catch (Exception ex)
            {
                LogFile.Error(ex.Message);
                LogFile.Error(ex.StackTrace);
            }
        }
        #endregion

        #region WriteExtensionAttribute
        /// <summary>
        /// Writes Extension Attribute
        /// </summary>
        /// <param name="p_xmlWriter">XML Writer </param>
        private void WriteExtensionAttribute(string p_strExtension, string p_strAdditionalInfo
            , ref XmlTextWriter p_xmlWriter)
        {
            // Matching is exact and case-sensitive, so "JPG" or any unlisted extension falls
            // through without writing a ContentType attribute.
            try
            {
                // Write the content type based on the case
                switch (p_strExtension)
                {
                    case "bmp":
                    case "gif":
                    case "jpg":
                    case "jpeg":
                    case "png":
                    case "svg":
                        // p_strExtension is a local copy, so these rewrites change only the suffix
                        // of the content type: "svg" becomes IMAGE_QUALIFIER + "svg+xml" and "jpg"
                        // becomes IMAGE_QUALIFIER + "jpeg", while the Extension attribute already
                        // written stays "jpg".
                        if (p_strExtension.Equals("svg"))
                        {
                            p_strExtension = "svg+xml";
                        }

                        if (p_strExtension.Equals("jpg"))
                        {
                            p_strExtension = "jpeg";
                        }

                        p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE,
                            CommonMembers.IMAGE_QUALIFIER + p_strExtension);
                        break;

                    // The two metafile formats use the X_IMAGE_QUALIFIER prefix instead of the
                    // plain image one.
                    case "emf":
                    case "wmf":
                        p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE,
                            CommonMembers.X_IMAGE_QUALIFIER + p_strExtension);
                        break;

                    // A bin file gets a content type only when its folder was recorded as ActiveX
                    // or printer settings. A bin from any other matched folder leaves the Default
                    // element without a ContentType.
                    case "bin":
                        if (p_strAdditionalInfo == CommonMembers.ACTIVE_X)
                        {
                            p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE,
                            CommonMembers.ACTIVEX_ATTRIBUTE);
                        }
                        else if(p_strAdditionalInfo == CommonMembers.PRINTER_SETTINGS)
                        {
                            p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE,
                            CommonMembers.PRINTER_SETTINGS_ATTRIBUTE);
                        }
                        break;

                    case "xlsx":
                        p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE,
                            CommonMembers.XLSX_ATTRIBUTE);
                        break;

                    case "pptx":
                        p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE,
                            CommonMembers.PPTX_ATTRIBUTE);
                        break;

                    case "xlsm":
                        p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE,
                            CommonMembers.XLSM_ATTRIBUTE);
                        break;

                    case "sldm":
                        p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE,
                            CommonMembers.SLDM_ATTRIBUTE);
                        break;

                    case "xls":
                        p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE,
                            CommonMembers.XLS_ATTRIBUTE);
                        break;

                    case "xlsb":
                        p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE,
                            CommonMembers.XLSB_ATTRIBUTE);
                        break;

                    case "ppt":
                        p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE,
                            CommonMembers.PPT_ATTRIBUTE);
                        break;

                    case "doc":
                        p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE,
                            CommonMembers.DOC_ATTRIBUTE);
                        break;

                    case "docm":
                        p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE,
                            CommonMembers.DOCM_ATTRIBUTE);
                        break;

                    case "docx":
                        p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE,
                            CommonMembers.DOCX_ATTRIBUTE);
                        break;

                    case "pptm":
                        p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE,
                            CommonMembers.PPTM_ATTRIBUTE);
                        break;

                    case "sldx":
                        p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE,
                            CommonMembers.SLDX_ATTRIBUTE);
                        break;

                    // Files with a tmp extension are typed as png images.
                    case "tmp":
                        p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE,
                        CommonMembers.IMAGE_QUALIFIER + "png");
                        break;

                    // VML files found by their extension in the walk get one fixed content type.
                    case "vml":
                        p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE,
                        CommonMembers.VML_ATTRIBUTE);
                        break;
                }
            }
            catch (NullReferenceException ex)
            {
                // A failure here is only logged, and the caller still closes the Default element
                // without a content type.
                LogFile.Error(ex.Message);
                LogFile.Error(ex.StackTrace);
            }
            catch (Exception ex)
            {
                LogFile.Error(ex.Message);
                LogFile.Error(ex.StackTrace);
            }
        }
        #endregion

        #region WritePartnameAttribute
        /// <summary>
        /// Writes PartName Attribute
        /// </summary>
        /// <param name="p_xmlWriter">XML Writer </param>
        private void WritePartnameAttribute(string p_strCanonicalName, ref XmlTextWriter p_xmlWriter)
        {
            // The tests run top to bottom and the first constant contained in the part name wins.
            // A constant that is a substring of another must therefore stay below it, or the
            // longer one would never match.
            try
            {
                if (p_strCanonicalName.Contains(CommonMembers.PPT_PRESENTATION_XML))
                {
                    p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE, CommonMembers.PPT_PRESENTATION_ATTRIBUTE);
                }
                else if (p_strCanonicalName.Contains(CommonMembers.PPT_PRESPROPS_XML))
                {
                    p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE, CommonMembers.PPT_PRESPROPS_ATTRIBUTE);
                }
                else if (p_strCanonicalName.Contains(CommonMembers.PPT_TABLESTYLES_XML))
                {
                    p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE, CommonMembers.PPT_TABLESTYLES_ATTRIBUTE);
                }
                else if (p_strCanonicalName.Contains(CommonMembers.PPT_VIEWPROPS_XML))
                {
                    p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE, CommonMembers.PPT_VIEWPROPS_ATTRIBUTE);
                }
                else if (p_strCanonicalName.Contains(CommonMembers.PPT_SLIDELAYOUT_XML))
                {
                    p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE, CommonMembers.PPT_SLIDELAYOUT_ATTRIBUTE);
                }
                else if (p_strCanonicalName.Contains(CommonMembers.PPT_SLIDEMASTER_XML))
                {
                    p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE, CommonMembers.PPT_SLIDEMASTER_ATTRIBUTE);
                }
                else if (p_strCanonicalName.Contains(CommonMembers.PPT_SLIDE_XML))
                {
                    p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE, CommonMembers.PPT_SLIDE_ATTRIBUTE);
                }
                else if (p_strCanonicalName.Contains(CommonMembers.PPT_THEME_XML))
                {
                    p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE, CommonMembers.PPT_THEME_ATTRIBUTE);
                }
                else if (p_strCanonicalName.Contains(CommonMembers.STYLES_XML))
                {
                    p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE, CommonMembers.XLS_STYLES_ATTRIBUTE);
                }
                else if (p_strCanonicalName.Contains(CommonMembers.APP_XML))
                {
                    p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE, CommonMembers.APP_ATTRIBUTE);
                }
                else if (p_strCanonicalName.Contains(CommonMembers.CORE_XML))
                {
                    p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE, CommonMembers.CORE_ATTRIBUTE);
                }
                else if (p_strCanonicalName.Contains(CommonMembers.CUSTOM_XML))
                {
                    p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE, CommonMembers.CUSTOM_ATTRIBUTE);
                }
                else if (p_strCanonicalName.Contains(CommonMembers.THEME1_XML))
                {
                    p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE, CommonMembers.THEME1_ATTRIBUTE);
                }
                else if (p_strCanonicalName.Contains(CommonMembers.ACTIVEX_PARTNAME))
                {
                    p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE, CommonMembers.ACTIVEX_CONTENTTYPE);
                }
                else if (p_strCanonicalName.Contains(CommonMembers.SHARED_STRINGS_XML))
                {
                    p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE, CommonMembers.SHARED_STRINGS_ATTRIBUTE);
                }
                else if (p_strCanonicalName.Contains(CommonMembers.PIVOT_TABLE_XML))
                {
                    p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE, CommonMembers.PIVOT_TABLE_ATTRIBUTE);
                }
                else if (p_strCanonicalName.Contains(CommonMembers.PIVOT_CACHE_DEF_XML))
                {
                    p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE, CommonMembers.PIVOT_CACHE_DEF_ATTRIBUTE);
                }
                else if (p_strCanonicalName.Contains(CommonMembers.PIVOT_CACHE_RECORDS_XML))
                {
                    p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE, CommonMembers.PIVOT_CACHE_RECORDS_ATTRIBUTE);
                }
                else if (p_strCanonicalName.Contains(CommonMembers.TABLE_XML))
                {
                    p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE, CommonMembers.TABLE_ATTRIBUTE);
                }
                else if (p_strCanonicalName.Contains(CommonMembers.DRAWINGS_XML))
                {
                    p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE, CommonMembers.DRAWINGS_ATTRIBUTE);
                }
                else if (p_strCanonicalName.Contains(CommonMembers.DIAGRAMS_LAYOUT_XML))
                {
                    p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE, CommonMembers.DIAGRAMS_LAYOUT_ATTRIBUTE);
                }
                else if (p_strCanonicalName.Contains(CommonMembers.DIAGRAMS_QUICKSTYLE_XML))
                {
                    p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE, CommonMembers.DIAGRAMS_QUICKSTYLE_ATTRIBUTE);
                }
                else if (p_strCanonicalName.Contains(CommonMembers.DIAGRAMS_DATA_XML))
                {
                    p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE, CommonMembers.DIAGRAMS_DATA_ATTRIBUTE);
                }
                else if (p_strCanonicalName.Contains(CommonMembers.DIAGRAMS_COLORS_XML))
                {
                    p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE, CommonMembers.DIAGRAMS_COLORS_ATTRIBUTE);
                }
                else if (p_strCanonicalName.Contains(CommonMembers.XLS_CHARTS_XML))
                {
                    p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE, CommonMembers.XLS_CHARTS_ATTRIBUTE);
                }
                else if (p_strCanonicalName.Contains(CommonMembers.CHART_STYLE_XML))
                {
                    p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE, CommonMembers.CHART_STYLE_ATTRIBUTES);
                }
                else if (p_strCanonicalName.Contains(CommonMembers.CHART_COLORS_XML))
                {
                    p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE, CommonMembers.CHART_COLORS_ATTRIBUTES);
                }
                else if (p_strCanonicalName.Contains(CommonMembers.ITEM_PROPS_XML))
                {
                    p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE, CommonMembers.ITEM_PROPS_ATTRIBUTE);
                }
                else if (p_strCanonicalName.Contains(CommonMembers.CALC_CHAIN_XML))
                {
                    p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE, CommonMembers.CALC_CHAIN_ATTRIBUTE);
                }
                else if (p_strCanonicalName.Contains(CommonMembers.QUERY_TABLE_XML))
                {
                    p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE, CommonMembers.QUERY_TABLE_ATTRIBUTE);
                }
                else if (p_strCanonicalName.Contains(CommonMembers.CONNECTION_XML))
                {
                    p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE, CommonMembers.CONNECTION_ATTRIBUTE);
                }
                else if (p_strCanonicalName.Contains(CommonMembers.DIAGRAM_DRAWING_XML))
                {
                    // DIAGRAM_DRAWING_XML reuses DRAWINGS_ATTRIBUTE. DRAWINGS_XML is tested
                    // earlier, so a name containing both gets the same content type either way.
                    p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE, CommonMembers.DRAWINGS_ATTRIBUTE);
                }
                else if (p_strCanonicalName.Contains(CommonMembers.EXTERNAL_LINK_XML))
                {
                    p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE, CommonMembers.EXTERNAL_LINK_ATTRIBUTE);
                }
                else if (p_strCanonicalName.Contains(CommonMembers.COMMENT_XML))
                {
                    p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE, CommonMembers.COMMENT_ATTRIBUTE);
                }
                else if (p_strCanonicalName.Contains(CommonMembers.PPT_NOTES_MASTER_XML))
                {
                    p_xmlWriter.WriteAttributeString(CommonMembers.CONTENT_TYPE_ATTRIBUTE, CommonMembers.PPT_NOTES_MASTER_ATTRIBUTE);
                }
                else
                {
                    // Unmatched names are only logged, and the caller still closes the Override
                    // element with PartName and no ContentType.
                    LogFile.Error("Unsupported PARTNAME : " + p_strCanonicalName);
                }
            }
            catch (Exception ex)
            {
                // Failures are logged rather than thrown, so the walk goes on to the next file.
                LogFile.Error(ex.Message);
                LogFile.Error(ex.StackTrace);
            }
        }
        #endregion

        #endregion

        #endregion
    }
}
