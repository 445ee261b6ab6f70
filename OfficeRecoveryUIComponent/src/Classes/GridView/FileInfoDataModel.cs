/*
 * Row model for a grid of files, holding a selection flag, a path and a size. Only Select raises
 * PropertyChanged, so a bound control sees later changes to the selection. Later changes to Path
 * or Size are not pushed to the UI; they are only read when a binding reads them.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace OfficeRecoveryUIComponent.Classes.GridView
{
    internal class FileInfoDataModel : INotifyPropertyChanged
    {

        #region EVENT

        /// <summary>
        /// Null while nothing is subscribed, which is why OnPropertyChanged checks it first.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion EVENT

        #region CLASS VARIABLES

        private bool m_boolSelect;

        private string m_strPath;
        private long m_lSize;

        #endregion CLASS VARIABLES

        #region PROPERTIES

        public bool Select
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return m_boolSelect;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                m_boolSelect = value;
                // The string must match the property name exactly, or bindings to Select will not
                // refresh.
                OnPropertyChanged("Select");
            }

        }

        public string Path
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return m_strPath;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Raises no change event, so a new path set after binding stays hidden until the
                // row is re-read.
                m_strPath = value;
            }

        }
        public long Size
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return m_lSize;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Raises no change event, like Path.
                m_lSize = value;
            }
        }

        #endregion PROPERTIES


        #region CTOR

        [MethodImpl(MethodImplOptions.NoInlining)]
        public FileInfoDataModel()
        {
        }

        #endregion CTOR


        #region METHODS

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void OnPropertyChanged(string p_strPropertyName)
        {
            // Invoking the event with no subscribers would throw NullReferenceException, so
            // nothing is raised in that case.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(p_strPropertyName));
            }
        }

        #endregion METHODS
    }
}
