namespace UIFrameworkUtils.Classes.ViewModel
{
    /// <summary>
    /// Progress dialog state; text setters notify only on change.
    /// </summary>
    public class ProgressView_viewModel : System.ComponentModel.INotifyPropertyChanged
    {
		#region Variables
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// declared a string variable to get the button text.
        /// </summary>
        private string m_strButtonText;

        /// <summary>
        /// declared a string variable to get the Label text.
        /// </summary>
        private string m_strLblPath;

        /// <summary>
        /// declared a string variable to get the Label text.
        /// </summary>
        private string m_strLblStatus;

        /// <summary>
        /// declared a string variable to get the progress item text.
        /// </summary>
        private string m_strProgressItem;

        /// <summary>
        /// To cpature the progress bar % value.
        /// </summary>
        private int m_intProgressPercentage;

        #endregion

		#region Properties

        /// <summary>
        /// setter & getter for the Button text
        /// </summary>
        public string ButtonText
        {
            get { return m_strButtonText; }

            set
            {
                if (m_strButtonText != value)
                {
                    m_strButtonText = value;
                    OnPropertyChanged("ButtonText");

                }
            }
        }// end of ButtonText property 

        /// <summary>
        /// setter & getter for the Label text
        /// </summary>
        public string LblPath
        {
            get { return m_strLblPath; }

            set
            {
                if (m_strLblPath != value)
                {
                    m_strLblPath = value;
                    OnPropertyChanged("LblPath");

                }
            }
        }// end of LblPath property 

        /// <summary>
        /// setter & getter for the progress item
        /// </summary>
        public string ProgressItem
        {
            get { return m_strProgressItem; }

            set
            {
                if (m_strProgressItem != value)
                {
                    m_strProgressItem = value;
                    OnPropertyChanged("ProgressItem");

                }
            }
        }// end of ProgressItem property

        /// <summary>
        /// setter & getter for the Label text
        /// </summary>
        public string LblStatus
        {
            get { return m_strLblStatus; }

            set
            {
                if (m_strLblStatus != value)
                {
                    m_strLblStatus = value;
                    OnPropertyChanged("LblStatus");

                }
            }
        }// end of LblStatus property 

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
                    // A value outside 0..100 is refused before assignment, so the stored value
                    // stays in range.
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

        #region Constructors & Methods

        /// <summary>
        /// Constructor.
        /// </summary>
        public ProgressView_viewModel()
        {
            //Initializing all variables.
            m_strButtonText = "Stop";

            // Label texts start with their caption prefixes, so callers replacing them must
            // include the prefix themselves.
            m_strLblPath = "Path : ";

            m_strLblStatus = "Status : ";

            m_strProgressItem = string.Empty;

        }// End of ProgressViewModel

        /// <summary>
        /// on property changed event.
        /// </summary>
        /// <param name="p_Property"></param>
        protected void OnPropertyChanged(string p_Property)
        {
            if (PropertyChanged != null)
            {
                //triggers every time the property change.
                this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(p_Property));
            }

        }//end of OnPropertyChanged method

        #endregion
    }// end of class ProgressView_viewModel
}// end of namespace
