using UIFrameworkUtils.Classes;
using System.Linq;

namespace UIFrameworkUtils.Classes
{
    /// <summary>
    /// Carries the user's response (YES/NO) from the dialog box.
    /// </summary>
    class DialogResponseEventArgs
    {
        /// <summary>
        /// Decalred a variable to get a response (YES/NO) from dialog box.
        /// </summary>
        private DialogueBoxResponse.DialogResponse m_enumDialogBoxResponse;

        /// <summary>
        /// Getter and setter for a variable to get a response (YES/NO) from dialog box.
        /// </summary>
        public DialogueBoxResponse.DialogResponse Response
        {
            get { return m_enumDialogBoxResponse; }

            set { m_enumDialogBoxResponse = value; }
        }
    }// end of class DialogResponseEventArgs
}// end of namespace
