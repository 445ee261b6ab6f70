#region Namespaces

using System.IO;
using System.Runtime.CompilerServices;
#endregion

namespace PrinoVex.Zip.SysZipUtils
{
    #region Structures

    //Summarized from http://www.pkware.com/documents/casestudies/APPNOTE.TXT
    /// <summary>
    /// End Of Central Directory Record for Zip
    /// </summary>
    /// <remarks>   
    /// ;c Structure of End of central Directory Record :		|4| |2| |2| |2|  |2|  |4| |4| |2|                   |SIZE|                      
    ///						                        Contents    :      [1]   [2]   [3]   [4]   [5]   [6]   [7]   [8]   [9]  
    /// [1]		"End of Central directory (EOCD) Signature"  -  4 bytes -> 0x06054b50
    /// [2]		"Number of this disk"  - 2 Bytes 
    /// [3]		"Number of the disk with the start of the central directory" - 2 Bytes		
    /// [4]		"Total number of entries in the central directory on this disk" - 2 Bytes		
    /// [5]		"Total number of entries in the central directory " - 2 Bytes
    /// [6]		"Size of the central directory" 4 Bytes
    /// [7]		"Offset of start of central directory with respect to the starting disk number" - 4Bytes
    /// [8]		".ZIP file comment length"  - 2 Bytes "n"
    /// [9]		".ZIP file comment"  - n Bytes
    /// </remarks>
    public class EndOfCentralDirectoryRecord
    {
        #region Member Variables

        /// <summary>
        /// EOCD Signature
        /// </summary>
        private int m_intEOCDSignature;

        /// <summary>
        /// 2Byte - DiskNumber for this Record
        /// </summary>
        private short m_shortDiskNumber;

        /// <summary>
        /// 2Byte - Disk where CD starts
        /// </summary>
        private short m_shortDiskWhereCdStarts;

        /// <summary>
        /// 2Byte - Records on Disk
        /// </summary>
        private short m_shortNumberOfCdRecordsOnDisk;

        /// <summary>
        /// 2Byte - Total CD Records
        /// </summary>
        private short m_shortTotalNumberOfCdRecords;

        /// <summary>
        /// 4Byte - Size of the CD
        /// </summary>
        private int m_intSizeOfCd;

        /// <summary>
        /// 4Byte - Offset to CD
        /// </summary>
        private int m_intOffsetToCd;

        /// <summary>
        /// CommentLength 2 Bytes
        /// </summary>
        private short m_shortCommentLength;

        /// <summary>
        /// File Comment of length "CommentLength"
        /// </summary>
        private string m_strFileComment;

        #endregion

        #region Properties
        /// <summary>
        /// A valid record holds 0x06054B50 here, which equals Common.EOCD_SIGNATURE.
        /// </summary>
        public int Signature
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_intEOCDSignature; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { m_intEOCDSignature = value; }
        }

        public short DiskNumber
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_shortDiskNumber; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { m_shortDiskNumber = value; }
        }

        public short CdStartsOnDisk
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_shortDiskWhereCdStarts; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { m_shortDiskWhereCdStarts = value; }
        }

        public short NumberOfCdRecordsOnDisk
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_shortNumberOfCdRecordsOnDisk; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { m_shortNumberOfCdRecordsOnDisk = value; }
        }

        /// <summary>
        /// These are signed shorts, so an entry count above 32,767 will read as negative.
        /// </summary>
        public short TotalNumberOfCdRecords
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_shortTotalNumberOfCdRecords; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { m_shortTotalNumberOfCdRecords = value; }
        }

        public int SizeOfCD
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_intSizeOfCd; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { m_intSizeOfCd = value; }
        }

        /// <summary>
        /// This is the byte offset of the first central directory header, counted from the start of
        /// the archive on a single-disk file.
        /// </summary>
        public int OffsetToCd
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_intOffsetToCd; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { m_intOffsetToCd = value; }
        }

        /// <summary>
        /// The record length is Common.EOCD_LENGTH + CommentLength; for example, a 10-byte comment
        /// gives a 32-byte record.
        /// </summary>
        public short CommentLength
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_shortCommentLength; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { m_shortCommentLength = value; }
        }

        public string Comment
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_strFileComment; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { m_strFileComment = value; }
        }

        #endregion

        #region Constructors

        [MethodImpl(MethodImplOptions.NoInlining)]
        public EndOfCentralDirectoryRecord()
        {
            /*Populate Member Variables*/
            m_intEOCDSignature = -1;
            // The value -1 marks a field that has not been read; an archive on one disk has 0 for
            // both disk numbers.
            m_shortDiskNumber = -1;
            m_shortDiskWhereCdStarts = -1;
            m_shortNumberOfCdRecordsOnDisk = -1;
            m_shortTotalNumberOfCdRecords = -1;
            m_intSizeOfCd = -1;
            m_intOffsetToCd = -1;
            m_shortCommentLength = -1;
            // The comment starts empty, to match a CommentLength of zero once the record is
            // parsed.
            m_strFileComment = string.Empty;
        }

        #endregion
    }

    #endregion
}
