namespace PrinoVex.Office.CustomExceptions
{
    /// <summary>
    /// Message texts are public static fields rather than constants, so any code in this assembly
    /// can reassign them at run time.
    /// </summary>
    internal class ExceptionMessages
    {

        public static string FILEPATH_NULL = "The parameter 'File Path' passed to this method is null";
        /// <summary>
        /// Message prefix; FILE_NOT_FOUND is the full sentence form.
        /// </summary>
        public static string FILE_NOT_FOUND_MESSAGE = "Could not find file";
        public static string FILE_NOT_FOUND = "The specified file could not be found.";
        public static string MANIFEST_MISSING = "The specified manifest file could not be found in the document";
        public static string MISSING_MEDIA = "The specified media resource file could not be found in the document";
        public static string MALFORMED_XML = "The specified XML File is malformed and hence failed to parse properly";
        public static string INVALID_AUTH_KEY = "The provided authentication key is invalid";
    }
}
