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
	/// Zip Local Header
	/// </summary>
	/// <remarks> 
	/// Structure of Zip Local Header :		|4Byte|2-Chars|2Byte|2Byte|2Byte|2Byte|2Byte|4Byte|4Byte|4Byte|2Byte|2Byte|."FileNameLength"|."ExtraFieldLength'			
	///						Contents    :      [1]      [2]    [3]   [4]   [5]   [6]   [7]  [8]  [9]   [10]  [11]   [12]     [13]                  [14]
	/// [1] Local File Header Signature : 4bytes -> HardCoded ( 0x504B0304 -> PK34 )
	/// [3] Version Needed to Decompress : 2Bytes
	/// [4] General Purpose Bit Flag : 2Bytes
	/// [5] Compression Method : 2Bytes
	/// [6] time : 2Bytes   [7] date : 2bytes
	/// [8] CRC-32 : 4Bytes - Value used for data integrity check.
	/// [9] Compressed Size : 4Bytes
	/// [10] Uncompressed Size : 4Bytes
	/// [11] Filename Length : 2Bytes
	/// [12] Extra Field Length : 2Bytes
	/// [13] File Name
	/// [14] Extra Field 
	/// </remarks>
	internal class ZipLocalHeader
	{
		#region Member variables

        /// <summary>
        /// 4Byte - Fixed for Local Header  - Always 0x504B0304
        /// </summary>
        private int m_intZipLocalHeaderSignature;

        /// <summary>
        /// 2Byte - Version Needed to Decompress 
        /// </summary>
        private short m_shortVersion;

        /// <summary>
        /// 2Byte - General Purpose Bit Flag
        /// </summary>
        private short m_shortGeneralPurposeFlag;

        /// <summary>
        /// 2Byte - Compression Method
        /// </summary>
        private short m_shortCompressionMethod;

        /// <summary>
        /// 2Byte - Last Modification Time
        /// </summary>
        private short m_shortLastModificationTime;

        /// <summary>
        /// 2Byte - Last Modification Date
        /// </summary>
        private short m_shortLastModificationDate;

        /// <summary>
        /// 4Byte - CRC32 Data Integrity
        /// </summary>
        private int m_intCrcCheck;

        /// <summary>
        /// 4Byte - Compressed Size
        /// </summary>
        private int m_intCompressedSize;

        /// <summary>
        /// 4Byte - Uncompressed Data Size
        /// </summary>
        private int m_intUncompressedSize;

        /// <summary>
        /// 2Byte - File Name Length
        /// </summary>
        private short m_shortFileNameLength;

        /// <summary>
        /// 2Byte - Extra Field Length
        /// </summary>
        private short m_shortExtraFieldLength;

        /// <summary>
        /// String Of FileNameLength
        /// </summary>
        private string m_strFileName;

        /// <summary>
        /// Can be Assumed as List<int32> represented as BigEndian.
        /// </summary>
        private byte[] m_byteExtraFields;

        #endregion

        #region Properties

        /// <summary>
        /// On disk this is 0x04034B50 stored little-endian, which reads as PK 03 04; it matches
        /// Common.PK_SIGNATURE.
        /// </summary>
        public int ZipLocalHeaderSignature
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_intZipLocalHeaderSignature; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { m_intZipLocalHeaderSignature = value; }
        }

        public short Version
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_shortVersion; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { m_shortVersion = value; }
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

        /// <summary>
        /// This is stored as a signed int, so CRC values of 0x80000000 and above appear here as
        /// negative numbers.
        /// </summary>
        public int CRC
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_intCrcCheck; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { m_intCrcCheck = value; }
        }

        /// <summary>
        /// These are signed 32-bit values, so sizes of 2 GB or more would come out negative.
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

        /// <summary>
        /// Together with ExtraFieldLength, this gives where the data starts: header offset + 30 +
        /// FileNameLength + ExtraFieldLength.
        /// </summary>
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

        #endregion
        
        #region Constructors      

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ZipLocalHeader()
		{
            /*Initialize Member Variables*/
            m_intZipLocalHeaderSignature = -1;
            // Every numeric field starts at -1 so that a field never read can be told apart from a
            // real zero, such as a stored compression method or an empty extra field.
            m_shortVersion = -1;
            m_shortGeneralPurposeFlag = -1;
            m_shortCompressionMethod = -1;
            m_shortLastModificationTime = -1;
            m_shortLastModificationDate = -1;
            m_intCrcCheck = -1;
            m_intCompressedSize = -1;
            m_intUncompressedSize = -1;
            m_shortFileNameLength = -1;
            m_shortExtraFieldLength = -1;
            // The file name starts empty rather than null, while ExtraFields stays null until it
            // is assigned.
            m_strFileName = string.Empty;
        }
        
		#endregion
	}

	#endregion
}
