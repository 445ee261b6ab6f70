namespace UIFrameworkUtils.Classes.ViewModel
{
    /// <summary>
    /// Percentage-only progress model; it starts at 0 and follows the same setter rules as the
    /// progress view model.
    /// </summary>
    public class SlimProgressBar_viewModel : System.ComponentModel.INotifyPropertyChanged
    {
        #region Variables

        private int m_intProgressPercentage;

        /// <summary>
        /// When a property of this class is set, the PropertyChanged event is invoked.
        /// It is the responsability of the class who was instantiated it to listen to this event, and then set its own control properties.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Properties

        /// <summary>
        /// setter & getter for the progress percentage
        /// </summary>
        public int ProgressPercentage
        {
            get { return m_intProgressPercentage; }

            set
            {
                if (m_intProgressPercentage != value)
                {
                    // A value outside 0..100 is refused before assignment.
                    if (value < 0 || value > 100)
                    {
                        throw new Classes.InvalidProgressPercentageValue { ProgressPercentage = value };
                    }

                    m_intProgressPercentage = value;
                    OnPropertyChanged("ProgressPercentage");
                }// end if (m_intProgressPercentage != value)
            }// end of set 
        }// end of ProgressPercentage property

        #endregion

        #region Methods

        /// <summary>
        /// on property changed event.
        /// </summary>
        protected void OnPropertyChanged(string p_Property)
        {
            if (PropertyChanged != null)
            {
                //triggers every time the property change.
                this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(p_Property));
            }

        }//end of OnPropertyChanged method

        #endregion
    }// end of class SlimProgressBar_viewModel
}// end of namespace
