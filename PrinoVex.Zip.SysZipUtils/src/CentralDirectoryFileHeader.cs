namespace PrinoVex.Zip.SysZipUtils
{
    #region Namespaces

    using System;
    using System.IO;
    using System.Runtime.CompilerServices;

    #endregion

    #region Structures

    //Summarized from http://www.pkware.com/documents/casestudies/APPNOTE.TXT
    /// <summary>
    /// Central Directory File Header 
    /// </summary>
    /// <remarks> 
    /// Structure of Central Directory File Header :		|4| |2| |2| |2|  |2|  |2| |2| |2| |4| |4| |4| |2|  |2|  |2|  |2|  |2|  |4|                 |FLN|                      |ELN|                      |FCL|          
    ///						                    Contents :      [1]   [2]   [3]   [4]   [5]   [6]   [7]   [8]   [9]  [10]   [11]   [12]   [13]   [14]   [15]   [16]   [17]   [18]   [19]   [20]
    /// [1]     "Central File Header Signature"  -  4 bytes -> 0x02014b50
    /// [2]		"Version Made By"  - 2 Bytes -> Can Be Hard Coded. Will Be Either 0x0A or 0x3F
    /// [3]		"Version Required To Extract" - 2 Bytes -The minimum supported ZIP specification version needed to extract the file, mapped as above (e.g., 20 indicates 2.0)		
    /// [4]		"General Purpose Bit Flag" - 2 Bytes -> Set to 0x0000
    /// [5]		"Compression Method"  - 2 Bytes -> 0x00008 for Deflate
    /// [6]		"Last Modification Time" - 2Bytes
    /// [7]		"Last Modification Date" - 2 Bytes
    /// [8]		"32-Bit CRC Value" 4 Bytes
    /// [9]		"Compressed Size" - 4Bytes
    /// [10]	"UnCompressed Size"  - 4 Bytes 
    /// [11]	"FileName Length" - 2 Bytes "FLN"
    /// [12]	"Extra Field Length"  - 2 Bytes "ELN" - If the extra field length equals ZERO, there is no extra field for the associated file.
    /// [13]	"File Comment Length"  - 2 Bytes "FCL"
    /// [14]	"Disk Number"  - 2 Bytes
    /// [15]	"Internal File Attributes - V CRITICAL 1ST BIT SIGNIFIES ASCII FILE " - 2 Bytes
    /// [16]	"External File Attributes - EXTERNAL OS DEPENDENT ATTRIBUTES" - 4 Bytes
    /// [17]	"Relative Offset Of Local Header" - 4 Byte Value Offset of the Related Local Header
    /// [18]	"FileName"  - "FLN" Bytes
    /// [19]	"Extra Field"  - "ELN" Bytes
    /// [20]	"File Comment"  - "FCL" Bytes
    /// </remarks>
    internal class CentralDirectoryFileHeader
    {
        #region Member Variables

        /// <summary>
        /// One header is stored per entry in the central directory.
        /// </summary>
        private int m_intSignature;

        private short m_shortVersionUsedToCompress;

        private short m_shortVersionUsedToDecompress;

        private short m_shortGeneralPurposeFlag;

        private short m_shortCompressionMethod;

        private short m_shortLastModificationTime;

        private short m_shortLastModificationDate;

        private int m_intCrcCheck;

        private int m_intCompressedSize;

        private int m_intUncompressedSize;

        private short m_shortFileNameLength;

        private short m_shortExtraFieldLength;

        private short m_shortFileCommentLength;

        private short m_shortDiskNumberOnWhichFileStarts;

        private short m_shortInternalFileAttributes;

        private int m_intExternalFileAttributes;

        private int m_intRelativeOffsetOfLocalHeader;

        private string m_strFileName;

        private byte[] m_byteExtraFields;

        private string m_strFileComment;
        #endregion

        #region Properties

        /// <summary>
        /// This holds the central header signature 0x02014B50, which equals
        /// Common.CDFILEHEADER, not the local one.
        /// </summary>
        public int Signature
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_intSignature; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { m_intSignature = value; }
        }

        public short VersionUsedToCompress
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_shortVersionUsedToCompress; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { m_shortVersionUsedToCompress = value; }
        }

        public short VersionNeededToDecompress
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_shortVersionUsedToDecompress; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { m_shortVersionUsedToDecompress = value; }
        }

        public short GeneralPurposeFlag
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_shortGeneralPurposeFlag; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { m_shortGeneralPurposeFlag = value; }
        }

        public short CompressionMethod
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_shortCompressionMethod; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { m_shortCompressionMethod = value; }
        }

        public short LastModificationTime
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_shortLastModificationTime; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { m_shortLastModificationTime = value; }
        }

        public short LastModificationDate
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_shortLastModificationDate; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { m_shortLastModificationDate = value; }
        }

        public int CRC
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_intCrcCheck; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { m_intCrcCheck = value; }
        }

        /// <summary>
        /// The sizes and CRC here are the authoritative ones when the local header defers them to a
        /// data descriptor.
        /// </summary>
        public int CompressedSize
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_intCompressedSize; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { m_intCompressedSize = value; }
        }

        public int UncompressedSize
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_intUncompressedSize; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { m_intUncompressedSize = value; }
        }

        public short FileNameLength
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_shortFileNameLength; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { m_shortFileNameLength = value; }
        }

        public short ExtraFieldLength
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_shortExtraFieldLength; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { m_shortExtraFieldLength = value; }
        }

        public short FileCommentLength
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_shortFileCommentLength; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { m_shortFileCommentLength = value; }
        }

        public short DiskNumberOnWhichFileStarts
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_shortDiskNumberOnWhichFileStarts; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { m_shortDiskNumberOnWhichFileStarts = value; }
        }

        public short InternalAttributes
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_shortInternalFileAttributes; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { m_shortInternalFileAttributes = value; }
        }

        public int ExternalAttributes
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_intExternalFileAttributes; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { m_intExternalFileAttributes = value; }
        }

        /// <summary>
        /// This offset points to the matching ZipLocalHeader; the file data starts after the 30
        /// bytes of that header plus its name and extra field.
        /// </summary>
        public int OffsetOfLocalHeader
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_intRelativeOffsetOfLocalHeader; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { m_intRelativeOffsetOfLocalHeader = value; }
        }

        /// <summary>
        /// The fixed part of a central header is 46 bytes, so the whole header takes 46 + FLN + ELN
        /// + FCL bytes.
        /// </summary>
        public string FileName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_strFileName; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { m_strFileName = value; }
        }

        public byte[] ExtraFields
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_byteExtraFields; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { m_byteExtraFields = value; }
        }

        public string FileComment
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_strFileComment; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { m_strFileComment = value; }
        }
        #endregion

        #region Constructors
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public CentralDirectoryFileHeader()
        {
            /*Populate Member Variables*/
            m_intSignature = -1;
            // The value -1 marks a field that has not been read; the two strings start empty and
            // ExtraFields stays null.
            m_shortVersionUsedToCompress = -1;
            m_shortVersionUsedToDecompress = -1;
            m_shortGeneralPurposeFlag = -1;
            m_shortCompressionMethod = -1;
            m_shortLastModificationTime = -1;
            m_shortLastModificationDate = -1;
            m_intCrcCheck = -1;
            m_intCompressedSize = -1;
            m_intUncompressedSize = -1;
            m_shortFileNameLength = -1;
            m_shortExtraFieldLength = -1;
            m_shortFileCommentLength = -1;
            m_shortDiskNumberOnWhichFileStarts = -1;
            m_shortInternalFileAttributes = -1;
            m_intExternalFileAttributes = -1;
            m_intRelativeOffsetOfLocalHeader = -1;
            m_strFileName = string.Empty;
            m_strFileComment = string.Empty;
        }
        
        #endregion
    }
    
    #endregion
}
