/*
 * Holds one row of the prerequisites grid: a task text that Prerequisites matches against fixed
 * labels, plus two boolean flags.
 */
using System;

namespace OfficeRecoveryUIComponent.Classes
{
    class RequisiteItems
    {
        string strTaskItem;
        public String TaskItem
        {
            get { return strTaskItem; }
            set { strTaskItem = value; }
        }

        bool bStatus;
        public bool Status
        {
            set {  bStatus = value; }
            get { return bStatus; }
        }

        /// <summary>
        /// Description is a flag, not text; the details shown for a row come from Prerequisites.
        /// </summary>
        bool bDescription;
        public bool Description
        {
            set { bDescription = value; }
            get { return bDescription; }
        }
    }
}
