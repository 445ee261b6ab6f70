using UIFrameworkUtils.Classes;
using System.Linq;

namespace UIFrameworkUtils.Classes
{
    /// <summary>
    /// Internal with a private Response property, so no code outside this class can read or set the
    /// response.
    /// </summary>
    class DialogResponseEventArgs
    {
        /// <summary>
        /// Decalred a variable to get a response (YES/NO) from dialog box.
        /// </summary>
        private DialogueBoxResponse m_enumDialogBoxResponse;

        /// <summary>
        /// Getter and setter for a variable to get a response (YES/NO) from dialog box.
        /// </summary>
        private DialogueBoxResponse Response
        {
            get { return m_enumDialogBoxResponse; }

            set { m_enumDialogBoxResponse = value; }
        }
    }// end of class DialogResponseEventArgs
}// end of namespace
