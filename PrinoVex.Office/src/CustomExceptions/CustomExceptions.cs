using System;

namespace PrinoVex.Office.CustomExceptions
{
    /// <summary>
    /// This exception is thrown if the passed argument for the 'File Path' is null.
    /// </summary>
    public class FilePathNullException : Exception
    {
        /// <summary>
        /// Carries only the message; callers pass the message text themselves.
        /// </summary>
        public FilePathNullException(String p_strMessage)
            : base(p_strMessage)
        {
            return;
        }
    }

    /// <summary>
    /// This exception is thrown if the specified file is not found while trying to read the content of the package
    /// </summary>
    public class FileNotFoundException : Exception
    {
        public FileNotFoundException(String p_message) : base(p_message)
        {
            return;
        }
    }

    /// <summary>
    /// Raised when the package opens but its main content part cannot be found.
    /// </summary>
    public class MainContentFileMissing : Exception
    {
        public MainContentFileMissing(String p_strMessage)
            : base(p_strMessage)
        {
            return;
        }
    }

    /// <summary>
    /// Keeps the manifest name apart from the message, so a handler can read it without parsing the
    /// text.
    /// </summary>
    public class RegisteredManifestMissingException : Exception
    {
        private String m_strManifestName;
        public String ManifestName
        {
            get
            {
                return m_strManifestName;
            }
        }
        /// <summary>
        /// The manifest name is stored as passed, so ManifestName can be null.
        /// </summary>
        public RegisteredManifestMissingException(String p_strManifestName, String p_strMessage)
            : base(p_strMessage)
        {
            m_strManifestName = string.Empty;
            m_strManifestName = p_strManifestName;
            return;
        }
    }

    public class MissingMediaResourceException : Exception
    {
        public String m_strMediaResource;
        public String MediaResource
        {
            get
            {
                return m_strMediaResource;
            }
        }
        /// <summary>
        /// The resource name is stored as passed, so MediaResource can be null.
        /// </summary>
        public MissingMediaResourceException(String p_strResourceName, String p_strMessage)
            : base(p_strMessage)
        {
            m_strMediaResource = string.Empty;
            m_strMediaResource = p_strResourceName;
            return;
        }
    }

    public class MalformedXmlException : Exception
    {
        public String m_strXmlFile;
        public String XmlFile
        {
            get
            {
                return m_strXmlFile;
            }
        }
        /// <summary>
        /// The first argument names the XML file that failed to parse and is exposed as XmlFile.
        /// </summary>
        public MalformedXmlException(String p_strXmlFile, String p_strMessage)
            : base(p_strMessage)
        {
            m_strXmlFile = string.Empty;
            m_strXmlFile = p_strXmlFile;
            return;
        }
    }
}
