/*
 * Bundles a DialogBoxType mode and a DialogBoxLevel level into one object; both properties are
 * plain pass-throughs with no checks, so an unset instance holds each enum's zero value.
 */
namespace UIFrameworkUtils.Customizations
{
    public class DialogBoxParams
    {
        #region Attributes

        private DialogBoxType m_enumMode;

        private DialogBoxLevel m_enumLevel;

        #endregion

        #region Properties

        public DialogBoxType Mode
        {
            get { return m_enumMode; }

            set { m_enumMode = value; }
        }

        public DialogBoxLevel Level
        {
            get { return m_enumLevel; }

            set { m_enumLevel = value; }
        }

        #endregion
    }// end of class DialogBoxParams
}// end of namespace
