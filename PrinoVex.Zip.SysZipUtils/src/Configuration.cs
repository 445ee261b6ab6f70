/*
 * Holds process-wide tuning values for the zip code, a thread count and buffer sizes, as static
 * fields that callers read.
 */
namespace PrinoVex.Zip.SysZipUtils
{
	#region Namespaces

	using System.Configuration;
	using System.Runtime.CompilerServices;
    using log4net;

	#endregion
    
    internal class Configuration
    {
        #region Global Variables
        
        internal static int MAX_NUMBER_OF_DECOMPRESSION_THREADS = 1;
        /// <summary>
        /// 4 MiB, twice the 2 MiB compression buffer below.
        /// </summary>
        internal static int DEFLATE_BUFFER_SIZE = 4 * 1024 * 1024;
        internal static int COMPRESSION_BUFFER_SIZE = 2 * 1024 * 1024;
        internal enum MODE { COMPRESS, DEFLATE };

        #endregion
    }
}
