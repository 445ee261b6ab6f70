using System;

namespace PrinoVex.Zip.SysZipUtils.CustomExceptions
{
    /// <summary>
    /// Thrown when the archive to read does not exist.
    /// </summary>
    public class FileDoesNotExistException : Exception
    {
        public FileDoesNotExistException(String p_strMessage)
            : base(p_strMessage)
        {
        }
    }

    /// <summary>
    /// Thrown when the archive to read is locked by another process.
    /// </summary>
    public class FileIsBeingAccessedException : Exception
    {
        public FileIsBeingAccessedException(String p_strMessage)
            : base(p_strMessage)
        {
        }
    }
}
