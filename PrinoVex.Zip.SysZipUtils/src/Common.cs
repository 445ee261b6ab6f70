/*
 * Holds the shared ZIP layout constants, a logger and builders for file error messages used by the
 * archive code. All members are static and need no setup before use.
 */
#region Namespaces

using System;
using System.Runtime.CompilerServices;
using System.Threading;
using log4net;


#endregion

namespace PrinoVex.Zip.SysZipUtils
{
    internal static class Common
    {
        #region Readonly, Constants

        
        private static readonly ILog LogFile = LogManager.GetLogger(typeof(SysZipUtility));
        /// <summary>
        /// 22 is the fixed part of the end-of-central-directory record, 4+2+2+2+2+4+4+2 bytes,
        /// before its variable-length comment.
        /// </summary>
        internal static int EOCD_LENGTH = 22;
        internal static int EOCD_SIGNATURE = 101010256;
        internal static int CDFILEHEADER = 33639248;
        internal static int PK_SIGNATURE = 67324752;
        /// <summary>
        /// 30 is the fixed part of a local header, 4+2+2+2+2+2+4+4+4+2+2 bytes, before the file
        /// name and extra field.
        /// </summary>
        internal static int LOCAL_HEADER_SIZE = 30;
        internal static string ZIP_EXTENSION = "zip";
        internal static string ThreadIdentifier = "Thread";
        internal static string SEQUENCE_NO_ELEMENTS_EXCEPTION = "Sequence contains";

        #endregion
        
        #region Unhandled Exception Messages

        [MethodImpl(MethodImplOptions.NoInlining)]
		internal static string FileBeingUsedExceptionMessage(string p_FilePath)
		{
            // The message is built by concatenation, so a null path shows as empty quotes; if
            // anything throws, the exception's own message is returned instead.
            try
            {
                return "The process cannot access the file '" + p_FilePath + "' because it is being used by another process.";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
		internal static string FileDoesNotExistMessage(string p_FilePath)
		{
            try
            {
                return "The process cannot locate the file '" + p_FilePath + "'.";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
		}
        
        #endregion
    }
}
