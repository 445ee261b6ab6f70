namespace UIFrameworkUtils.Classes.ViewModel
{
    /// <summary>
    /// A ViewModel class used exclusively for binding the data in DataBinder UIElement class.
    /// </summary>
    internal class DialogBox_ViewModel : System.ComponentModel.INotifyPropertyChanged
    {
        #region Variables

        /// <summary>
        /// Used to handle the set value function for each property.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Values raise PropertyChanged only when they differ, so reassigning the same text sends
        /// no notification.
        /// </summary>
        private string m_strMessage;

        private string m_strAcceptButtonMessage;

        private string m_strRejectButtonMessage;

        private string m_strImageSource;

        /// <summary>
        /// Holds a grid column index as text; the constructor puts the button in column "1" by
        /// default.
        /// </summary>
        private string m_strOkayBtnPosition;

        #endregion

        #region Properties

        /// <summary>
        /// Sets the message property to be shown inside the dialog window.
        /// </summary>
        public string Message
        {
            get { return m_strMessage; }

            set
            {
                //Setter can be called only when the value to be set is not equal to the private variable
                if (m_strMessage != value)
                {
                    //If the condition satisfies then:
                    //Assign the incoming value to the private variable
                    m_strMessage = value;

                    //Raise an event to notify the setter has been called
                    OnPropertyChanged("Message");
                }
            }
        }// End of the property Message

        /// <summary>
        /// Sets the message property of the accept button
        /// </summary>
        public string AcceptButtonMessage
        {
            get { return m_strAcceptButtonMessage; }

            set
            {
                //Setter can be called only when the value to be set is not equal to the private variable
                if (m_strAcceptButtonMessage != value)
                {
                    //If the condition satisfies then:
                    //Assign the incoming value to the private variable
                    m_strAcceptButtonMessage = value;

                    //Raise an event to notify the setter has been called
                    OnPropertyChanged("AcceptButtonMessage");
                }
            }
        }// End of the property AcceptButtonMessage

        /// <summary>
        /// Sets the message property of the reject button
        /// </summary>
        public string RejectButtonMessage
        {
            get { return m_strRejectButtonMessage; }

            set
            {
                //Setter can be called only when the value to be set is not equal to the private variable
                if (m_strRejectButtonMessage != value)
                {
                    //If the condition satisfies then:
                    //Assign the incoming value to the private variable
                    m_strRejectButtonMessage = value;

                    //Raise an event to notify the setter has been called
                    OnPropertyChanged("RejectButtonMessage");
                }
            }
        }// End of the property RejectButtonMessage

        /// <summary>
        /// Getter & Setter property for the ImageSource of img in UI.
        /// </summary>
        public string ImageSource
        {
            get { return m_strImageSource; }

            set
            {
                //Setter can be called only when the value to be set is not equal to the private variable
                if (m_strImageSource != value)
                {
                    //If the condition satisfies then:
                    //Assign the incoming value to the private variable
                    m_strImageSource = value;

                    //Raise an event to notify the setter has been called
                    OnPropertyChanged("ImageSource");
                }
            }

        }

        /// <summary>
        /// Getter & Setter property to dynamically change the okay button position.
        /// </summary>
        public string ButtonColumnPosition
        {
            get { return m_strOkayBtnPosition; }

            set
            {
                //Setter can be called only when the value to be set is not equal to the private variable
                if (m_strOkayBtnPosition != value)
                {
                    //If the condition satisfies then:
                    //Assign the incoming value to the private variable
                    m_strOkayBtnPosition = value;

                    //Raise an event to notify the setter has been called
                    OnPropertyChanged("ButtonColumnPosition");
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Constructor.
        /// </summary>
        public DialogBox_ViewModel()
        {
            //Initialize all the private variables of this class do not use any type of Properties(Get/Set) to assign values to the variables
            //instead use the variables only. this will throw a bugs in the Binding UIElement class.

            m_strMessage = string.Empty;

            m_strAcceptButtonMessage = string.Empty;

            m_strRejectButtonMessage = string.Empty;

            m_strImageSource = string.Empty;

            // Default position; the view is expected to read it as a column number.
            m_strOkayBtnPosition = "1";
        }// End of constructor 

        //When a property of this class is set, the PropertyChanged event is invoked.
        //It is the responsability of the class who was instantiated it to listen to this event, and then set its own control properties.
        protected void OnPropertyChanged(string p_strChangedProperty)
        {
            //Raise an event to notify the setter has been called
            if (this.PropertyChanged != null)
            {
                //triggers the Property changed data binding.
                this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(p_strChangedProperty));
            }
        }// End of OnPropertyChanged method

        #endregion

    }// End of DialogBox_ViewModel
}// End of NameSpace
