/*
 * Extracts ZIP archives and builds them from a file or folder, each through a static call that
 * creates a private instance for that one operation. Extraction scans the archive byte by byte for
 * local file headers to list its entries. It then starts worker threads that take entries from the
 * shared list under a lock and inflate Deflate data or copy Stored data, while the caller waits on
 * a ManualResetEvent. Compression feeds the source through a SharpZipLib ZipOutputStream and
 * closes it to finish the archive. Progress runs 0–50 while scanning and from 50 while extracting;
 * most failures are logged and become a false result.
 */
using ICSharpCode.SharpZipLib.Zip;
using log4net;
using log4net.Config;
using log4net.Core;
using PrinoVex.Zip.SysZipUtils.CustomExceptions;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace PrinoVex.Zip.SysZipUtils
{
    /// <summary>
    /// Utility for Working with Zip Archives Programmatically.
    /// Supports both Compression and De-Compression.
    /// Uses Multi-threading and Index's exisitng Local Headers to extract files.
    /// </summary>
    public class SysZipUtility : ISysZipUtils, IDisposable
    {
        #region Member Variables

        /// <summary>
        /// Archive opened read-only during extraction. The scanning and header-reading methods all
        /// move this one stream's position, so they must run one after another on the calling
        /// thread; worker threads open their own streams instead.
        /// </summary>
        private FileStream m_fileSource;

        /// <summary>
        /// Target archive file created in compression mode; StartCompressionSequence closes it
        /// through m_zipOutputWriter, which is made its owner.
        /// </summary>
        private FileStream m_fileOutput;

        /// <summary>
        /// Reads the archive's little-endian header fields from m_fileSource. Methods mix its reads
        /// with direct Seek calls on the stream, and the two line up because ReadInt16 and
        /// ReadInt32 take exactly the bytes they return.
        /// </summary>
        private BinaryReader m_binarySourceReader;

        /// <summary>
        /// SharpZipLib writer that compresses each entry into m_fileOutput; InitializeFileStreams
        /// creates it at level 3.
        /// </summary>
        private ZipOutputStream m_zipOutputWriter;

        /// <summary>
        /// Created unsignalled; DecompressData blocks on it until a worker sets it.
        /// </summary>
        private ManualResetEvent m_manualResetEvent;
		
		/// <summary>
		/// Work queue shared by the extraction threads: each worker removes the first entry under a
		/// lock on this list, so each entry is handed to one thread.
		/// </summary>
		private List<ZipEntry> m_listZipEntries;

        /// <summary>
        /// Folder that extracted entries are written into, or in compression mode the full path of
        /// the archive being created.
        /// </summary>
        private string m_strOutputPath;

        /// <summary>
        /// Path of the archive to extract, or of the file or folder to compress; extraction workers
        /// reopen it to get streams of their own.
        /// </summary>
        private string m_strSourcePath;

        /// <summary>
        /// Entry count used for the extraction percentage in StartUnzipping. It is static, so every
        /// instance shares it and it holds the value set by the latest DecompressData call.
        /// </summary>
        private static int NumberOfFilesInArchive = 0;

        /// <summary>
        /// Entries handled so far: DecompressData resets it to zero, and a worker increments it
        /// after every entry, whether or not that entry was written.
        /// </summary>
        private static int NumberOfFilesProcessed = 0;

		/// <summary>
		/// log4net logger shared by all instances; nearly every catch block in the class writes the
		/// message and stack trace here instead of rethrowing.
		/// </summary>
		private static readonly ILog LogFile = LogManager.GetLogger(typeof(SysZipUtility));
		/// <summary>
		/// Starts as a no-op handler so OnProgressUpdate can invoke it without a null check. The
		/// lambda is private, so no subscriber can remove it and the delegate never becomes null.
		/// </summary>
		private static DeflateProgress s_deflateProgress = (int p_percentage) => { };

        /// <summary>
        /// Static progress event shared by every operation in the process. Extractions started
        /// through the static Decompress calls report to outside listeners through it.
        /// </summary>
        public static event DeflateProgress DeflateProgressChanged
        {
            // Adds a handler without a lock. It combines the handler with the delegate it last
            // read and stores the result only if no other thread has replaced the field in the
            // meantime; otherwise it retries with the newer value.
            add
            {
                DeflateProgress current;
                DeflateProgress original = s_deflateProgress;
                do
                {
                    current = original;
                    DeflateProgress combined = (DeflateProgress)Delegate.Combine(current, value);
                    original = Interlocked.CompareExchange(ref s_deflateProgress, combined, current);
                }
                while (original != current);
            }
            // Same retry loop as add, using Delegate.Remove; it repeats until the compare-and-swap
            // stores over the delegate it read.
            remove
            {
                DeflateProgress current;
                DeflateProgress original = s_deflateProgress;
                do
                {
                    current = original;
                    DeflateProgress combined = (DeflateProgress)Delegate.Remove(current, value);
                    original = Interlocked.CompareExchange(ref s_deflateProgress, combined, current);
                }
                while (original != current);
            }
        }



        /// <summary>
        /// Instance progress handlers. The field is null until someone subscribes, which is why
        /// OnProgressUpdate checks it.
        /// </summary>
        private ProgressPercent m_progressPercent;

        /// <summary>
        /// Per-instance progress event, raised through OnProgressUpdate on the instance doing the
        /// work.
        /// </summary>
        public event ProgressPercent eProgressPercent
        {
            // Same compare-and-swap loop as the static event, but over this instance's field.
            add
            {
                ProgressPercent current;
                ProgressPercent original = m_progressPercent;
                do
                {
                    current = original;
                    ProgressPercent combined = (ProgressPercent)Delegate.Combine(current, value);
                    original = Interlocked.CompareExchange(ref m_progressPercent, combined, current);
                }
                while (original != current);
            }
            remove
            {
                ProgressPercent current;
                ProgressPercent original = m_progressPercent;
                do
                {
                    current = original;
                    ProgressPercent combined = (ProgressPercent)Delegate.Remove(current, value);
                    original = Interlocked.CompareExchange(ref m_progressPercent, combined, current);
                }
                while (original != current);
            }
        }

        /// <summary>
        /// Need to kill the Decompression thread.
        /// </summary>
        public static bool StopDecompress { get; set; }

        /// <summary>
        /// Need to kill Compression thread.
        /// </summary>
        public static bool StopCompress { get; set; }

        /// <summary>
        /// Singleton Instance.
        /// </summary>
        public static SysZipUtility ZipUtils { get; set; }
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor for Decompress Operation.
        /// </summary>
        /// <param name="p_Mode"></param>
        /// <param name="p_strSourceFilePath"></param>
        private SysZipUtility(Configuration.MODE p_Mode, string p_strSourceFilePath)
        {
            // Both constructors create the event unsignalled whatever the mode, because
            // DecompressData waits on it.
            m_manualResetEvent = new ManualResetEvent(false);

            // Paths start empty so that a failure below leaves them non-null.
            m_strOutputPath = string.Empty;

            m_strSourcePath = string.Empty;

            // Any failure other than the two custom exceptions is logged and swallowed, so the
            // constructor can return an instance whose streams are still null. Later steps then
            // fail and log in turn, and the operation yields false.
            try
            {
                // Loads the log4net settings from the application configuration before anything is
                // logged.
                XmlConfigurator.Configure();
                if (p_Mode == Configuration.MODE.DEFLATE)
                {
                    // Opens the archive first, so a missing or locked file throws before the
                    // output folder below is deleted.
                    InitializeFileStreams(p_strSourceFilePath);

                    // Default extraction folder: the application base directory plus the archive
                    // name without its extension. For example, a base of C:\app\ and an archive at
                    // D:\in\photos.zip give C:\app\photos.
                    m_strOutputPath = AppDomain.CurrentDomain.BaseDirectory.ToString() + Path.GetFileNameWithoutExtension(p_strSourceFilePath);

                    m_strSourcePath = p_strSourceFilePath;

                    // A leftover folder of that name is deleted with everything in it, so each
                    // default extraction starts from an empty folder.
                    if (Directory.Exists(m_strOutputPath))
                    {
                        Directory.Delete(m_strOutputPath, true);
                    }

                }
                else if (p_Mode == Configuration.MODE.COMPRESS)
                {
                    m_strSourcePath = p_strSourceFilePath;

                    // Default archive path: the base directory plus the source's file name with
                    // its extension replaced by Common.ZIP_EXTENSION. A folder named reports
                    // therefore gives reports plus that extension.
                    m_strOutputPath = AppDomain.CurrentDomain.BaseDirectory.ToString() + Path.ChangeExtension(Path.GetFileName(m_strSourcePath), Common.ZIP_EXTENSION);

                    // Deletes any existing file at that path and opens the ZipOutputStream on a
                    // new one.
                    InitializeFileStreams(m_strOutputPath, p_strSourceFilePath);
                }
            }
            catch (FileDoesNotExistException)
            {
                // Missing or locked archives propagate to the static Decompress, which rethrows
                // them to its caller.
                throw;
            }
            catch (FileIsBeingAccessedException)
            {
                throw;
            }
            catch (FileNotFoundException f_fExp)
            {
                LogFile.Error(f_fExp.Message);
                LogFile.Error(f_fExp.StackTrace);
            }
            catch (Exception f_exp)
            {
                LogFile.Error(f_exp.Message);
                LogFile.Error(f_exp.StackTrace);
            }



        }

        /// <summary>
        /// Constructor for De-compression,user specifes output folder.
        /// </summary>
        /// <param name="p_Mode"></param>
        /// <param name="p_strSourceFilePath"></param>
        private SysZipUtility(Configuration.MODE p_Mode, string p_strSourceFilePath, string p_strOutputDirectory)
        {
            m_manualResetEvent = new ManualResetEvent(false);

            m_strOutputPath = string.Empty;

            m_strSourcePath = string.Empty;

            try
            {
                XmlConfigurator.Configure();
                if (p_Mode == Configuration.MODE.DEFLATE)
                {
                    InitializeFileStreams(p_strSourceFilePath);

                    // The chosen folder is not cleared. Existing files there are kept, and
                    // same-named ones are overwritten by FileMode.Create during extraction.
                    m_strOutputPath = p_strOutputDirectory;

                    m_strSourcePath = p_strSourceFilePath;

                }
                else if (p_Mode == Configuration.MODE.COMPRESS)
                {
                    // An existing folder means "write inside it", and the archive name comes from
                    // the source. For example, D:\out with source C:\data\reports gives
                    // D:\out\reports plus Common.ZIP_EXTENSION. Any other value is used as the
                    // archive's full path.
                    if (Directory.Exists(p_strOutputDirectory))
                    {
                        p_strOutputDirectory = Path.Combine(p_strOutputDirectory, Path.ChangeExtension(Path.GetFileName(p_strSourceFilePath), Common.ZIP_EXTENSION));
                    }

                    InitializeFileStreams(p_strOutputDirectory, p_strSourceFilePath);

                    m_strOutputPath = p_strOutputDirectory;

                    m_strSourcePath = p_strSourceFilePath;
                }
            }
            catch (FileNotFoundException f_fExp)
            {
                LogFile.Error(f_fExp.Message);
                LogFile.Error(f_fExp.StackTrace);
            }
            catch (FileDoesNotExistException)
            {
                throw;
            }
            catch (Exception f_exp)
            {
                // A FileIsBeingAccessedException has no handler of its own in this constructor, so
                // it lands here and is logged. Decompress then works with an instance that has no
                // open archive and returns false.
                LogFile.Error(f_exp.Message);
                LogFile.Error(f_exp.StackTrace);
            }



        }
        #endregion


        #region FileStream Initializers
        /// <summary>
        /// Opens the archive with FileShare.Read so the extraction workers can open it again at the
        /// same time, and wraps it in the BinaryReader.
        /// </summary>
        private void InitializeFileStreams(string p_strSourcePath)
        {
            try
            {
                if (File.Exists(p_strSourcePath))
                {
                    m_fileSource = new FileStream(
                        p_strSourcePath,
                        FileMode.Open,
                        FileAccess.Read,
                        FileShare.Read);

                    m_binarySourceReader = new BinaryReader(m_fileSource);
                   
                }
                else
                {
                    // A missing path becomes FileDoesNotExistException, which the matching catch
                    // below logs and rethrows.
                    throw new FileDoesNotExistException(Common.FileDoesNotExistMessage(p_strSourcePath));
                }
            }
            catch (NullReferenceException nRefExp)
            {
                LogFile.Error(nRefExp.StackTrace);
            }
            catch (FormatException fException)
            {
                LogFile.Error(fException.StackTrace);
            }
            catch (Exception fileBeingUsed) when (fileBeingUsed.Message.Contains(Common.FileBeingUsedExceptionMessage(p_strSourcePath)))
            {
                // An exception whose message contains the text that
                // Common.FileBeingUsedExceptionMessage builds for this path becomes
                // FileIsBeingAccessedException. This filtered handler comes before the
                // FileDoesNotExistException one, so every exception is tested against it first,
                // and a non-matching one falls through to the handlers below.
                throw new FileIsBeingAccessedException(fileBeingUsed.Message);
            }
            catch (FileDoesNotExistException fileMissing)
            {
                LogFile.Error(fileMissing.Message);
                LogFile.Error(fileMissing.StackTrace);

                throw;
            }
            catch (Exception f_eInitializeExp)
            {
                // Other errors are only logged, leaving m_fileSource or the reader null.
                LogFile.Error(f_eInitializeExp.Message);
                LogFile.Error(f_eInitializeExp);
            }
        }


        #endregion

        #region Decompression

        /// <summary>
        /// Decompress data from the archive.
        /// </summary>
        /// <returns></returns>
        private bool StartDecompressionSequence()
        {

            bool f_boolOperationStatus = false;

            List<ZipEntry> f_listZipEntries = null;

            try
            {
                // Runs the start and end signature checks, which log what they find; the salvage
                // scan below runs whatever their result.
                IsArchiveCorrupt();

                // Builds the entry list by scanning for local headers rather than reading the
                // central directory, so entries are found even when the end of the archive is
                // missing or damaged.
                SalvageEntriesFromArchive(ref f_listZipEntries);

                // Hands the list to the worker threads and blocks until one signals; a null list,
                // meaning nothing was found, gives false.
                f_boolOperationStatus = DecompressData(ref f_listZipEntries);

            }
            catch (Exception f_exp)
            {
                LogFile.Error(f_exp.Message);
                LogFile.Error(f_exp.StackTrace);
            }

            return f_boolOperationStatus;
        }

        /// <summary>
        /// Walks the archive from its start and tests every byte offset for a local header
        /// signature. It stops at the end-of-central-directory signature or near the end of the
        /// file. Each hit becomes a ZipEntry with its offset and parsed header. The list is created
        /// on the first hit, so it stays null when nothing is found, and StopDecompress ends the
        /// scan early, keeping whatever was collected.
        /// </summary>
        private void SalvageEntriesFromArchive(ref List<ZipEntry> p_listZipEntries)
        {
            try
            {
                m_fileSource.Seek(0, System.IO.SeekOrigin.Begin);

                int f_intSignature = -1;

                // The loop needs at least five bytes left, so it stops once four or fewer remain
                // and the last four-byte window is never read.
                while (m_fileSource.Position + 4 < m_fileSource.Length && f_intSignature != Common.EOCD_SIGNATURE)
                {
                    if (StopDecompress)
                    {
                        break;
                    }

                    f_intSignature = m_binarySourceReader.ReadInt32();

                    if (f_intSignature == Common.PK_SIGNATURE)
                    {
                        ZipEntry f_objZipEntry = new ZipEntry();

                        // The reader has already consumed the four signature bytes, so the header
                        // starts four bytes back.
                        f_objZipEntry.OffsetInArchive = m_fileSource.Position - 4;

                        // Leaves the stream just after the file name, at the start of the extra
                        // field.
                        f_objZipEntry.LocalHeader = ReadLocalFileHeader();
                        f_objZipEntry.LocalHeader.ZipLocalHeaderSignature = f_intSignature;

                        // End of this entry's data: position 100, extra field 4 and compressed
                        // size 50 give 154. Sizes read as negative by the signed reads, or a zero
                        // total, fail the first test below.
                        long f_longDataEnd = m_fileSource.Position + f_objZipEntry.LocalHeader.ExtraFieldLength + f_objZipEntry.LocalHeader.CompressedSize;

                        //Skip the entry's data when its header places it inside the archive; otherwise keep scanning byte by byte.
                        if (f_longDataEnd > m_fileSource.Position && f_longDataEnd <= m_fileSource.Length)
                        {
                            m_fileSource.Seek(f_objZipEntry.LocalHeader.ExtraFieldLength, System.IO.SeekOrigin.Current);
                            m_fileSource.Seek(f_objZipEntry.LocalHeader.CompressedSize, System.IO.SeekOrigin.Current);
                        }

                        if (p_listZipEntries == null)
                        {
                            p_listZipEntries = new List<ZipEntry>();
                        }

                        // An entry that compares equal to one already listed is not added again.
                        if (!(p_listZipEntries.Contains(f_objZipEntry)))
                        {
                            p_listZipEntries.Add(f_objZipEntry);
                        }

                    }

                    // Maps the scan to 0–50: (pos*200+len)/(len*2) is pos*100/len rounded half up,
                    // which is then halved. A 1000-byte file at position 500 gives 101000/2000 =
                    // 50, then 25.
                    int f_intProgressPercentage = (int)((m_fileSource.Position * 200 + m_fileSource.Length) / (m_fileSource.Length * 2) / 2);

                    this.OnProgressUpdate(f_intProgressPercentage);

                    // Steps back three bytes so the next ReadInt32 starts one byte after the
                    // previous one, which makes the search test every offset. After a skipped
                    // entry, the scan resumes three bytes before that entry's data end.
                    m_fileSource.Seek(-3, System.IO.SeekOrigin.Current);
                }




            }
            catch (Exception f_exp)
            {
                LogFile.Error(f_exp.Message);
                LogFile.Error(f_exp.StackTrace);
            }

        }

        /// <summary>
        /// Reads the 26 bytes that follow a local header signature in ZIP field order, then the
        /// file name, and leaves the stream at the extra field. The name is decoded with the
        /// encoding that StringCodec picks from the general purpose flag. If a read fails, the
        /// partly filled header is still returned.
        /// </summary>
        private ZipLocalHeader ReadLocalFileHeader()
        {
            ZipLocalHeader f_objHeader = new ZipLocalHeader();
            try
            {
                f_objHeader.Version = m_binarySourceReader.ReadInt16();
                f_objHeader.GeneralPurposeFlag = m_binarySourceReader.ReadInt16();
                f_objHeader.CompressionMethod = m_binarySourceReader.ReadInt16();
                f_objHeader.LastModificationTime = m_binarySourceReader.ReadInt16();
                f_objHeader.LastModificationDate = m_binarySourceReader.ReadInt16();
                f_objHeader.CRC = m_binarySourceReader.ReadInt32();
                f_objHeader.CompressedSize = m_binarySourceReader.ReadInt32();
                f_objHeader.UncompressedSize = m_binarySourceReader.ReadInt32();
                f_objHeader.FileNameLength = m_binarySourceReader.ReadInt16();
                f_objHeader.ExtraFieldLength = m_binarySourceReader.ReadInt16();

                if (f_objHeader.FileNameLength > 0)
                {
                    byte[] buffer = new byte[f_objHeader.FileNameLength];

                    m_binarySourceReader.Read(buffer, 0, f_objHeader.FileNameLength);

                    f_objHeader.FileName = StringCodec.Default.ZipInputEncoding(f_objHeader.GeneralPurposeFlag).GetString(buffer);

                }
            }
            catch (Exception f_fExp)
            {
                LogFile.Error(f_fExp.Message);
                LogFile.Error(f_fExp.StackTrace);
            }
            return f_objHeader;

        }

        /// <summary>
        /// Begin reading metadata from the archive.
        /// </summary>
        /// <param name="p_listZipEntries">Local header entries read from the archive.</param>
        /// <returns>True/False => Success/Failure</returns>
        private bool ReadMetaDataFromArchive(ref List<ZipEntry> p_listZipEntries)
        {

            // Cross-checks the central directory against the local headers. It reads the directory
            // listing, then the local headers in order from the start, and compares them. For
            // directory records whose offset matched no local header, it reads a header at that
            // offset and adds it. The comparison runs only when both lists are non-empty.
            bool f_boolOperationStatus = false;

            List<CentralDirectoryFileHeader> f_listCDRecords = null;

            try
            {
                // This status is replaced by the next call's result, so the local-header read
                // alone decides whether the checks below run.
                f_boolOperationStatus = GenerateFileListingsFromCentralDirectory(ref f_listCDRecords);

                f_boolOperationStatus = ReadLocalFileHeadersFromArchive(ref p_listZipEntries);

                if (f_boolOperationStatus && f_listCDRecords?.Count > 0)
                {
                    if (p_listZipEntries?.Count > 0)
                    {
                        List<CentralDirectoryFileHeader> f_listMissingLocalHeaders = null;

                        f_boolOperationStatus = VerifyIntegrityOfArchive(f_listCDRecords, p_listZipEntries, out f_listMissingLocalHeaders);

                        if (f_boolOperationStatus && f_listMissingLocalHeaders?.Count > 0)
                        {
                            f_boolOperationStatus = CreateEntriesForMissingLocalHeaders(ref p_listZipEntries, ref f_listMissingLocalHeaders);
                        }
                    }
                }


            }
            catch (Exception f_fExp)
            {
                LogFile.Error(f_fExp.Message);
                LogFile.Error(f_fExp.StackTrace);
            }

            return f_boolOperationStatus;

        }

        /// <summary>
        /// Matches each central directory record to the local entry at the same offset and compares
        /// their metadata. Records with no entry at their offset are collected in
        /// p_listMissingLocalHeaders, which stays null when every record matched; a mismatch is
        /// logged but not collected. StopDecompress returns false at once.
        /// </summary>
        private bool VerifyIntegrityOfArchive(List<CentralDirectoryFileHeader> p_listCDRecords, List<ZipEntry> p_listLocalHeaders, out List<CentralDirectoryFileHeader> p_listMissingLocalHeaders)
        {

            bool f_boolOperationStatus = false;
            p_listMissingLocalHeaders = null;
            try
            {
                foreach (CentralDirectoryFileHeader loop_CDHeader in p_listCDRecords)
                {
                    if (StopDecompress)
                    {
                        return false;
                    }

                    try
                    {
                        // First throws InvalidOperationException when no entry has this offset,
                        // and the filtered catch below turns that into a missing-header record.
                        ZipEntry f_objZipEntry = p_listLocalHeaders.Where(f_objEntry => f_objEntry.OffsetInArchive == loop_CDHeader.OffsetOfLocalHeader).First();
                        f_boolOperationStatus = IsMetaDataConsistent(f_objZipEntry.LocalHeader, loop_CDHeader);
                        if (!f_boolOperationStatus)
                        {
                            LogFile.Error("Archive Integrity Check Failed : Following Local Headers");
                        }

                    }
                    catch (KeyNotFoundException kExp)
                    {
                        LogFile.Error(kExp.Message);
                        LogFile.Error("Error On Record : " + loop_CDHeader.FileName);
                        LogFile.Error(kExp.StackTrace);
                        continue;
                    }
                    catch (System.InvalidOperationException invalid) when (invalid.Message.Contains(Common.SEQUENCE_NO_ELEMENTS_EXCEPTION))
                    {
                        // The match is made on message text, so only the no-elements case from
                        // First counts as a missing header; other failures are logged and the loop
                        // moves on.
                        if (p_listMissingLocalHeaders == null)
                        {
                            p_listMissingLocalHeaders = new List<CentralDirectoryFileHeader>();
                        }

                        p_listMissingLocalHeaders?.Add(loop_CDHeader);
                    }
                    catch (Exception fExp)
                    {
                        LogFile.Error(fExp.Message);
                        LogFile.Error(fExp.StackTrace);
                        continue;
                    }
                }
            }
            catch (NullReferenceException fExp)
            {
                LogFile.Error(fExp.Message);
                LogFile.Error(fExp.StackTrace);
            }
            catch (Exception fExp)
            {
                LogFile.Error(fExp.Message);
                LogFile.Error(fExp.StackTrace);
            }


            return f_boolOperationStatus;
        }
        /// <summary>
        /// Compares the local header with its central directory record on four fields: version
        /// needed, file name, compressed size and uncompressed size. CRC, flags, method and dates
        /// are not compared. Any difference, or an exception, gives false.
        /// </summary>
        private bool IsMetaDataConsistent(ZipLocalHeader p_LocalHeader, CentralDirectoryFileHeader p_CDRecord)
        {
            bool f_boolOperationStatus = false;
            try
            {
                if (p_LocalHeader.Version == p_CDRecord.VersionNeededToDecompress &&
                    p_LocalHeader.FileName == p_CDRecord.FileName &&
                    p_LocalHeader.CompressedSize == p_CDRecord.CompressedSize &&
                    p_LocalHeader.UncompressedSize == p_CDRecord.UncompressedSize)
                {
                    f_boolOperationStatus = true;
                }
            }
            catch (NullReferenceException f_exp)
            {
                LogFile.Error(f_exp.Message);
                LogFile.Error(f_exp.StackTrace);
            }
            catch (Exception f_exp)
            {
                LogFile.Error(f_exp.Message);
                LogFile.Error(f_exp.StackTrace);
            }

            return f_boolOperationStatus;
        }
        /// <summary>
        /// Rebuilds an entry for each central directory record that had no local header, reading
        /// the header at the record's offset. It returns true only when every record was processed.
        /// StopDecompress or an exception gives false, and entries added before that point stay in
        /// the list.
        /// </summary>
        private bool CreateEntriesForMissingLocalHeaders(ref List<ZipEntry> p_listLocalHeaders, ref List<CentralDirectoryFileHeader> p_listMissingLocalHeaders)
        {
            bool f_boolOperationStatus = false;
            try
            {
                foreach (var f_CDHeader in p_listMissingLocalHeaders)
                {
                    if (StopDecompress)
                    {
                        return false;
                    }

                    long f_longOffset = f_CDHeader.OffsetOfLocalHeader;
                    ZipEntry f_objZipEntry = ReadCorruptedLocalHeaders(f_longOffset);

                    if (p_listLocalHeaders.Contains(f_objZipEntry) == false)
                    {
                        p_listLocalHeaders.Add(f_objZipEntry);
                    }

                }
                f_boolOperationStatus = true;
            }
            catch (Exception f_exp)
            {
                LogFile.Error(f_exp.Message);
                LogFile.Error(f_exp.StackTrace);
            }

            return f_boolOperationStatus;

        }


        /// <summary>
        /// Reads a local header at a known offset and then seeks past its extra field and data,
        /// leaving the stream at the next entry. If any read fails, the returned entry keeps
        /// whatever was filled in by then.
        /// </summary>
        private ZipEntry ReadCorruptedLocalHeaders(long p_longOffset)
        {
            ZipEntry f_objZipEntry = new ZipEntry();
            try
            {
                m_fileSource.Seek(p_longOffset, System.IO.SeekOrigin.Begin);

                f_objZipEntry.OffsetInArchive = m_fileSource.Position;

                ZipLocalHeader f_objHeader = new ZipLocalHeader();

                f_objHeader.ZipLocalHeaderSignature = Common.PK_SIGNATURE;

                // The four bytes at the offset are read but not compared; the header's signature
                // field was set to Common.PK_SIGNATURE just above instead.
                int signature = m_binarySourceReader.ReadInt32();

                f_objHeader.Version = m_binarySourceReader.ReadInt16();

                f_objHeader.GeneralPurposeFlag = m_binarySourceReader.ReadInt16();

                f_objHeader.CompressionMethod = m_binarySourceReader.ReadInt16();

                f_objHeader.LastModificationTime = m_binarySourceReader.ReadInt16();

                f_objHeader.LastModificationDate = m_binarySourceReader.ReadInt16();

                f_objHeader.CRC = m_binarySourceReader.ReadInt32();

                f_objHeader.CompressedSize = m_binarySourceReader.ReadInt32();

                f_objHeader.UncompressedSize = m_binarySourceReader.ReadInt32();

                f_objHeader.FileNameLength = m_binarySourceReader.ReadInt16();

                f_objHeader.ExtraFieldLength = m_binarySourceReader.ReadInt16();

                if (f_objHeader.FileNameLength > 0)
                {
                    byte[] buffer = new byte[f_objHeader.FileNameLength];

                    m_binarySourceReader.Read(buffer, 0, f_objHeader.FileNameLength);

                    f_objHeader.FileName = StringCodec.Default.ZipInputEncoding(f_objHeader.GeneralPurposeFlag).GetString(buffer);

                }

                f_objZipEntry.LocalHeader = f_objHeader;

                m_fileSource.Seek(f_objHeader.ExtraFieldLength, System.IO.SeekOrigin.Current);

                m_fileSource.Seek(f_objHeader.CompressedSize, System.IO.SeekOrigin.Current);

            }
            catch (Exception f_exp)
            {
                LogFile.Error(f_exp.Message);
                LogFile.Error(f_exp.StackTrace);
            }

            return f_objZipEntry;

        }
        /// <summary>
        /// Reads local headers one after another from the start, expecting each entry's data to be
        /// followed directly by the next signature. On a non-matching signature it moves on four
        /// bytes, and it stops only at a central directory header signature. Reaching the end first
        /// raises EndOfStreamException, caught below, so the method returns false with the entries
        /// gathered so far. Any list passed in is replaced.
        /// </summary>
        private bool ReadLocalFileHeadersFromArchive(ref List<ZipEntry> p_listZipEntries)
        {

            bool f_boolOperationStatus = false;

            p_listZipEntries = new List<ZipEntry>();

            try
            {

                m_fileSource.Seek(0, System.IO.SeekOrigin.Begin);

                int f_intSignature = -1;

                while (f_intSignature != Common.CDFILEHEADER)
                {
                    if (StopDecompress)
                    {
                        return false;
                    }

                    f_intSignature = m_binarySourceReader.ReadInt32();

                    if (f_intSignature == Common.PK_SIGNATURE)
                    {
                        ZipEntry f_objZipEntry = new ZipEntry();

                        f_objZipEntry.OffsetInArchive = m_fileSource.Position - 4;

                        ZipLocalHeader f_objHeader = new ZipLocalHeader();

                        f_objHeader.ZipLocalHeaderSignature = f_intSignature;

                        f_objHeader.Version = m_binarySourceReader.ReadInt16();

                        f_objHeader.GeneralPurposeFlag = m_binarySourceReader.ReadInt16();

                        f_objHeader.CompressionMethod = m_binarySourceReader.ReadInt16();

                        f_objHeader.LastModificationTime = m_binarySourceReader.ReadInt16();

                        f_objHeader.LastModificationDate = m_binarySourceReader.ReadInt16();

                        f_objHeader.CRC = m_binarySourceReader.ReadInt32();

                        f_objHeader.CompressedSize = m_binarySourceReader.ReadInt32();

                        f_objHeader.UncompressedSize = m_binarySourceReader.ReadInt32();

                        f_objHeader.FileNameLength = m_binarySourceReader.ReadInt16();

                        f_objHeader.ExtraFieldLength = m_binarySourceReader.ReadInt16();

                        if (f_objHeader.FileNameLength > 0)
                        {
                            byte[] buffer = new byte[f_objHeader.FileNameLength];

                            m_binarySourceReader.Read(buffer, 0, f_objHeader.FileNameLength);

                            f_objHeader.FileName = StringCodec.Default.ZipInputEncoding(f_objHeader.GeneralPurposeFlag).GetString(buffer);

                        }

                        f_objZipEntry.LocalHeader = f_objHeader;

                        m_fileSource.Seek(f_objHeader.ExtraFieldLength, System.IO.SeekOrigin.Current);

                        m_fileSource.Seek(f_objHeader.CompressedSize, System.IO.SeekOrigin.Current);

                        if (p_listZipEntries.Contains(f_objZipEntry) == false)
                        {
                            p_listZipEntries.Add(f_objZipEntry);
                        }

                    }
                }
                // Reached only when the central directory signature was found.
                f_boolOperationStatus = true;
            }
            catch (NullReferenceException f_exp)
            {
                LogFile.Error(f_exp.Message);
                LogFile.Error(f_exp.StackTrace);
            }
            catch (EndOfStreamException f_exp)
            {
                LogFile.Error(f_exp.Message);
                LogFile.Error(f_exp.StackTrace);
            }
            catch (Exception f_exp)
            {
                LogFile.Error(f_exp.Message);
                LogFile.Error(f_exp.StackTrace);
            }


            return f_boolOperationStatus;

        }

        /// <summary>
        /// Returns true when the archive looks well formed: a local header signature in its first
        /// four bytes and an end-of-central-directory signature at the fixed end position. The end
        /// check runs only when the start check passed.
        /// </summary>
        private bool IsArchiveCorrupt()
        {

            bool f_boolOperationStatus = false;

            try
            {
                f_boolOperationStatus = ValidatePKSignatureAtArchiveStart();
                if (f_boolOperationStatus == true)
                {
                    f_boolOperationStatus = IsCentralDirectoryPresent();
                }
            }
            catch (EndOfStreamException f_exp)
            {
                LogFile.Error(f_exp);
            }
            catch (Exception f_exp)
            {
                LogFile.Error(f_exp.Message);
                LogFile.Error(f_exp.StackTrace);
            }

            return f_boolOperationStatus;
        }

        private bool ValidatePKSignatureAtArchiveStart()
        {
            bool f_boolOperationStatus = false;
            try
            {
                int f_intPKSig = 0;

                m_fileSource.Seek(0, System.IO.SeekOrigin.Begin);
                // A file shorter than four bytes is never read, so the signature stays 0 and the
                // result is false.
                if (m_fileSource.Length >= 4)
                {
                    f_intPKSig = m_binarySourceReader.ReadInt32();
                }

                if (f_intPKSig == Common.PK_SIGNATURE)
                {
                    f_boolOperationStatus = true;
                }

            }
            catch (NullReferenceException f_exp)
            {
                LogFile.Error(f_exp.Message);
                LogFile.Error(f_exp.StackTrace);
            }
            catch (EndOfStreamException f_exp)
            {
                LogFile.Error(f_exp.Message);
                LogFile.Error(f_exp.StackTrace);
            }
            catch (Exception f_exp)
            {
                LogFile.Error(f_exp.Message);
                LogFile.Error(f_exp.StackTrace);
            }

            return f_boolOperationStatus;
        }

        /// <summary>
        /// Returns true whenever the end record's signature is found, even if reading the directory
        /// records then fails. Without an end record, the caller's list is left as it was.
        /// </summary>
        private bool GenerateFileListingsFromCentralDirectory(ref List<CentralDirectoryFileHeader> p_listCentralDirectoryEntries)
        {
            bool f_boolOperationStatus = false;

            try
            {
                f_boolOperationStatus = IsCentralDirectoryPresent();

                if (f_boolOperationStatus)
                {
                    // This must follow IsCentralDirectoryPresent directly, because the end record
                    // reader steps back from the position that check leaves.
                    EndOfCentralDirectoryRecord f_objEOCD = ReadEndOfCentralDirectoryRecord();
                    if (f_objEOCD != null)
                    {
                        p_listCentralDirectoryEntries = ReadCentralDirectory(f_objEOCD.OffsetToCd, f_objEOCD.TotalNumberOfCdRecords);
                    }
                    f_boolOperationStatus = true;
                }
            }
            catch (Exception f_exp)
            {
                LogFile.Error(f_exp.Message);
                LogFile.Error(f_exp.StackTrace);
            }

            return f_boolOperationStatus;
        }


        /// <summary>
        /// Looks in one place only: EOCD_LENGTH bytes before the end of the file, so an end record
        /// anywhere else is not found. A file shorter than that makes the seek throw an
        /// IOException, which is logged here and gives false. On success the stream sits just after
        /// the signature.
        /// </summary>
        private bool IsCentralDirectoryPresent()
        {
            bool f_boolOperationStatus = false;
            try
            {
                m_fileSource.Seek(-Common.EOCD_LENGTH, SeekOrigin.End);
                int EOCD_Signature = m_binarySourceReader.ReadInt32();
                if (EOCD_Signature == Common.EOCD_SIGNATURE)
                {
                    f_boolOperationStatus = true;
                }

            }
            catch (System.IO.EndOfStreamException eofExp)
            {
                LogFile.Error(eofExp.Message);
                LogFile.Error(eofExp.StackTrace);
            }
            catch (System.IO.IOException ioExp)
            {
                LogFile.Error(ioExp.Message);
                LogFile.Error(ioExp.StackTrace);
            }
            catch (System.Exception exp)
            {
                LogFile.Error(exp.Message);
                LogFile.Error(exp.StackTrace);
            }

            return f_boolOperationStatus;
        }
        /// <summary>
        /// Precondition: the stream is just past the end record's signature, as
        /// IsCentralDirectoryPresent leaves it. Stepping back four bytes rereads that signature,
        /// and the fields follow in ZIP order, with record counts as signed 16-bit values and the
        /// size and offset as signed 32-bit values. If a read fails, the partly filled record is
        /// returned rather than null.
        /// </summary>
        private EndOfCentralDirectoryRecord ReadEndOfCentralDirectoryRecord()
        {
            EndOfCentralDirectoryRecord f_objEOCDRecord = null;

            try
            {
                m_fileSource.Seek(-4, SeekOrigin.Current);

                f_objEOCDRecord = new EndOfCentralDirectoryRecord();

                f_objEOCDRecord.Signature = m_binarySourceReader.ReadInt32();

                f_objEOCDRecord.DiskNumber = m_binarySourceReader.ReadInt16();

                f_objEOCDRecord.CdStartsOnDisk = m_binarySourceReader.ReadInt16();

                f_objEOCDRecord.NumberOfCdRecordsOnDisk = m_binarySourceReader.ReadInt16();

                f_objEOCDRecord.TotalNumberOfCdRecords = m_binarySourceReader.ReadInt16();

                f_objEOCDRecord.SizeOfCD = m_binarySourceReader.ReadInt32();

                f_objEOCDRecord.OffsetToCd = m_binarySourceReader.ReadInt32();

                f_objEOCDRecord.CommentLength = m_binarySourceReader.ReadInt16();

                if (f_objEOCDRecord.CommentLength > 0)
                {
                    byte[] buffer = new byte[f_objEOCDRecord.CommentLength];

                    if (m_binarySourceReader.Read(buffer, 0, f_objEOCDRecord.CommentLength) > 0)
                    {
                        // The archive comment is decoded as ASCII regardless of the general
                        // purpose flag.
                        f_objEOCDRecord.Comment = Encoding.ASCII.GetString(buffer);
                    }

                }
            }
            catch (EndOfStreamException eofExp)
            {
                LogFile.Error(eofExp.Message);
                LogFile.Error(eofExp.StackTrace);
            }
            catch (IOException ioExp)
            {
                LogFile.Error(ioExp.Message);
                LogFile.Error(ioExp.StackTrace);
            }
            catch (Exception exp)
            {
                LogFile.Error(exp.Message);
                LogFile.Error(exp.StackTrace);
            }

            return f_objEOCDRecord;
        }


        /// <summary>
        /// Seeks to the directory's offset and reads up to p_shortTotalNumberOfRecords records. A
        /// position without the central directory header signature adds nothing and consumes only
        /// those four bytes. Returns null when StopDecompress is set, and after an exception
        /// returns the records read so far.
        /// </summary>
        private List<CentralDirectoryFileHeader> ReadCentralDirectory(int p_intOffsetToCD, short p_shortTotalNumberOfRecords)
        {

            List<CentralDirectoryFileHeader> f_listCDRecords = new List<CentralDirectoryFileHeader>();

            try
            {
                m_fileSource.Seek(p_intOffsetToCD, SeekOrigin.Begin);

                for (int i = 0; i < p_shortTotalNumberOfRecords; i++)
                {
                    if (StopDecompress)
                    {
                        return null;
                    }

                    int f_intCDSIG = m_binarySourceReader.ReadInt32();

                    if (IsCentralDirectoryFileHeader(f_intCDSIG))
                    {

                        CentralDirectoryFileHeader f_objCDRecord = new CentralDirectoryFileHeader();

                        f_objCDRecord.Signature = f_intCDSIG;

                        // After the signature come 42 bytes of fixed fields in ZIP order, followed
                        // by the name, extra field and comment whose lengths they give.
                        f_objCDRecord.VersionUsedToCompress = m_binarySourceReader.ReadInt16();

                        f_objCDRecord.VersionNeededToDecompress = m_binarySourceReader.ReadInt16();

                        f_objCDRecord.GeneralPurposeFlag = m_binarySourceReader.ReadInt16();

                        f_objCDRecord.CompressionMethod = m_binarySourceReader.ReadInt16();

                        f_objCDRecord.LastModificationTime = m_binarySourceReader.ReadInt16();

                        f_objCDRecord.LastModificationDate = m_binarySourceReader.ReadInt16();

                        f_objCDRecord.CRC = m_binarySourceReader.ReadInt32();

                        f_objCDRecord.CompressedSize = m_binarySourceReader.ReadInt32();

                        f_objCDRecord.UncompressedSize = m_binarySourceReader.ReadInt32();

                        f_objCDRecord.FileNameLength = m_binarySourceReader.ReadInt16();

                        f_objCDRecord.ExtraFieldLength = m_binarySourceReader.ReadInt16();

                        f_objCDRecord.FileCommentLength = m_binarySourceReader.ReadInt16();

                        f_objCDRecord.DiskNumberOnWhichFileStarts = m_binarySourceReader.ReadInt16();

                        f_objCDRecord.InternalAttributes = m_binarySourceReader.ReadInt16();

                        f_objCDRecord.ExternalAttributes = m_binarySourceReader.ReadInt32();

                        f_objCDRecord.OffsetOfLocalHeader = m_binarySourceReader.ReadInt32();

                        if (f_objCDRecord.FileNameLength > 0)
                        {
                            byte[] buffer = new byte[f_objCDRecord.FileNameLength];

                            if (m_binarySourceReader.Read(buffer, 0, f_objCDRecord.FileNameLength) > 0)
                            {
                                f_objCDRecord.FileName = StringCodec.Default.ZipInputEncoding(f_objCDRecord.GeneralPurposeFlag).GetString(buffer);
                            }

                        }

                        // The extra field is kept as raw bytes and not parsed.
                        if (f_objCDRecord.ExtraFieldLength > 0)
                        {
                            byte[] buffer = new byte[f_objCDRecord.ExtraFieldLength];

                            if (m_binarySourceReader.Read(buffer, 0, f_objCDRecord.ExtraFieldLength) > 0)
                            {
                                f_objCDRecord.ExtraFields = buffer;
                            }
                        }

                        if (f_objCDRecord.FileCommentLength > 0)
                        {
                            byte[] buffer = new byte[f_objCDRecord.FileCommentLength];

                            if (m_binarySourceReader.Read(buffer, 0, f_objCDRecord.FileCommentLength) > 0)
                            {
                                f_objCDRecord.FileComment = Encoding.ASCII.GetString(buffer);
                            }
                        }

                        f_listCDRecords.Add(f_objCDRecord);

                    }

                }

            }
            catch (NullReferenceException nRExp)
            {
                LogFile.Error(nRExp.Message);
                LogFile.Error(nRExp.StackTrace);

            }
            catch (Exception exp)
            {
                LogFile.Error(exp.Message);
                LogFile.Error(exp.StackTrace);

            }

            return f_listCDRecords;
        }

        /// <summary>
        /// Plain equality with Common.CDFILEHEADER.
        /// </summary>
        private bool IsCentralDirectoryFileHeader(int p_intMagicNumber)
        {
            bool f_boolOperationStatus = false;

            if (p_intMagicNumber == Common.CDFILEHEADER)
            {
                f_boolOperationStatus = true;
            }

            return f_boolOperationStatus;
        }
        #endregion


        #region Compression

        /// <summary>
        /// Initialize FileStreams for the Input,Archive.
        /// </summary>
        /// <param name="p_strOutputPath"></param>
        /// <param name="p_strSourceFilePath"></param>
        private void InitializeFileStreams(string p_strOutputPath, string p_strSourceFilePath)
        {
            try
            {
                // An existing file at the target path is deleted first, so compression always
                // writes a new archive.
                if (File.Exists(p_strOutputPath))
                {
                    File.Delete(p_strOutputPath);
                }

                m_fileOutput = File.Create(p_strOutputPath);

                // StartCompressionSequence later marks the writer as the stream's owner, so
                // closing the writer also closes m_fileOutput.
                m_zipOutputWriter = new ZipOutputStream(m_fileOutput);

                // Level 3 on SharpZipLib's 0–9 scale.
                m_zipOutputWriter.SetLevel(3);

            }
            catch (NullReferenceException nullReferenceExp)
            {
                LogFile.Error(nullReferenceExp.Message);
                LogFile.Error(nullReferenceExp.StackTrace);
            }
            catch (Exception exp)
            {
                // After any failure the writer stays null. The first PutNextEntry then throws, the
                // error is logged, and compression returns false.
                LogFile.Error(exp.Message);
                LogFile.Error(exp.StackTrace);
            }
        }


        /// <summary>
        /// True for anything that is not a directory. A missing path makes GetAttributes throw,
        /// which is logged and gives false, so CompressData treats the path as a folder and
        /// ProcessDirectory then fails on it.
        /// </summary>
        private bool IsSourceAFile(string p_strSource)
        {
            bool f_boolOperationStatus = false;
            try
            {

                FileAttributes attribute = File.GetAttributes(p_strSource);
                if ((attribute & FileAttributes.Directory) != FileAttributes.Directory)
                {
                    f_boolOperationStatus = true;
                }
            }
            catch (Exception f_exp)
            {
                LogFile.Error(f_exp.Message);
                LogFile.Error(f_exp.StackTrace);
            }

            return f_boolOperationStatus;
        }

        /// <summary>
        /// Compress the contents of a file/directory.
        /// </summary>
        /// <returns></returns>
        private bool StartCompressionSequence()
        {
            bool f_boolOperationStatus = false;

            try
            {
                f_boolOperationStatus = CompressData(m_strSourcePath);

                // Makes closing the writer close m_fileOutput too. Close also finishes the archive
                // by writing its central directory, and it runs after any outcome of CompressData.
                m_zipOutputWriter.IsStreamOwner = true;

                m_zipOutputWriter.Close();
            }
            catch (Exception f_exp)
            {
                LogFile.Error(f_exp.Message);
                LogFile.Error(f_exp.StackTrace);
            }

            return f_boolOperationStatus;

        }

        /// <summary>
        /// Starts De-Compressing Process.
        /// Starts a worker thread that processes the local headers.
        /// </summary>
        /// <param name="p_ZipEntries">List of Local Headers.</param>
        /// <returns>True/False</returns>
        private bool DecompressData(ref List<ZipEntry> p_ZipEntries)
        {

            bool f_boolOperationStatus = false;

            try
            {
                // A null list, left by a scan that found nothing, returns false without starting
                // any threads.
                if (p_ZipEntries == null)
                {
                    return false;
                }

                // Workers read this field, so it must be set before any thread starts; they shrink
                // the very list object the caller passed.
                m_listZipEntries = p_ZipEntries;

                //Assigning these to static member variables for progress indication.
                NumberOfFilesInArchive = p_ZipEntries.Count;

                NumberOfFilesProcessed = 0;

                //non-agressive threading model.
                for (int i = 1; i <= Configuration.MAX_NUMBER_OF_DECOMPRESSION_THREADS; i++)
                {
                    // Each worker runs StartUnzipping on this instance and competes for entries in
                    // the shared list; Configuration.MAX_NUMBER_OF_DECOMPRESSION_THREADS sets how
                    // many start.
                    Thread f_threadWorker = new Thread(new ThreadStart(this.StartUnzipping));

                    // Names are Common.ThreadIdentifier followed by 1, 2 and so on, so the threads
                    // can be told apart.
                    f_threadWorker.Name = Common.ThreadIdentifier + i.ToString();

                    f_threadWorker.Start();
                }

                // Blocks until a worker calls Set, which a worker does when it finds the list
                // empty or leaves through an exception.
                m_manualResetEvent.WaitOne();



                // True means the workers were started and one signalled; failures of single
                // entries are logged by the workers and not reported here.
                f_boolOperationStatus = true;
            }
            catch (Exception f_exp)
            {
                LogFile.Error(f_exp.Message);
                LogFile.Error(f_exp.StackTrace);
            }

            return f_boolOperationStatus;
        }


        /// <summary>
        /// Threaded De-compression function.Managed.
        /// Designed to handle both 'Deflate & Store' Compression Methods.
        /// </summary>
        public void StartUnzipping()
        {
            // Worker loop that takes entries until the shared list is empty, writes each according
            // to its compression method, reports progress, and finally signals m_manualResetEvent.
            // Entries that fail are logged inside the helpers and still counted.
            try
            {
                while (m_listZipEntries.Count > 0)
                {

                    ZipEntry f_objEntry = null;

                    FileStream f_streamZippedSource = null;

                    DeflateStream f_deflateSource = null;

                    FileStream f_streamOutput = null;

                    // Taking and removing the first entry under one lock ensures no two workers
                    // get the same entry.
                    lock (m_listZipEntries)
                    {
                        f_objEntry = m_listZipEntries.First();

                        m_listZipEntries.Remove(f_objEntry);
                    }


                    // Method 8 is Deflate in the ZIP format, so the data is inflated through a
                    // DeflateStream.
                    if (f_objEntry.LocalHeader.CompressionMethod == 8)
                    {
                        GetOutputStream(ref f_streamZippedSource, ref f_deflateSource, ref f_streamOutput, ref f_objEntry);

                        // A helper returns with a null stream when the entry's path would land
                        // outside the output folder or a stream could not be opened; the archive
                        // stream, if it was opened, is closed instead.
                        if (f_streamOutput != null && f_streamZippedSource != null && f_deflateSource != null)
                        {
                            WriteDataToDestination(ref f_streamZippedSource, ref f_deflateSource, ref f_streamOutput, f_objEntry);
                        }
                        else
                        {
                            f_streamZippedSource?.Close();
                        }
                    }
                    else if (f_objEntry.LocalHeader.CompressionMethod == 0)
                    {
                        // Method 0 is Stored, so the bytes are copied as they are. Any other
                        // method is skipped but still counts toward progress.
                        GetOutputStream(ref f_streamZippedSource, ref f_streamOutput, ref f_objEntry);

                        if (f_streamOutput != null && f_streamZippedSource != null)
                        {
                            WriteDataToDestination(ref f_streamZippedSource, ref f_streamOutput, f_objEntry);
                        }
                        else
                        {
                            f_streamZippedSource?.Close();
                        }

                    }


                    // Adds up to 25 points on top of 50. The formula is processed*100/total
                    // rounded half up, divided by 4, using the count before this entry is added.
                    // With 4 entries and 2 processed before it: (400+4)/8 = 50, /4 = 12, reported
                    // as 62.
                    int percent = ((NumberOfFilesProcessed++ * 200) + NumberOfFilesInArchive) / (NumberOfFilesInArchive * 2) / 4;

                    this.OnProgressUpdate(50 + percent);

                }

                // A manual-reset event stays set, so later Set calls from other workers change
                // nothing.
                m_manualResetEvent.Set(); //'Signal for Main Thread to continue.

            }
            catch (Exception f_exp)
            {
                // Signalled here as well, so the caller waiting in DecompressData is released even
                // when this worker fails.
                m_manualResetEvent.Set(); //'Signal for Main Thread to continue.
                LogFile.Error(f_exp.Message);
                LogFile.Error(f_exp);
            }

        }

        /// <summary>
        /// Prepares the streams for one Deflate entry. The output path is the output folder plus
        /// the entry name with forward slashes turned into backslashes. Each worker opens its own
        /// FileStream on the archive, so threads never share a read position. The path check comes
        /// first, so a rejected entry opens nothing.
        /// </summary>
        private void GetOutputStream(ref FileStream p_streamSourceArchive, ref DeflateStream p_deflateSource, ref FileStream p_streamOutput, ref ZipEntry p_Entry)
        {
            try
            {
                //Create Output Directory if does not exist.
                if (!(Directory.Exists(m_strOutputPath)))
                {
                    Directory.CreateDirectory(m_strOutputPath);
                }

                //Concat File Name,since every thread has unique 'Entry'
                string strWritePath = m_strOutputPath + Path.DirectorySeparatorChar + p_Entry.LocalHeader.FileName.Replace("/", "\\");

                // Example: output C:\out and entry ../x.txt resolve to C:\x.txt, which does not
                // start with C:\out\, so the entry is skipped and its streams stay null.
                if (!IsPathInsideFolder(m_strOutputPath, strWritePath))
                {
                    LogFile.Error("Entry outside output folder skipped : " + p_Entry.LocalHeader.FileName);
                    return;
                }

                //Initialize Stream by creating new instance for each thread.
                p_streamSourceArchive = new FileStream(m_strSourcePath, FileMode.Open, FileAccess.Read, FileShare.Read);

                p_deflateSource = new DeflateStream(p_streamSourceArchive, CompressionMode.Decompress);

                //Important : Replaces the zip entries with directory Separator Char.

                //New Output Stream.

                string f_strFileDirectory = Path.GetDirectoryName(strWritePath);

                // Creates the folders named in the entry path; for example, a/b/c.txt needs
                // C:\out\a\b before the file can be opened.
                if (!(Directory.Exists(f_strFileDirectory)))
                {
                    Directory.CreateDirectory(f_strFileDirectory);
                }
                // FileMode.Create overwrites a same-named file already in the folder. A name
                // ending in a slash resolves to a folder path; that folder is created above,
                // opening it as a file then fails, and the failure is logged below.
                p_streamOutput = new FileStream(
                    strWritePath,
                    FileMode.Create,
                    FileAccess.Write);
            }
            catch (FileIsBeingAccessedException fIException)
            {
                LogFile.Error(fIException.Message);
                LogFile.Error(fIException.StackTrace);

            }
            catch (Exception fileNameIssue) when (fileNameIssue.Message.Contains("Could not find a part"))
            {
                // Missing-folder failures are recognised by their message text and logged without
                // a stack trace.
                LogFile.Error(fileNameIssue.Message);
            }
            catch (Exception initializeExp)
            {
                LogFile.Error(initializeExp.Message);
                LogFile.Error(initializeExp.StackTrace);
            }

        }
        /// <summary>
        /// Stored-entry version of the helper above, with the same path building and folder check
        /// but no DeflateStream, since the bytes are copied unchanged.
        /// </summary>
        private void GetOutputStream(ref FileStream p_streamSourceArchive, ref FileStream p_streamOutput, ref ZipEntry p_Entry)
        {
            try
            {
                //Create Output Directory if does not exist.
                if (!(Directory.Exists(m_strOutputPath)))
                {
                    Directory.CreateDirectory(m_strOutputPath);
                }

                //Concat File Name,since every thread has unique 'Entry'
                string strWritePath = m_strOutputPath + Path.DirectorySeparatorChar + p_Entry.LocalHeader.FileName.Replace("/", "\\");

                if (!IsPathInsideFolder(m_strOutputPath, strWritePath))
                {
                    LogFile.Error("Entry outside output folder skipped : " + p_Entry.LocalHeader.FileName);
                    return;
                }

                //Initialize Stream by creating new instance for each thread.
                p_streamSourceArchive = new FileStream(
                    m_strSourcePath,
                    FileMode.Open,
                    FileAccess.Read,
                    FileShare.Read);

                //Important : Replaces the zip entries with directory Separator Char.
                //New Output Stream.

                string f_strFileDirectory = Path.GetDirectoryName(strWritePath);

                if (!(Directory.Exists(f_strFileDirectory)))
                {
                    Directory.CreateDirectory(f_strFileDirectory);
                }
                p_streamOutput = new FileStream(
                    strWritePath,
                    FileMode.Create,
                    FileAccess.Write);
            }
            catch (FileIsBeingAccessedException fIException)
            {
                LogFile.Error(fIException.Message);
                LogFile.Error(fIException.StackTrace);

            }
            catch (Exception fileNameIssue) when (fileNameIssue.Message.Contains("Could not find a part"))
            {
                LogFile.Error(fileNameIssue.Message);
            }
            catch (Exception initializeExp)
            {
                LogFile.Error(initializeExp.Message);
                LogFile.Error(initializeExp.StackTrace);
            }

        }

        /// <summary>
        /// Resolves both paths to full form and requires the candidate to start with the folder
        /// plus exactly one separator, compared case-insensitively. The trailing separator stops
        /// C:\out from accepting C:\out2\file, and the trim stops an input of C:\out\ from ending
        /// in two separators.
        /// </summary>
        private static bool IsPathInsideFolder(string p_strFolder, string p_strPath)
        {
            string f_strBase = Path.GetFullPath(p_strFolder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;

            return Path.GetFullPath(p_strPath).StartsWith(f_strBase, StringComparison.OrdinalIgnoreCase);
        }

        private void WriteDataToDestination(ref FileStream p_streamSourceArchive, ref DeflateStream p_deflateSource, ref FileStream p_streamOutput, ZipEntry p_zipEntry)
        {

            try
            {
                // The DeflateStream was built on this stream earlier but reads nothing until
                // CopyTo, so these seeks decide where inflation starts: the entry's offset, plus
                // the fixed header size, the name and the extra field.
                p_streamSourceArchive.Seek(p_zipEntry.OffsetInArchive, System.IO.SeekOrigin.Begin);


                int f_intSeekOffSet = Common.LOCAL_HEADER_SIZE
                    + p_zipEntry.LocalHeader.FileNameLength
                    + p_zipEntry.LocalHeader.ExtraFieldLength;

                p_streamSourceArchive.Seek(f_intSeekOffSet, System.IO.SeekOrigin.Current);

                // Inflates until the DeflateStream reaches the end of the compressed data, copying
                // through a buffer of Configuration.DEFLATE_BUFFER_SIZE bytes.
                p_deflateSource.CopyTo(p_streamOutput, Configuration.DEFLATE_BUFFER_SIZE);



            }
            catch (System.ArgumentNullException fileNull)
            {
                LogFile.Error(fileNull.Message);
                LogFile.Error(fileNull.ParamName + " : " + fileNull.StackTrace);

            }
            catch (System.NullReferenceException fileNull)
            {
                LogFile.Error(fileNull.Message);
                LogFile.Error(fileNull.StackTrace);

            }
            catch (System.IndexOutOfRangeException fileOutOfRange)
            {
                LogFile.Error(fileOutOfRange.Message);
                LogFile.Error(fileOutOfRange.StackTrace);


            }
            catch (Exception fileWrite)
            {
                LogFile.Error(p_zipEntry.LocalHeader.FileName + " : " + fileWrite.Message);
                LogFile.Error(fileWrite.StackTrace);

            }
            finally
            {

                // All three streams are closed after any outcome, so each entry's output file is
                // released even when inflation fails.
                p_streamSourceArchive.Close();

                p_streamOutput.Close();

                p_deflateSource.Close();

            }

        }
        private void WriteDataToDestination(ref FileStream p_streamSourceArchive, ref FileStream p_streamOutput, ZipEntry p_zipEntry)
        {

            try
            {
                p_streamSourceArchive.Seek(p_zipEntry.OffsetInArchive, System.IO.SeekOrigin.Begin);


                int f_intSeekOffSet = Common.LOCAL_HEADER_SIZE
                    + p_zipEntry.LocalHeader.FileNameLength
                    + p_zipEntry.LocalHeader.ExtraFieldLength;

                p_streamSourceArchive.Seek(f_intSeekOffSet, System.IO.SeekOrigin.Current);

                // Reads the whole stored entry into one buffer of CompressedSize bytes; for Stored
                // data that equals the file's size.
                byte[] f_bytes = new byte[p_zipEntry.LocalHeader.CompressedSize];

                int f_intBytesRead = p_streamSourceArchive.Read(f_bytes, 0, p_zipEntry.LocalHeader.CompressedSize);

                // Only the bytes the read returned are written; zero bytes leave an empty output
                // file.
                if (f_intBytesRead > 0)
                {
                    p_streamOutput.Write(f_bytes, 0, f_intBytesRead);
                }


            }
            catch (System.ArgumentNullException fileNull)
            {
                LogFile.Error(fileNull.Message);
                LogFile.Error(fileNull.ParamName + " : " + fileNull.StackTrace);

            }
            catch (System.NullReferenceException fileNull)
            {
                LogFile.Error(fileNull.Message);
                LogFile.Error(fileNull.StackTrace);

            }
            catch (System.IndexOutOfRangeException fileOutOfRange)
            {
                LogFile.Error(fileOutOfRange.Message);
                LogFile.Error(fileOutOfRange.StackTrace);


            }
            catch (Exception fileWrite)
            {
                LogFile.Error(p_zipEntry.LocalHeader.FileName + " : " + fileWrite.Message);
                LogFile.Error(fileWrite.StackTrace);

            }
            finally
            {

                p_streamSourceArchive.Close();

                p_streamOutput.Close();


            }

        }



        /// <summary>
        /// Read File/Directory to be compressed.
        /// </summary>
        /// <param name="p_strSourcePath">Input Path.</param>
        private bool CompressData(string p_strSourcePath)
        {
            bool f_boolOperationStatus = false;
            try
            {
                int prefixLength;

                if (IsSourceAFile(p_strSourcePath))
                {
                    // For a single file, the entry name is just the file name. C:\data\a.txt has
                    // its last backslash at index 7, so the prefix is 8 and the name is a.txt. A
                    // path without backslashes gives 0, which passes the whole path to CleanName.
                    prefixLength = p_strSourcePath.LastIndexOf("\\") + 1;
                    return WriteCompressedDataToFile(p_strSourcePath, prefixLength);
                }
                else
                {
                    // For a folder, the prefix covers the folder and one separator, so names are
                    // relative to it. C:\data (7 characters) gives 8, and C:\data\sub\b.txt
                    // becomes sub\b.txt, which CleanName turns into sub/b.txt. A trailing
                    // backslash is already counted, so C:\data\ also gives 8.
                    prefixLength = p_strSourcePath.Length + (p_strSourcePath.EndsWith("\\") ? 0 : 1);
                }

                f_boolOperationStatus = ProcessDirectory(p_strSourcePath, prefixLength);

            }
            catch (Exception f_exp)
            {
                LogFile.Error(f_exp.Message);
                LogFile.Error(f_exp.StackTrace);
            }

            return f_boolOperationStatus;

        }


        /// <summary>
        /// Navigate and process directory recursively.
        /// </summary>
        /// <param name="p_strSourceDirectory"></param>
        /// <param name="p_intFolderNameOffset"></param>
        /// <returns></returns>
        private bool ProcessDirectory(string p_strSourceDirectory, int p_intFolderNameOffset)
        {
            // Starts true and is ANDed with each result, so one failed file or subfolder makes the
            // whole result false while the walk carries on with the rest.
            bool f_boolOperationStatus = true;

            try
            {

                // Files in this folder are added before recursing into its subfolders; an empty
                // folder adds no entry of its own.
                var files = Directory.GetFiles(p_strSourceDirectory);

                if (files != null && files.Length != 0)
                {
                    foreach (var file in files)
                    {

                        if (StopCompress)
                        {
                            return false;
                        }

                        f_boolOperationStatus = WriteCompressedDataToFile(file, p_intFolderNameOffset) && f_boolOperationStatus;
                    }
                }

                var folders = Directory.GetDirectories(p_strSourceDirectory);

                foreach (var folder in folders)
                {
                    if (StopCompress)
                    {
                        return false;
                    }

                    // The same prefix length is passed down, so every entry name stays relative to
                    // the top folder.
                    f_boolOperationStatus = ProcessDirectory(folder, p_intFolderNameOffset) && f_boolOperationStatus;

                }
            }
            catch (NullReferenceException fExp)
            {
                LogFile.Error(fExp.Message);
                LogFile.Error(fExp.StackTrace);
                // An exception here, such as from a missing or unreadable folder, ends this
                // folder's walk and marks the result as failed.
                f_boolOperationStatus = false;
            }
            catch (Exception fExp)
            {
                LogFile.Error(fExp.Message);
                LogFile.Error(fExp.StackTrace);
                f_boolOperationStatus = false;
            }

            return f_boolOperationStatus;
        }

        /// <summary>
        /// Compress Data from Source.
        /// </summary>
        /// <param name="p_strSourcePath"></param>
        private bool WriteCompressedDataToFile(string p_strSourcePath, int p_intFolderOffset)
        {
            bool f_boolOperationStatus = false;
            try
            {
                if (StopCompress)
                {
                    return false;
                }

                // The entry name is the path after the prefix, normalised by SharpZipLib's
                // CleanName to forward slashes with no drive or leading slash. The date and size
                // come from the file on disk.
                var f_FileHandle = new System.IO.FileInfo(p_strSourcePath);

                var f_objArchiveEntry = new ICSharpCode.SharpZipLib.Zip.ZipEntry(ICSharpCode.SharpZipLib.Zip.ZipEntry.CleanName(p_strSourcePath.Substring(p_intFolderOffset, p_strSourcePath.Length - p_intFolderOffset)))
                {
                    DateTime = f_FileHandle.LastWriteTime,
                    Size = f_FileHandle.Length,
                };


                // Opens the new entry in the archive; everything written from here until
                // CloseEntry belongs to it.
                m_zipOutputWriter.PutNextEntry(f_objArchiveEntry);

                byte[] buffer = new byte[Configuration.COMPRESSION_BUFFER_SIZE];

                using (var f_streamSource = System.IO.File.OpenRead(p_strSourcePath))
                {
                    // Copies the file into the compressing stream in chunks of
                    // Configuration.COMPRESSION_BUFFER_SIZE bytes.
                    ICSharpCode.SharpZipLib.Core.StreamUtils.Copy(f_streamSource, m_zipOutputWriter, buffer);
                    f_boolOperationStatus = true;
                }

                if (m_zipOutputWriter != null)
                {
                    m_zipOutputWriter.CloseEntry();

                }
            }
            catch (NullReferenceException fExp)
            {
                LogFile.Error(fExp.Message);
                LogFile.Error(fExp.StackTrace);
            }
            catch (Exception fExp)
            {
                LogFile.Error(fExp.Message);
                LogFile.Error(fExp.StackTrace);
            }

            return f_boolOperationStatus;

        }

        #endregion

        #region Utilities

        #region Static Members
        /// <summary>
        /// 'Decompress' Archive at Source Path.
        /// Uses default Output Directory.
        /// </summary>
        /// <param name="p_strSourceArchivePath"></param>
        /// <returns></returns>
        public static bool Decompress(string p_strSourceArchivePath)
        {
            bool f_boolOperationStatus = false;

            SysZipUtility f_objSysZip = null;

            try
            {
                // The constructor opens the archive and fixes the output folder; a missing or
                // locked archive throws out of it and is rethrown below.
                f_objSysZip = new SysZipUtility(Configuration.MODE.DEFLATE, p_strSourceArchivePath);

                // Reports 0 before any work. The instance is private, so outside listeners get
                // this through DeflateProgressChanged.
                f_objSysZip.OnProgressUpdate(0);

                if (f_objSysZip == null)
                {
                    throw new NullReferenceException();
                }

                f_boolOperationStatus = f_objSysZip.StartDecompressionSequence();

                // 100 is reported whatever the sequence returned.
                f_objSysZip.OnProgressUpdate(100);

            }
            catch (NullReferenceException nullOperationExp)
            {
                LogFile.Error(nullOperationExp.Message);
                LogFile.Error(nullOperationExp.StackTrace);
            }
            catch (FileIsBeingAccessedException)
            {
                throw;
            }
            catch (FileDoesNotExistException)
            {
                throw;
            }
            catch (Exception f_exp)
            {
                LogFile.Error(f_exp.Message);
                LogFile.Error(f_exp.StackTrace);
            }
            finally
            {
                ((IDisposable)f_objSysZip)?.Dispose();
                // The instance was disposed just above, which releases the archive stream and
                // reader after any outcome.
                f_objSysZip = null;
            }


            return f_boolOperationStatus;
        }

        /// <summary>
        /// 'Decompress' Data from Archive at Source Path.
        /// User Specified Output Folder.
        /// </summary>
        /// <param name="p_strSourceArchivePath"></param>
        /// <param name="p_strOutputDirectory"></param>
        /// <returns></returns>
        public static bool Decompress(string p_strSourceArchivePath, string p_strOutputDirectory)
        {
            bool f_boolOperationStatus = false;

            SysZipUtility f_objSysZip = null;

            try
            {
                // Uses the caller's folder as it is; nothing in it is deleted first.
                f_objSysZip = new SysZipUtility(Configuration.MODE.DEFLATE, p_strSourceArchivePath, p_strOutputDirectory);


                f_objSysZip.OnProgressUpdate(0);

                if (f_objSysZip == null)
                {
                    throw new NullReferenceException();
                }

                f_boolOperationStatus = f_objSysZip.StartDecompressionSequence();

                f_objSysZip.OnProgressUpdate(100);
            }
            catch (FileDoesNotExistException)
            {
                // Only FileDoesNotExistException is rethrown here; a locked archive has already
                // been logged inside the constructor.
                throw;
            }
            catch (NullReferenceException nullOperationExp)
            {
                LogFile.Error(nullOperationExp.Message);
                LogFile.Error(nullOperationExp.StackTrace);
            }

            catch (Exception f_exp)
            {
                LogFile.Error(f_exp.Message);
                LogFile.Error(f_exp.StackTrace);
            }
            finally
            {
                ((IDisposable)f_objSysZip)?.Dispose();
                f_objSysZip = null;
            }


            return f_boolOperationStatus;
        }

        /// <summary>
        /// 'Compress' File/Directory at Source Path.
        /// Uses Default Output Directory.
        /// </summary>
        /// <param name="p_strSource"></param>
        /// <returns></returns>
        public static bool Compress(string p_strSource)
        {
            bool f_boolOperationStatus = false;

            SysZipUtility f_objSysZip = null;

            try
            {
                // Nothing here clears StopCompress, so a flag left set by an earlier request makes
                // this return false before anything is created.
                if (StopCompress)
                {
                    return false;
                }

                // The constructor creates the archive file immediately, replacing any existing
                // one.
                f_objSysZip = new SysZipUtility(Configuration.MODE.COMPRESS, p_strSource);

                if (f_objSysZip == null)
                {
                    throw new NullReferenceException();
                }

                // StartCompressionSequence closes the writer and, through it, the output file.
                f_boolOperationStatus = f_objSysZip.StartCompressionSequence();
            }
            catch (NullReferenceException nullOperationExp)
            {
                LogFile.Error(nullOperationExp.Message);
                LogFile.Error(nullOperationExp.StackTrace);
            }
            catch (Exception f_exp)
            {
                LogFile.Error(f_exp.Message);
                LogFile.Error(f_exp.StackTrace);
            }
            finally
            {
                f_objSysZip = null;
            }


            return f_boolOperationStatus;
        }


        /// <summary>
        /// 'Compress' File/Directory at Source Path.
        /// User Specified Output Folder.
        /// </summary>
        /// <param name="p_strSource"></param>
        /// <param name="p_strOutputDirectory"></param>
        /// <returns></returns>
        public static bool Compress(string p_strSource, string p_strOutputDirectory)
        {
            bool f_boolOperationStatus = false;

            SysZipUtility f_objSysZip = null;

            try
            {


                // The output argument may be an existing folder, in which case the archive name
                // comes from the source, or the full archive path.
                f_objSysZip = new SysZipUtility(Configuration.MODE.COMPRESS, p_strSource, p_strOutputDirectory);

                if (f_objSysZip == null)
                {
                    throw new NullReferenceException();
                }

                f_boolOperationStatus = f_objSysZip.StartCompressionSequence();
            }
            catch (NullReferenceException nullOperationExp)
            {
                LogFile.Error(nullOperationExp.Message);
                LogFile.Error(nullOperationExp.StackTrace);
            }
            catch (Exception f_exp)
            {
                LogFile.Error(f_exp.Message);
                LogFile.Error(f_exp.StackTrace);
            }
            finally
            {
                f_objSysZip = null;
            }


            return f_boolOperationStatus;
        }

        #endregion

        #region Optional Members : Instance.

        /// <summary>
        /// 'Decompress' Archive at Source Path.
        /// Uses default Output Directory.
        /// </summary>
        /// <param name="p_strSourceArchivePath"></param>
        /// <returns></returns>
        public bool DecompressArchive(string p_strSourceArchivePath)
        {

            // Forwards to the static method, which works on a new private instance. Progress
            // therefore reaches DeflateProgressChanged subscribers, not handlers on this object's
            // eProgressPercent.
            return Decompress(p_strSourceArchivePath);

        }

        /// <summary>
        /// 'Decompress' Data from Archive at Source Path.
        /// User Specified Output Folder.
        /// </summary>
        /// <param name="p_strSourceArchivePath"></param>
        /// <param name="p_strOutputArchivePath"></param>
        /// <returns></returns>
        public bool DecompressArchive(string p_strSourceArchivePath, string p_strOutputArchivePath)
        {

            // Same forwarding, with a caller-chosen output folder.
            return Decompress(p_strSourceArchivePath, p_strOutputArchivePath);

        }



        #endregion

        /// <summary>
        /// Callback to updates of current process status.
        /// </summary>
        /// <param name="p_percentage"></param>
        private void OnProgressUpdate(int p_percentage)
        {
            // Calls this instance's handlers, if any, and then the static ones, both on the
            // calling thread. During extraction that thread is a worker, so subscribers receive
            // calls from worker threads.
            if (m_progressPercent != null)
                m_progressPercent.Invoke(p_percentage);

            s_deflateProgress.Invoke(p_percentage);
        }

        #endregion





        #region IDisposable Support
        /// <summary>
        /// Set once Dispose has run, so later calls from the finalizer or from user code do
        /// nothing.
        /// </summary>
        private bool disposedValue = false; // To detect redundant calls

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                // Only an explicit Dispose drops the references to the event and the entry list;
                // the streams below are closed on both paths.
                if (disposing)
                {
                    m_manualResetEvent = null;
                    m_listZipEntries = null;

                }

                // The reader is closed before its underlying stream. Closing a stream that is
                // already closed, as the output is after StartCompressionSequence, has no further
                // effect.
                m_binarySourceReader?.Close();
                m_fileSource?.Close();
                m_fileOutput?.Close();
                m_zipOutputWriter?.Close();


                m_binarySourceReader = null;
                m_fileSource = null;
                m_fileOutput = null;
                m_zipOutputWriter = null;


                disposedValue = true;
            }
        }

        /// <summary>
        /// Runs only when Dispose was never called, and still closes the streams through
        /// Dispose(false).
        /// </summary>
        ~SysZipUtility()
        {
            Dispose(false);
        }

        /// <summary>
        /// Call for Safe Disposal of Resources.
        /// </summary>
        void IDisposable.Dispose()
        {
            Dispose(true);

            // Everything has been released, so the finalizer is not needed.
            GC.SuppressFinalize(this);
        }
        #endregion
    }

}
