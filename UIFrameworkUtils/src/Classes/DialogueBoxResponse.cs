using System.Linq;

namespace UIFrameworkUtils.Classes
{
    /// <summary>
    /// Only a container for the nested DialogResponse enum; callers refer to values as
    /// DialogueBoxResponse.DialogResponse.YES and so on.
    /// </summary>
    public class DialogueBoxResponse
    {
        /// <summary>
        /// An enumeration for the possible response options of the dialog box used in 
        /// UserMessageHandler Class
        /// </summary>
        public enum DialogResponse
        {
            /// <summary>
            /// Value to bet set, when the user clicks on the Yes button
            /// </summary>
            YES,

            /// <summary>
            /// Value to be set, when the user clicks on the No button
            /// </summary>
            NO,

            /// <summary>
            /// Usually used when user accepts a custom message, where the buttons might be
            /// having different text from Yes and No.
            /// </summary>
            ACCEPT,

            /// <summary>
            /// Usually used when user rejects any custom message which might be having different
            /// </summary>
            REJECT,

            /// <summary>
            /// Usually used when the user wants to ignore the custom message, might be having different 
            /// message in the custom buttons other than Yes(OK) & No(Cancel)
            /// </summary>
            IGNORE,

            /// <summary>
            /// Usually used when the user wants to abort the custom message might have different
            /// text inside the buttons, other than Yes(OK) & No(Cancel)
            /// </summary>
            ABORT,

            /// <summary>
            /// The response is to be set in case of OK mode
            /// </summary>
            OK,

            /// <summary>
            /// The response is to be set in case of cancel mode
            /// </summary>
            CANCEL
        }// end of enum DialogResponse
    }// end of class DialogueBoxResponse
}// end of namespace
