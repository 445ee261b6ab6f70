using log4net;
using log4net.Config;
using Microsoft.Win32;
using PrinoVex.Office.CustomExceptions;
using PrinoVex.Office.Params;
using PrinoVex.Office.Validation;
using PrinoVex.Zip.SysZipUtils;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;

namespace PrinoVex.Office.Reader
{
    using Common;
    using ConfigurationSettings;
    using IOffice;
    /// <summary>
    /// Abstract class to expose the base format independent office reader classes
    /// </summary>
    internal abstract class OfficeReader : IOfficeReader, IDisposable
    {
        #region "Constructors"

        /// <summary>
        /// Parameterised constructor for the class
        /// </summary>
        /// <param name="p_strAuthenticationKey">Authentication Key</param>
        public OfficeReader(String p_strAuthenticationKey)
        {
            m_strDeflatedOOXMLPath = string.Empty;
            m_strReaderID = String.Empty;
            m_strRepairedMetaData = String.Empty;
            // log4net is configured from the application configuration before anything in this
            // constructor can log.
            XmlConfigurator.Configure();
            try
            {
                // Only the exact expected key creates a reader ID; any other key raises
                // InvalidAuthenticationKeyException, which is rethrown below.
                if (String.Equals("{AUTH-KEY-PLACEHOLDER}", p_strAuthenticationKey))
                {
                    this.ReaderID = System.Guid.NewGuid().ToString();
                }
                else
                {
                    throw new Validation.InvalidAuthenticationKeyException(p_strAuthenticationKey, CustomExceptions.ExceptionMessages.INVALID_AUTH_KEY);
                }
            }
            catch(Validation.InvalidAuthenticationKeyException)
            {
                throw;                
            }
            catch(Exception exc)
            {
                // Any other failure is logged and the object is still built, with ReaderID left
                // empty.
                LogFile.Error(exc.Message);
                LogFile.Error(exc.StackTrace);
            }
        }
        #endregion "Constructors"

        #region "Data Members"

        /// <summary>
        /// To represent the file format specification
        /// </summary>
        protected enum FileFormatType
        {
            /// <summary>
            /// To represent the OOXML file specification type
            /// </summary>
            OOXML = 0x1,

            /// <summary>
            /// To represent the Microsoft Compound File Format type
            /// </summary>
            MSCFB = 0x2,

            /// <summary>
            /// To represent the file specification is either unknown or not available
            /// </summary>
            NA = 0x3
        }

        /// <summary>
        /// To hold the source path for file/files to be repaired
        /// </summary>
        private String m_SourcePath;

        /// <summary>
        /// To hold the list of repair supported files
        /// </summary>
        protected List<String> m_listSupportedFiles;
        
        /// <summary>
        /// To hold the path of deflated OOXML file
        /// </summary>
        protected String m_strDeflatedOOXMLPath;

        /// <summary>
        /// To hold the reader ID of currently instantiated object
        /// </summary>
        private String m_strReaderID;

        /// <summary>
        /// To hold the metadata after repair
        /// </summary>
        protected String m_strRepairedMetaData;

        /// <summary>
        /// Logger used by the reader classes
        /// </summary>
        protected static readonly ILog LogFile = LogManager.GetLogger(typeof(OfficeReader));
        #endregion

        #region "Eventing"

        public event DelFileEvent eventFileFound;
        
        public event DelFolderEvent eventFolderFound;

        public event DelProgressPercentage eventProgress;

        #endregion

        #region "Properties"

        /// <summary>
        /// To hold the source path of the file/files to be repaired
        /// </summary>
        public String SourcePath
        {
            get
            {
                return this.m_SourcePath;
            }
            set
            {
                this.m_SourcePath = value;
            }
        }

        /// <summary>
        /// To hold the reader ID of the currently instantiated object
        /// </summary>
        public String ReaderID
        {
            get
            {
                return this.m_strReaderID;
            }
            set
            {
                this.m_strReaderID = value;
            }
        }

        /// <summary>
        /// To hold the file paths after extracting from folder or file path
        /// </summary>
        public List<String> FilesToRepair
        {
            get
            {
                return this.m_listSupportedFiles;
            }
            set
            {
                this.m_listSupportedFiles = value;
            }
        }

        /// <summary>
        /// To hold the stop repair flag value
        /// </summary>
        public bool StopRepairProcess
        {
            get;
            set;
        }

        /// <summary>
        /// To hold the stop export flag value
        /// </summary>
        public bool StopExportProcess
        {
            get;
            set;
        }

        /// <summary>
        /// To hold the stop preview flag value
        /// </summary>
        public bool StopPreviewProcess
        {
            get;
            set;
        }

        #endregion" Properties"

        #region "Destructor"

        /// <summary>
        /// Destructor for the class
        /// </summary>
        ~OfficeReader()
        {
        }
        #endregion

        #region "Methods" 

        /// <summary>
        /// Method to repair the files in normal mode
        /// </summary>
        /// <param name="p_listFilesToRepair">files to repair</param>
        /// <returns></returns>
        public abstract bool NormalRepair(List<String> p_listFilesToRepair);

        /// <summary>
        /// Method to repair the files in advanced mode
        /// </summary>
        /// <param name="p_listFilesToRepair">files to repair</param>
        /// <param name="p_boolTextExtractMode">whether the text is to be extracted</param>
        /// <returns></returns>
        public abstract bool AdvancedRepair(List<String> p_listFilesToRepair, bool p_boolTextExtractMode);

        /// <summary>
        /// This method is to filter the file format based on the Client mode
        /// </summary>
        /// <param name="p_strSource"></param>
        /// <returns></returns>
        private String IsFileSupportedForRepair(String p_strSource)
        {
            String strSourcePath = String.Empty;

            try
            {
                // extract the file extension at the passed file path
                String strFileExtension = Path.GetExtension(p_strSource);

                switch (ConfigurationSettings.Configuration.READER_MODE)
                {
                    case ReaderModeEnum.ReaderMode.MSWord:
                        if (SupportedExtensions.Extensions.m_listWordExtensions.Contains (strFileExtension))
                        {
                            strSourcePath = p_strSource;
                        }
                        break;
                    case ReaderModeEnum.ReaderMode.MSExcel:
                        if (SupportedExtensions.Extensions.m_listExcelExtensions.Contains (strFileExtension))
                        {
                            strSourcePath = p_strSource;
                        }
                        break;
                    case ReaderModeEnum.ReaderMode.MSPowerpoint:
                        if (SupportedExtensions.Extensions.m_listPowerpointExtensions.Contains (strFileExtension))
                        {
                            strSourcePath = p_strSource;
                        }                        
                        break;
                    case ReaderModeEnum.ReaderMode.MSOffice:
                        if (SupportedExtensions.Extensions.m_listWordExtensions.Contains (strFileExtension)
                            || SupportedExtensions.Extensions.m_listExcelExtensions.Contains (strFileExtension) ||
                            SupportedExtensions.Extensions.m_listPowerpointExtensions.Contains (strFileExtension))
                        {
                            strSourcePath = p_strSource;
                        }                      
                        break;
                }
            }
            catch(Exception exc)
            {
                LogFile.Error(exc.Message);
                LogFile.Error(exc.StackTrace);
            }

            return strSourcePath;
        }

        /// <summary>
        /// This method is to validate the passed source path to repair("File/Folder")
        /// </summary>
        /// <param name="p_strSource">source path for repair</param>
        /// <returns></returns>
        private bool IsSourceAFile(String p_strSource)
        {
            bool boolReturnStatus = false;
            try
            {
                // get the attribute information of the passed path and check if it's a file not folder
                if ((File.GetAttributes(p_strSource) 
                    & FileAttributes.Directory) 
                    != FileAttributes.Directory)
                {
                    boolReturnStatus = true;
                }
            }
            catch (Exception exc) when (exc.Message.Contains (ExceptionMessages.FILE_NOT_FOUND_MESSAGE))
            {
                throw new CustomExceptions.FileNotFoundException(p_strSource + " : " + ExceptionMessages.FILE_NOT_FOUND);
            }
            catch(Exception exc)
            {
                LogFile.Error(exc.Message);
                LogFile.Error(exc.StackTrace);
            }

            return boolReturnStatus;
        }

        /// <summary>
        /// This method is to generate the file paths listing based on the source directory's file existence
        /// </summary>
        /// <param name="p_listFiles">file paths output list</param>
        /// <param name="p_strSource">source directory path</param>
        private void GenerateFileListingFromDirectory(ref List<String> p_listFiles, String p_strSource)
        {
            try
            {
                // The list is passed by ref so a null list is replaced here and the caller
                // receives the new instance.
                if (p_listFiles == null)
                {
                    p_listFiles = new List<string>();
                }

                // based on the folder path received, generate the file list for repair
                String[] arrFiles = Directory.GetFiles(p_strSource, "*.*", SearchOption.AllDirectories);

                p_listFiles.AddRange(arrFiles);
            }
            catch(IndexOutOfRangeException exc)
            {
                LogFile.Error(exc.Message);
                LogFile.Error(exc.StackTrace);
            }
            catch(NullReferenceException exc)
            {
                LogFile.Error(exc.Message);
                LogFile.Error(exc.StackTrace);
            }
            catch(Exception exc)
            {
                LogFile.Error(exc.Message);
                LogFile.Error(exc.StackTrace);
            }
        }

        
        /// <summary>
        /// This method is used to validate the file format based on Extension type
        /// </summary>
        /// <param name="p_strFileFormat"></param>
        /// <returns></returns>
        protected OfficeReader.FileFormatType DetermineFileFormatSpecification(String p_strFileFormat)
        {
            String strExtension = (Path.GetExtension(p_strFileFormat)).Replace(".", "").ToLower();

            switch (ConfigurationSettings.Configuration.READER_MODE)
            {
                case ReaderModeEnum.ReaderMode.MSWord:
                    // The format counts as OOXML only when "x" is the last character of the
                    // extension, so "docx" and "pptx" match and "doc" returns NA.
                    if (strExtension.LastIndexOf("x") == (strExtension.Length - 1))
                    {
                        return FileFormatType.OOXML;
                    }
                    break;
                case ReaderModeEnum.ReaderMode.MSPowerpoint:
                    if (strExtension.LastIndexOf("x") == (strExtension.Length - 1))
                    {
                        return FileFormatType.OOXML;
                    }
                    break;
                case ReaderModeEnum.ReaderMode.MSExcel:
                    // In spreadsheet mode an extension ending in "x", "m", "b" or "t" counts as
                    // OOXML, so "xlsx", "xlsm", "xlsb" and "xltx" all match, but so does "xlt".
                    if ((strExtension.LastIndexOf("x") == (strExtension.Length - 1)) || (strExtension.LastIndexOf("m") == (strExtension.Length - 1)) || (strExtension.LastIndexOf("b") == (strExtension.Length - 1)) || (strExtension.LastIndexOf("t") == (strExtension.Length - 1)))
                    {
                        return FileFormatType.OOXML;
                    }
                    break;
            }

            // MSOffice mode has no case here, so every file in that mode falls through and returns
            // NA.
            return FileFormatType.NA;
        }

        /// <summary>
        /// Decompress a valid OOXML Document
        /// </summary>
        /// <returns>Return status of the Decompression</returns>
        protected bool DeflateOOXMLFile(out int StatusCode)
        {
            bool boolReturnStatus = false;
            StatusCode = -1;
            try
            {                
                String strGUID = System.Guid.NewGuid().ToString();
                // Each extraction goes to a new folder in the temp directory named after a GUID,
                // so concurrent or repeated runs do not collide.
                String strDeflatedPath = System.IO.Path.GetTempPath() + strGUID;
                // Cleared first, so a file that cannot be unpacked never keeps the previous file's folder.
                this.m_strDeflatedOOXMLPath = string.Empty;

                // The handler is subscribed again on every call, so each extraction adds one more
                // progress report per step.
                SysZipUtility.DeflateProgressChanged += SysZipUtility_DeflateProgressChanged;
                boolReturnStatus = SysZipUtility.Decompress(this.SourcePath, strDeflatedPath);

                if (boolReturnStatus)
                    {
                        this.m_strDeflatedOOXMLPath = strDeflatedPath;
                    }

                // StatusCode is set to 0 once decompression returns, whether it succeeded or not;
                // -1 means an exception was caught.
                StatusCode = 0;
            }            
            catch (PrinoVex.Zip.SysZipUtils.CustomExceptions.FileDoesNotExistException)
            {
                // A missing source archive is rethrown; every other failure is logged and returns
                // false.
                throw;
            }
            catch (Exception exc)
            {
                LogFile.Error(exc.Message);
                LogFile.Error(exc.StackTrace);
               
            }
            return boolReturnStatus;
        }

        /// <summary>
        /// Decompress delegate event handler
        /// </summary>
        /// <param name="p_Progress">current progress in percentage</param>
        private void SysZipUtility_DeflateProgressChanged(int p_Progress)
        {
            // Extraction progress is reported under the repair category.
            OnProgressUpdate(new ProgressUpdateEventArgs() { Percentage = p_Progress, OwnerModule = ProgressUpdateEventArgs.ProgressCategory.Repair });
        }

        /// <summary>
        /// Method to decide whether a single file of the same name exists or not
        /// </summary>
        /// <param name="p_strDataPath">source directory</param>
        /// <param name="p_strFileName">file name</param>
        /// <returns></returns>
        protected bool DoesFileExists (String p_strDataPath, String p_strFileName)
        {
            bool boolFileExists = false;

            try
            {
                String[] arrFilePath = null;
                if (Directory.Exists (p_strDataPath))
                {
                    arrFilePath = Directory.GetFiles (p_strDataPath, p_strFileName, SearchOption.TopDirectoryOnly);
                }

                // True only when exactly one file matches; zero matches or several wildcard
                // matches both return false.
                if ((arrFilePath != null) && (arrFilePath.Length == 1))
                {
                    boolFileExists = true;
                }
            }
            catch (NullReferenceException exc)
            {
                LogFile.Error (exc.Message);
                LogFile.Error (exc.StackTrace);
            }
            catch (IndexOutOfRangeException exc)
            {
                LogFile.Error (exc.Message);
                LogFile.Error (exc.StackTrace);
            }
            catch (Exception exc) when (exc.Message.Contains ("Could not find a part"))
            {                
                LogFile.Error (exc.Message);
            }
            catch (Exception exc)
            {
                LogFile.Error (exc.Message);
                LogFile.Error (exc.StackTrace);
            }

            return boolFileExists;
        }

        /// <summary>
        /// Method to create the Content Type structure
        /// </summary>
        /// <param name="p_strDataPath">source directory</param>
        /// <returns></returns>
        protected XmlTextWriter CreateContentTypexml(String p_strDataPath)
        {
            // The caller takes over the returned writer and must write the remaining elements and
            // close it; null is returned if the file could not be created.
            XmlTextWriter objContent = null;
            try
            {
                objContent = new XmlTextWriter(Path.Combine(p_strDataPath, CommonMembers.CONTENT_TYPES_XML), System.Text.Encoding.UTF8);
                objContent.WriteStartDocument(true);
                objContent.WriteStartElement(CommonMembers.CONTENT_TYPES);
                objContent.WriteAttributeString(CommonMembers.XMLNS_TAG, CommonMembers.CONTENT_XMLNS_VALUE);
            }
            catch(Exception exc)
            {
                LogFile.Error(exc.Message);
                LogFile.Error(exc.StackTrace);
            }

            return objContent;
        }

        /// <summary>
        /// Method to get the corrected file path to include in the Content Type elements
        /// </summary>
        /// <param name="p_strFileName">file name</param>
        /// <returns></returns>
        protected String GetFileEntry(String p_strFileName)
        {
            // Removes the extraction folder prefix and uses forward slashes, so
            // "<tmp>\word\document.xml" becomes "/word/document.xml".
            return p_strFileName.Replace(this.m_strDeflatedOOXMLPath, "").Replace("\\", "/");
        }

        /// <summary>
        /// Check manifest file(which is basically a XML file) integrity
        /// </summary>
        /// <param name="p_strPath">source directory</param>
        /// <param name="p_strFileName">file name</param>
        /// <returns></returns>
        protected bool IsXmlCorrupt(string p_strPath, string p_strFileName)
        {
            bool boolIsCorrupted = false;
            try
            {
                String strFilePath = p_strPath + Path.DirectorySeparatorChar + p_strFileName;
                if (File.Exists(strFilePath))
                {
                    XmlDocument doc = new XmlDocument();
                    // With no resolver, external DTDs and entities are never fetched while a part
                    // is checked for well-formedness.
                    doc.XmlResolver = null;
                    doc.Load(strFilePath);
                }
            }
            catch(NullReferenceException exc)
            {
                LogFile.Error(exc.Message);
                LogFile.Error(exc.StackTrace);
            }
            catch(Exception)
            {
                // Any load failure other than a null reference, including unreadable files, counts
                // as corruption; a file that does not exist does not.
                boolIsCorrupted = true;
            }
            finally
            {
                
            }

            return boolIsCorrupted;
        }

        /// <summary>
        /// Check manifest file(which is basically a XML file) integrity
        /// </summary>
        /// <param name="p_strFilePath">manifest file path</param>
        /// <returns></returns>
        protected bool IsXmlCorrupt(string p_strFilePath)
        {
            bool boolIsCorrupted = false;

            try
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(p_strFilePath);
            }
            catch (NullReferenceException exc)
            {
                LogFile.Error(exc.Message);
                LogFile.Error(exc.StackTrace);
            }
            catch (XmlException)
            {
                boolIsCorrupted = true;
            }

            return boolIsCorrupted;
        }
        /// <summary>
        /// Parse the ContentTypes XML file of the OOXML Document under repair
        /// this is the main XML associated with the spec of how to refer to other XML
        /// elements within the OOXML Document
        /// </summary>
        protected void ParseContentTypesXml()
        {
            ArrayList arrManifestPath = new ArrayList();
            ArrayList arrMediaResourcesPath = new ArrayList();
            XmlTextReader xmlTxtReader = null;

            try
            {
                xmlTxtReader = new XmlTextReader(
                                        m_strDeflatedOOXMLPath 
                                        + Path.DirectorySeparatorChar
                                        + CommonMembers.CONTENT_TYPES_XML);
                xmlTxtReader.XmlResolver = null;

                while (xmlTxtReader.Read())
                {
                    // if the node name is "Override"
                    if (xmlTxtReader.Name == CommonMembers.OVERRIDE)
                    {
                        // check the existence of the file referenced by the manifest
                        String strPartName = xmlTxtReader.GetAttribute(CommonMembers.PARTNAME);
                        // The workbook part is left out of the existence check, and every other
                        // part name has its leading "/" removed and its slashes turned into
                        // backslashes so it resolves under the extracted folder.
                        if (strPartName != CommonMembers.WORKBOOK_XML_PATH)
                        {
                            // the /word/document.xml pattern is not uniform throuhgout all spreadsheet, so 
                            // need to handle spreadsheets differently
                            strPartName = strPartName.Substring(1);
                            strPartName = strPartName.Replace("/", "\\");
                            arrManifestPath.Add(strPartName);
                        }                        
                    }
                }

                foreach (String strFilePath in arrManifestPath)
                {
                    if (!(File.Exists (m_strDeflatedOOXMLPath + Path.DirectorySeparatorChar + strFilePath)))
                    {
                        // The first part listed in the content types that has no file stops the
                        // check and surfaces to the caller.
                        throw new RegisteredManifestMissingException(strFilePath, ExceptionMessages.MANIFEST_MISSING);
                    }
                }
            }
            catch (RegisteredManifestMissingException)
            {
                throw;
            }            
            catch(NullReferenceException exc)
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
                // The reader is closed here on every path, so construction must not be able to
                // fail before it is assigned.
                xmlTxtReader.Close();
                if (arrManifestPath != null)
                {
                    arrManifestPath.Clear();
                    arrMediaResourcesPath.Clear();
                }
                arrManifestPath = null;
                arrMediaResourcesPath = null;
            }
        }

        /// <summary>
        /// To parse the rels.xml file for Extraction of EMF/WMF file
        /// </summary>
        protected void ParseRelsXml()
        {
            Hashtable hashManifestPath = new Hashtable();
            XmlTextReader xmlTxtReader = null;

            try
            {
                string strRelationPath = string.Empty;
                if (ConfigurationSettings.Configuration.READER_MODE == ReaderModeEnum.ReaderMode.MSWord)
                {
                    strRelationPath = CommonMembers.RELS_XML_PATH;
                }
                else if (ConfigurationSettings.Configuration.READER_MODE == ReaderModeEnum.ReaderMode.MSExcel)
                {
                    strRelationPath = CommonMembers.XLS_RELS_XML_PATH;
                }

                xmlTxtReader = new XmlTextReader(
                                    m_strDeflatedOOXMLPath
                                   + Path.DirectorySeparatorChar
                                   + strRelationPath.Replace("/", "\\"));
                xmlTxtReader.XmlResolver = null;

                while (xmlTxtReader.Read())
                {
                    if (xmlTxtReader.Name.Equals (CommonMembers.RELATIONSHIP))
                    {
                        String strId = xmlTxtReader.GetAttribute (CommonMembers.ID);
                        String strRelation = xmlTxtReader.GetAttribute (CommonMembers.TARGET).Replace ("/", "\\");
                        // Only relationships whose target contains the media marker are collected;
                        // all other targets are ignored.
                        if (strRelation.Contains(CommonMembers.MEDIA))
                        {
                            // Hashtable.Add throws on a repeated relationship ID, so a package
                            // with duplicate IDs fails here.
                            hashManifestPath.Add (strId, strRelation);
                        }
                    }
                }

                xmlTxtReader.Close();

                foreach (String strFilePath in hashManifestPath == null ? null : hashManifestPath.Values)
                {
                    // Media targets are resolved under the word data folder in every reader mode,
                    // spreadsheet mode included.
                    if (!(File.Exists (m_strDeflatedOOXMLPath + Path.DirectorySeparatorChar + CommonMembers.WORD_DATAFOLDER + Path.DirectorySeparatorChar + strFilePath)))
                    {
                        throw new MissingMediaResourceException (strFilePath, ExceptionMessages.MISSING_MEDIA);
                    }
                }
            }
            catch (RegisteredManifestMissingException)
            {
                throw;
            }
            catch (NullReferenceException exc)
            {
                LogFile.Error (exc.Message);
                LogFile.Error (exc.StackTrace);
            }
            finally
            {
                xmlTxtReader = null;
                if (hashManifestPath != null)
                {
                    hashManifestPath.Clear();
                }
                hashManifestPath = null;
            }
        }

        /// <summary>
        /// After the files recursively gathered from the source of the deflated OOXML document
        /// construct the OOXML file out of it
        /// </summary>
        protected bool ConstructOOXMLFile(OfficeFile p_objOfficeFile)
        {
            bool boolSanitiseReturnStatus = false;
            try
            {
               String OOXMLFileExtension = Path.GetExtension(this.SourcePath);
                // Only the extension is removed; dots in folder names or the file stem stay.
                String strRepairedFilePath = Path.ChangeExtension(this.SourcePath, null);
                strRepairedFilePath +=  CommonMembers.REPAIRED;
                // For "C:\a\b.docx" the result is "C:\a\b" plus REPAIRED plus ".docx"; the
                // original extension is kept.
                strRepairedFilePath += OOXMLFileExtension;

                
                if(Directory.Exists(m_strDeflatedOOXMLPath))
                {
                    boolSanitiseReturnStatus = SysZipUtility.Compress(m_strDeflatedOOXMLPath, strRepairedFilePath);
                }

                // The repaired path is recorded even when the extracted folder is absent and
                // nothing was compressed.
                p_objOfficeFile.RepairedFilePath = strRepairedFilePath;

            }
            catch(Exception exc)
            {
                LogFile.Error(exc.Message);
                LogFile.Error(exc.StackTrace);
            }
            return boolSanitiseReturnStatus;
        }

        /// <summary>
        /// This method is to validate the integrity of the manifest(XML) file which are
        /// available in any OOXML document
        /// </summary>
        /// <param name="p_ArchivePath">root level directory</param>
        /// <param name="p_listCorruptedFiles">generically typed list of corrupted files list</param>
        protected void CheckAllManifestsForCorruption(DirectoryInfo p_ArchivePath, ref List<string> p_listCorruptedFiles)
        {
            try
            {
                foreach (FileInfo File in p_ArchivePath.GetFiles())
                {
                    // Extensions are compared exactly, so a file named ".XML" in upper case is not
                    // checked.
                    if (File != null && File.Extension == CommonMembers.XML)
                    {
                        if (IsXmlCorrupt(File.FullName))
                        {
                            if (p_listCorruptedFiles == null)
                            {
                                p_listCorruptedFiles = new List<string>();
                            }

                            // The list is created lazily, so it stays null when no corrupt file is
                            // found.
                            p_listCorruptedFiles?.Add(File.FullName);
                        }
                    }
                }

                foreach (DirectoryInfo SubDir in p_ArchivePath.GetDirectories())
                {
                    // Subfolders are checked recursively, and the list is passed by ref so every
                    // level adds to the same list.
                    CheckAllManifestsForCorruption(SubDir, ref p_listCorruptedFiles);
                }
            }
            catch(Exception exc)
            {
                LogFile.Error(exc.Message);
                LogFile.Error(exc.StackTrace);
            }
        }

        /// <summary>
        /// This method is to get the list of files from the source path provided by the user
        /// here the source path can either be a folder or just a simple file
        /// </summary>
        /// <param name="p_strFilePath">source path from where files will be gathered for repair</param>
        private void GetListOfFilesAtSource(string p_strFilePath)
        {
            try
            {
                // initialize the file formats based on the reader mode
                SupportedExtensions.Extensions.InitializeFileFormats(ConfigurationSettings.Configuration.READER_MODE);

                // check if the file path passed from user is valid or not
                if (string.IsNullOrEmpty(p_strFilePath) != true)
                {
                    // for the sake of lucidity of code assigning to an individual value
                    String strSource = p_strFilePath;
                    
                    List<String> arrFiles = new List<string>();

                    // check if the passed source path is a file or not, based on that generate the file listing
                    if (IsSourceAFile(strSource))
                    {
                        arrFiles.Add(strSource);
                    }
                    else
                    {
                        GenerateFileListingFromDirectory(ref arrFiles, strSource);
                    }

                    // validate and initialize if the list of files to repair is a valid object
                    if (this.FilesToRepair == null)
                    {
                        this.FilesToRepair = new List<String>();
                    }

                    // filter the file formats according to reader mode after files available from the source path
                    for (int nIndex = 0; nIndex < arrFiles.Count; nIndex++)
                    {
                        String strSourceFilePath = 
                            IsFileSupportedForRepair(arrFiles[nIndex]);

                        // add the file to the list if it's valid and unfiltered
                        if (!String.IsNullOrEmpty(strSourceFilePath))
                        {
                            this.FilesToRepair.Add(strSourceFilePath);
                        }
                    }

                    // clear the value of the built list
                    arrFiles?.Clear();
                    arrFiles = null;
                }
                else
                {
                    throw new FilePathNullException (ExceptionMessages.FILEPATH_NULL);
                }
            }
            catch(NullReferenceException exc)
            {
                LogFile.Error(exc.Message);
                LogFile.Error(exc.Message);
            }
            catch (FilePathNullException)
            {
                
            }
            catch (CustomExceptions.FileNotFoundException exc)
            {
                LogFile.Error (exc.Message);
                LogFile.Error (exc.StackTrace);
                // A missing source is logged here and also rethrown for the caller to handle.
                throw;
            }
            catch(Exception exc)
            {
                LogFile.Error (exc.Message);
                LogFile.Error (exc.StackTrace);
            }
        }

        /// <summary>
        /// Method to repair a file or a set of files under a directory
        /// </summary>
        /// <param name="p_paramOffice">OfficeParams object in use</param>
        /// <returns></returns>
        public bool RepairFile(OfficeParams p_paramOffice)
        {
            bool RepairStatus = false;            

            // p_paramOffice is dereferenced here before the null checks below, so a null argument
            // throws here.
            FilesToRepair = p_paramOffice.RepairFileList;
            // The stop flag is cleared before every repair so a previous StopRepair does not
            // cancel this run.
            SysZipUtility.StopDecompress = false;

            if(p_paramOffice != null && p_paramOffice.RepairMode == OfficeParams.RepairType.Normal)
            {
                RepairStatus = NormalRepair(FilesToRepair);
            }
            else if(p_paramOffice != null && p_paramOffice.RepairMode == OfficeParams.RepairType.Advanced )
            {
                RepairStatus = AdvancedRepair(FilesToRepair, p_paramOffice.ExtractText);
            }

            return RepairStatus;
        }

        /// <summary>
        /// Method to save a file after repair
        /// </summary>
        /// <param name="p_objSaveParams">save file params object</param>
        /// <returns></returns>
        public bool SaveFile(SaveFileParams p_objSaveParams)
        {
            bool RetVal = false;
            // Cleared where each save begins, so an earlier StopExport does not empty this one.
            SysZipUtility.StopCompress = false;
            try
            {
                // repaired file content
                OfficeFile objRepairedFile = p_objSaveParams.File;

                // current repaired folder on the computer
                String strDestinationFilePath = p_objSaveParams.DestinationPath + Path.DirectorySeparatorChar + "Repaired_" + Path.GetFileName(objRepairedFile.FilePath);

                int nCount = 1;

                // path truncation in case length > 240 chars

                if (strDestinationFilePath.Length > 240)
                {
                    int nDotIndex = strDestinationFilePath.LastIndexOf('.');
                    if (nDotIndex != -1)
                    {
                        string strExtension = Path.GetExtension (strDestinationFilePath);
                        strDestinationFilePath = strDestinationFilePath.Substring (startIndex: 0, length: nDotIndex);
                        // The stem is cut to at most 239 characters and the extension is added
                        // back, so a 300-character path with ".docx" ends as 239 + 5 = 244
                        // characters.
                        strDestinationFilePath = strDestinationFilePath.Substring (startIndex: 0, length: Math.Min(239, strDestinationFilePath.Length)) + strExtension;
                    }
                }

                // main check for file existence
                while (File.Exists(strDestinationFilePath))
                {
                    // The name is rebuilt from the untruncated file name on every pass, so once a
                    // collision is found the 240-character limit no longer applies.
                    strDestinationFilePath = p_objSaveParams.DestinationPath
                                    + Path.DirectorySeparatorChar
                                    + "Repaired_" + Path.GetFileName(objRepairedFile.FilePath);

                    int nLastDotIndex = strDestinationFilePath.LastIndexOf('.');
                    if (nLastDotIndex != -1)
                    {
                        // The counter goes before the last dot and rises on each pass, so
                        // "Repaired_a.docx" is tried as "Repaired_a(1).docx", then
                        // "Repaired_a(2).docx", until no file of that name exists.
                        strDestinationFilePath = strDestinationFilePath.Substring(0, nLastDotIndex) + "(" + nCount++ + ")." + strDestinationFilePath.Substring(nLastDotIndex + 1);
                    }
                }

                // save progress status in percentage
                this.OnProgressUpdate(new ProgressUpdateEventArgs() { FilePath = strDestinationFilePath, Percentage = 10, OwnerModule = ProgressUpdateEventArgs.ProgressCategory.Save });
                
                // initiate the save file operation
                this.OnProgressUpdate(new ProgressUpdateEventArgs() { Percentage = 50, OwnerModule = ProgressUpdateEventArgs.ProgressCategory.Save });

                // ready the OOXML file for saving
                if(Directory.Exists(objRepairedFile.TemporaryLocation))
                {
                    RetVal = SysZipUtility.Compress(objRepairedFile.TemporaryLocation, strDestinationFilePath);
                }

                this.OnProgressUpdate(new ProgressUpdateEventArgs() { Percentage = 90, OwnerModule = ProgressUpdateEventArgs.ProgressCategory.Save });

                // check if user wants to save just the filtered text
                if (p_objSaveParams.ExtractTextOnly == true)
                {
                    String strFilteredTextPath = p_objSaveParams.DestinationPath
                                            + Path.DirectorySeparatorChar
                                            + "Filtered_" + Path.GetFileNameWithoutExtension(objRepairedFile.FilePath) + ".txt";

                    // An existing text file with the same name is overwritten.
                    File.Copy(objRepairedFile.ExtractedTextPath, strFilteredTextPath, true);
                }

                this.OnProgressUpdate(new ProgressUpdateEventArgs() { Percentage = 100, OwnerModule = ProgressUpdateEventArgs.ProgressCategory.Save });
            }
            catch(Exception exc)
            {
                LogFile.Error(exc.Message);
                LogFile.Error(exc.StackTrace);
            }
            return RetVal;
        }

        /// <summary>
        /// Method to stop the current repair process
        /// </summary>
        public void StopRepair()
        {
            // Decompression is stopped through a static flag, so this affects every extraction
            // that reads that flag, not just this reader's.
            SysZipUtility.StopDecompress = true;
            this.StopRepairProcess = true;
        }

        /// <summary>
        /// Method to stop the current export process
        /// </summary>
        public void StopExport()
        {
            // The compress stop flag is static; it ends the file being written, and the next
            // SaveFile or GetFileForPreview clears it.
            SysZipUtility.StopCompress = true;
            this.StopExportProcess = true;
        }

        /// <summary>
        /// Method to stop the current preview process
        /// </summary>
        public void StopPreview()
        {
            this.StopPreviewProcess = true;
        }

        /// <summary>
        /// Method to gather the repaired file for preview
        /// </summary>
        /// <param name="p_objOfficeFile"></param>
        /// <returns></returns>
        public bool GetFileForPreview(OfficeFile p_objOfficeFile)
        {
            bool boolRetVal = false;
            SysZipUtility.StopCompress = false;
            try
            {
                // The preview name always ends in ".pptx", whatever the reader mode; a GUID name
                // replaces it when the path would exceed 240 characters.
                String strPreviewFilePath = p_objOfficeFile.PreviewMetaData + Path.DirectorySeparatorChar + "~1.pptx";
                if (strPreviewFilePath.Length > 240)
                {
                    strPreviewFilePath = p_objOfficeFile.PreviewMetaData + Path.DirectorySeparatorChar + Guid.NewGuid() + ".pptx";
                }

                if (Directory.Exists(p_objOfficeFile.TemporaryLocation))
                {
                    // Only presentation previews go through a cloned folder that gets custom UI
                    // parts, so the extracted data itself is never changed.
                    if(ConfigurationSettings.Configuration.READER_MODE == ReaderModeEnum.ReaderMode.MSPowerpoint)
                    {
                        // Hack to apply editible mode in XmlExtensibility
                        // The work flow is as below:
                        //      1/ clone the entire deflated data
                        //      2/ insert an extra directory and add custom XML stuff
                        //      3/ zip the File for preview
                        //      4/ delete the cloned data
                        
                        String strModifiedPreviewData = String.Empty;
                        // modify the cloned deflated data
                        ApplyCustomUIToDocument(p_objOfficeFile.TemporaryLocation, out strModifiedPreviewData);

                        boolRetVal = SysZipUtility.Compress(strModifiedPreviewData, strPreviewFilePath);

                        try
                        {
                            if(Directory.Exists(strModifiedPreviewData))
                            {
                                // The cloned folder is removed after compression, and a failure to
                                // delete it is only logged.
                                Directory.Delete(strModifiedPreviewData, true);
                            }
                        }
                        catch(Exception exc)
                        {
                            LogFile.Error(exc.Message);
                            LogFile.Error(exc.StackTrace);
                        }
                    }
                    else
                    {
                        boolRetVal = SysZipUtility.Compress(p_objOfficeFile.TemporaryLocation, strPreviewFilePath);
                    }                    
                }

                // set the preview file attribute to hidden
                FileInfo objFileAttribute = new FileInfo (strPreviewFilePath);
                // Setting Attributes replaces every existing flag with Hidden alone.
                objFileAttribute.Attributes = FileAttributes.Hidden;

                p_objOfficeFile.RepairedFilePath = strPreviewFilePath;
            }
            catch(Exception exc)
            {
                LogFile.Error(exc.Message);
                LogFile.Error(exc.StackTrace);
            }
            return boolRetVal;
        }

        /// <summary>
        /// The out path stays empty if the clone step fails before it is assigned.
        /// </summary>
        private void ApplyCustomUIToDocument(String p_strFileMetadata, out String p_strModifiedPreviewData)
        {
            p_strModifiedPreviewData = String.Empty;
            try
            {
                // destiniation data folder
                String strGUID = System.Guid.NewGuid().ToString();
                String strRepairedFilesPath = System.IO.Path.GetTempPath() + strGUID;
                if (!System.IO.Directory.Exists(strRepairedFilesPath))
                {
                    System.IO.Directory.CreateDirectory(strRepairedFilesPath);
                }

                // clone all the files from the deflated path to the destination path
                this.CloneDirectory(p_strFileMetadata, strRepairedFilesPath);

                // set up the parts required for the custom UI
                this.SetupCustomUI(strRepairedFilesPath);

                p_strModifiedPreviewData = strRepairedFilesPath;
            }
            catch (Exception exc)
            {
                LogFile.Error (exc.Message);
                LogFile.Error (exc.StackTrace);
            }
        }
        
        private void CloneDirectory (String p_strSource, String p_strDestination)
        {
            try
            {
                DirectoryInfo directory = new DirectoryInfo (p_strSource);
                if (directory.Exists)
                {
                    DirectoryInfo[] subDirectory = directory.GetDirectories();

                    if (!Directory.Exists (p_strDestination))
                    {
                        Directory.CreateDirectory (p_strDestination);
                    }

                    foreach (FileInfo file in directory.GetFiles())
                    {
                        string temporaryFilePath = Path.Combine (p_strDestination, file.Name);
                        // Existing files at the destination are overwritten.
                        file.CopyTo (temporaryFilePath, true);
                    }

                    foreach (DirectoryInfo subDir in subDirectory)
                    {
                        String temporaryFilePath = Path.Combine (p_strDestination, subDir.Name);
                        this.CloneDirectory (subDir.FullName, temporaryFilePath);
                    }
                }
            }
            catch(Exception exc)
            {
                LogFile.Error(exc.Message);
                LogFile.Error(exc.StackTrace);
            }
        }

        private void SetupCustomUI (String p_strFileDataLocation)
        {
            try
            {
                String strCustomUIPath = this.CreateCustomUIFolder (p_strFileDataLocation);
                // The relationships file is changed only after the folder exists and at least one
                // resource was written, so the package never refers to custom UI parts that are
                // absent.
                if (          !(String.IsNullOrEmpty(strCustomUIPath))        &&
                    (this.InjectXmlExtensibilityScripts(strCustomUIPath) == true))
                {
                    this.ModifyRelsFile(p_strFileDataLocation);
                }
            }
            catch
            {
                throw;
            }
            
        }

        private bool InjectXmlExtensibilityScripts(String p_strCustomUIFolder)
        {
            bool boolRetVal = false;

            try
            {
                foreach(String strResource in Assembly.GetExecutingAssembly().GetManifestResourceNames())
                {
                    // Every embedded resource whose name contains ".xml" is written out, with the
                    // resource prefix removed from its name.
                    if(strResource.Contains(".xml"))
                    {
                        using(FileStream fs = File.Create(p_strCustomUIFolder + "\\" + strResource.Replace ("OfficeReader.CustomUI_XML.", "")))
                        {
                            Assembly.GetExecutingAssembly().GetManifestResourceStream(strResource).CopyTo(fs);
                            // True once any single resource has been copied; any exception
                            // afterwards resets the result to false.
                            boolRetVal = true;
                        }
                    }
                }
            }
            catch(Exception exc)
            {
                boolRetVal = false;
                LogFile.Error(exc.Message);
                LogFile.Error(exc.StackTrace);
            }

            return boolRetVal;
        }

        private String CreateCustomUIFolder(String p_strParentFolder)
        {
            String strCustomUIPath = String.Empty;

            try
            {
                if (Directory.Exists(p_strParentFolder))
                {
                    strCustomUIPath = p_strParentFolder + Path.DirectorySeparatorChar + CommonMembers.CUSTOM_UI;
                    Directory.CreateDirectory(strCustomUIPath);
                }
            }
            catch
            {
                throw;
            }

            return strCustomUIPath;
        }

        private void ModifyRelsFile(String p_strParentFolder)
        {
            try
            {
                String strRelsFolderPath = p_strParentFolder + Path.DirectorySeparatorChar + CommonMembers.RELS_FOLDER_NAME;
                if (Directory.Exists(strRelsFolderPath))
                {
                    String strRelsFilePath = strRelsFolderPath + Path.DirectorySeparatorChar + CommonMembers.RELS_XML;

                    XDocument RelsDoc = XDocument.Load(strRelsFilePath);
                    XNamespace ns = RelsDoc.Root.GetDefaultNamespace();
                    // Looks up the root by its own default namespace, so the new entries share
                    // that namespace and are not written with an empty xmlns.
                    XElement Relationships = RelsDoc.Element(ns + CommonMembers.RELATIONSHIPS);

                    XElement SingleRel = new XElement(ns + CommonMembers.RELATIONSHIP,
                                                new XAttribute(CommonMembers.ID, CommonMembers.CUSTOMUI14_RELS_ID),
                                                new XAttribute(CommonMembers.TYPE, CommonMembers.CUSTOMUI14_RELS_TYPE),
                                                new XAttribute(CommonMembers.TARGET, CommonMembers.CUSTOMUI14_RELS_TARGET)
                                                );

                    // Two relationship entries are added, each with its own ID, type and target;
                    // the IDs must not clash with IDs already in the file.
                    Relationships.Add(SingleRel);

                    XElement SecondSet = new XElement(ns + CommonMembers.RELATIONSHIP,
                                                new XAttribute(CommonMembers.ID, CommonMembers.CUSTOMUI_RELS_ID),
                                                new XAttribute(CommonMembers.TYPE, CommonMembers.CUSTOMUI_RELS_TYPE),
                                                new XAttribute(CommonMembers.TARGET, CommonMembers.CUSTOMUI_RELS_TARGET)
                                                );

                    Relationships.Add(SecondSet);

                    // Saving overwrites the relationships file in the cloned folder only.
                    RelsDoc.Save(strRelsFilePath);
                }
            }
            catch(Exception exc)
            {
                LogFile.Error(exc.Message);
                LogFile.Error(exc.StackTrace);
            }
        }
               
        protected void OnFileFound(OfficeFile p_objOfficeFile)
        {
            eventFileFound?.Invoke(p_objOfficeFile);            
        }

        protected void OnFolderFound(OfficeFolder p_objOfficeFolder)
        {
            eventFolderFound?.Invoke(p_objOfficeFolder);
        }

        protected void OnProgressUpdate(ProgressUpdateEventArgs p_args)
        {
            eventProgress?.Invoke(p_args);
        }
        #endregion

        #region "Implementation of IDisposable pattern"
        /// <summary>
        /// To make sure that we do not call any garbage collection method again
        /// </summary>
        private bool disposedValue = false;
        
        void IDisposable.Dispose()
        {
            Dispose(true);
            // Finalization is suppressed because Dispose has already released the fields.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// To dispose of all the resources that have been loaded by the class
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            // A repeat Dispose call does nothing.
            if (!disposedValue)
            {
                if (disposing)
                {
                    // dispose the managed resources here
                    m_listSupportedFiles = null;
                }

                // release the unmanaged resources here
                m_SourcePath = null;
                m_listSupportedFiles = null;
                m_strDeflatedOOXMLPath = null;
                m_strReaderID = null;

                disposedValue = true;
            }
        }

        #endregion
    }
}
