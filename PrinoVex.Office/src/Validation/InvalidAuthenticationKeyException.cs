using System;

namespace PrinoVex.Office.Validation
{
    /// <summary>
    /// Raised when a reader is created with an authentication key other than its own.
    /// </summary>
    public class InvalidAuthenticationKeyException : Exception
    {
        public InvalidAuthenticationKeyException(String p_strAuthenticationKey, String p_strMessage)
            : base(p_strMessage)
        {
        }
    }
}
