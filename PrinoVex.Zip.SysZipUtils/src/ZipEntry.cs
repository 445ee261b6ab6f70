namespace PrinoVex.Zip.SysZipUtils
{
	#region Namespaces

	using System.Runtime.CompilerServices;

	#endregion

	/// <summary>
	/// A Structure of Zip Local Header marked as zip entry
	/// </summary>
	/// <remarks> 
	/// Structure of Local Header :		[1] Local Header
	///									[2] Offset In Archive											
	/// 
	/// [1] ZipLocalHeaderSignature : 4bytes -> HardCoded ( 0x504B0304 -> PK34 )
	/// </remarks>
	internal class ZipEntry
	{
		#region Member variables

        /// <summary>
        /// ZipEntry pairs a parsed local header with the position where that header begins in the
        /// archive.
        /// </summary>
        private ZipLocalHeader m_objZipLocalHeader;

        /// <summary>
        /// This is a long, while the CD header offset is an int; -1 means the position has not been
        /// set.
        /// </summary>
        private long m_longOffsetInArchive;

		#endregion

        #region Properties

        public ZipLocalHeader LocalHeader
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_objZipLocalHeader; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { m_objZipLocalHeader = value; }
        }

        public long OffsetInArchive
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_longOffsetInArchive; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { m_longOffsetInArchive = value; }
        }

        #endregion

        #region Constructors		

        /// <summary>
        /// LocalHeader is left null, so it must be assigned before it is used.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ZipEntry()
		{
			/*Populate Member Variables*/
            m_longOffsetInArchive = -1;
		}
        
        #endregion
	}
}
