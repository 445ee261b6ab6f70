using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;
using UIFrameworkUtils.Classes.Commands;

namespace UIFrameworkUtils.Classes.ViewModel
{
    /// <summary>
    /// Backing data for the about window; every property setter raises PropertyChanged, even when
    /// the value is unchanged.
    /// </summary>
    public class AboutUs_viewModel : System.ComponentModel.INotifyPropertyChanged
    {
        #region Variables

        /// <summary>
        /// declared property change event.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// decared a string variable to Product name
        /// </summary>
        private string m_strProductName;

        /// <summary>
        /// decared a string variable to product version
        /// </summary>
        private string m_strVersion;

        /// <summary>
        /// decared a string variable to App info Link.
        /// </summary>
        private string m_strAppInfoLink;

        /// <summary>
        /// decared a string variable to Theme color
        /// </summary>
        private string m_ThemeColor;

        #endregion

        #region Properties

        /// <summary>
        /// setter & getter for the product Name
        /// </summary>
        public string ProductName
        {
            get { return m_strProductName; }

            // Unlike the other view models, there is no equality check here, so assigning the same
            // value still notifies bindings.
            set
            {
                m_strProductName = value;

                //on property changed.
                OnPropertyChanged("ProductName");
            }
        }// end of ProductName property

        /// <summary>
        /// setter & getter for the Version
        /// </summary>
        public string Version
        {
            get { return m_strVersion; }

            set
            {
                m_strVersion = value;

                //on property changed.
                OnPropertyChanged("Version");
            }
        }// end of Version property

        /// <summary>
        /// setter & getter for the App info link.
        /// </summary>
        public string AppInfoLink
        {
            get { return m_strAppInfoLink; }

            set
            {
                m_strAppInfoLink = value;

                //on property changed.
                OnPropertyChanged("AppInfoLink");
            }
        }// end of AppInfoLink property

        /// <summary>
        /// setter & getter for the Theme color
        /// </summary>
        public string ThemeColor
        {
            get { return m_ThemeColor; }

            set
            {
                // Kept as a string, so any colour conversion is left to the binding or view.
                m_ThemeColor = value;
                //on property changed.
                OnPropertyChanged("ThemeColor");
            }
        }// end of ThemeColor property 

        #endregion

        #region Getter Properties

        /// <summary>
        /// Getter property for the App link command.
        /// </summary>
        public System.Windows.Input.ICommand AppInfoCommand
        {
            // A new CommandRelay is created on every get, so each read of the property returns a
            // different command instance.
            get
            {
                // No can-execute predicate, so the command is always enabled.
                return new CommandRelay(AppInfoLinkClicked, null);
            }
        }//end of ICommand AppInfoCommand property

        /// <summary>
        /// Getter property for the OK(Cancel) command.
        /// </summary>
        public System.Windows.Input.ICommand OKCommand
        {
            // The command parameter must be the window itself; the view has to pass it through
            // CommandParameter.
            get
            {
                return new CommandRelay(OKBtnClicked, null);
            }
        }//end of ICommand OKCommand property

        /// <summary>
        /// Getter property for the Company site link command.
        /// </summary>
        public System.Windows.Input.ICommand CompanySiteCommand
        {
            get
            {
                return new CommandRelay(CompanySiteLinkClicked, null);
            }
        }//end of ICommand CompanySiteCommand property

        /// <summary>
        /// Getter property for the FAQ's link command.
        /// </summary>
        public System.Windows.Input.ICommand FAQsCommand
        {
            get
            {
                return new CommandRelay(FAQsLinkClicked, null);
            }
        }//end of ICommand FAQsCommand property

        /// <summary>
        /// Getter property for the Blog link command.
        /// </summary>
        public System.Windows.Input.ICommand BlogCommand
        {
            get
            {
                return new CommandRelay(BlogLinkClicked, null);
            }
        }//end of ICommand BlogCommand property

        /// <summary>
        /// Getter property for the Contact us link command.
        /// </summary>
        public System.Windows.Input.ICommand ContactUsCommand
        {
            get
            {
                return new CommandRelay(ContactUsLinkClicked, null);
            }
        }//end of ICommand ContactUsCommand property

        #endregion

        #region Methods
		
		/// <summary>
        /// Constructor
        /// </summary>
        public AboutUs_viewModel()
        {
            //Initializing all variables.
            m_strProductName = string.Empty;

            m_strVersion = string.Empty;

            m_strAppInfoLink = string.Empty;

            m_ThemeColor = string.Empty;
        }// End of AboutUs_viewModel

        /// <summary>
        /// Command method, when the user clicks on the OK button.
        /// </summary>
        /// <param name="p_objParameter">
        /// The window to close.
        /// </param>
        private void OKBtnClicked(object p_objParameter)
        {
            try
            {
                // Null is skipped so a missing CommandParameter leaves the window open instead of
                // failing.
                if (p_objParameter != null)
                {
                    System.Windows.Window wndAboutUs = (System.Windows.Window)p_objParameter;
                    wndAboutUs.Close();
                }
            }
            catch (Exception)
            {
                throw;
            }
        }// end of OKBtnClicked method

        /// <summary>
        /// Opens the FAQ's link.
        /// </summary>
        private void FAQsLinkClicked(object p_objParameter)
        {
            try
            {
                // A null parameter is ignored; an empty or unresolvable target makes Process.Start
                // throw, and the exception is rethrown.
                if (p_objParameter != null)
                    Process.Start(p_objParameter.ToString());
            }
            catch (Exception)
            {
                throw;
            }
        }// end of FAQsLinkClicked method

        /// <summary>
        /// Opens the Blog link.
        /// </summary>
        private void BlogLinkClicked(object p_objParameter)
        {
            try
            {
                if (p_objParameter != null)
                    Process.Start(p_objParameter.ToString());
            }
            catch (Exception)
            {
                throw;
            }
        }// end of BlogLinkClicked method

        /// <summary>
        /// Opens the Company site link.
        /// </summary>
        private void CompanySiteLinkClicked(object p_objParameter)
        {
            try
            {
                if (p_objParameter != null)
                    Process.Start(p_objParameter.ToString());
            }
            catch (Exception)
            {
                throw;
            }
        }// end of CompanySiteLinkClicked method

        /// <summary>
        /// Opens the Contact us link.
        /// </summary>
        private void ContactUsLinkClicked(object p_objParameter)
        {
            try
            {
                if (p_objParameter != null)
                    Process.Start(p_objParameter.ToString());
            }
            catch (Exception)
            {
                throw;
            }
        }// end of ContactUsLinkClicked method

        /// <summary>
        /// Opens the App info link.
        /// </summary>
        private void AppInfoLinkClicked(object p_objParameter)
        {
            try
            {
                if (p_objParameter != null)
                    Process.Start(p_objParameter.ToString());
            }
            catch (Exception)
            {
                throw;
            }
        }// end of AppInfoLinkClicked method


        /// <summary>
        /// on property changed event.
        /// </summary>
        private void OnPropertyChanged(string p_strProperty)
        {
            // Null check so raising with no subscribers does not throw NullReferenceException.
            if (PropertyChanged != null)
            {
                //triggers every time the property change.
                this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(p_strProperty));
            }
        }//end of OnPropertyChanged method

        #endregion

    }// end of class AboutUs_viewModel
}// end of namespace
