// STAND-IN for Microsoft.Office.Interop.Word, the Word automation assembly that comes with Word
// and that no package registry serves. It has only the members the program calls, and it acts
// like a machine without Word: Documents.Add fails with the COM error for a class that is not
// registered, so no document is ever opened.
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
    public enum WdSaveFormat
    {
        wdFormatXPS = 18
    }

    public interface _Document
    {
        void SaveAs(ref object FileName, object FileFormat, object LockComments, object Password,
            object AddToRecentFiles, object WritePassword, object ReadOnlyRecommended, object EmbedTrueTypeFonts,
            object SaveNativePictureFormat, object SaveFormsData, object SaveAsAOCELetter, object Encoding,
            object InsertLineBreaks, object AllowSubstitutions, object LineEnding, object AddBiDiMarks);

        void Close(object SaveChanges, object OriginalFormat, object RouteDocument);
    }

    public class Documents
    {
        /// <summary>
        /// Always throws, as on a machine without Word (REGDB_E_CLASSNOTREG).
        /// </summary>
        public _Document Add(object Template)
        {
            throw new COMException("Word is not installed: class not registered (REGDB_E_CLASSNOTREG).", unchecked((int)0x80040154));
        }
    }

    /// <summary>
    /// The members of Word's application object; Application is the class the program creates.
    /// </summary>
    public class _Application
    {
        public Application Application
        {
            get { return (Application)this; }
        }

        public bool Visible { get; set; }

        public Documents Documents { get; } = new Documents();

        public _Document ActiveDocument
        {
            get { return null; }
        }

        public void Quit(object SaveChanges, object OriginalFormat, object RouteDocument)
        {
        }
    }

    public class Application : _Application
    {
    }
}
