using System;

namespace UIFrameworkUtils.Classes
{
	/// <summary>
	/// A custom runtime exception thrown when a progress percentage value is out of bounds.
	/// </summary>
	public class InvalidProgressPercentageValue : System.Exception
	{
        #region Attributes

        /// <summary>
        /// The message every instance passes to the base Exception.
        /// </summary>
        private static string m_strMessage = "The percentage value provided is invalid and out of bounds.";

        /// <summary>
        /// Holds the invalid value tried to set to progress bar value.
        /// </summary>
        private int m_intProgressPercentage;

        #endregion

        #region Constructors

        /// <summary>
        /// Builds the exception with the out-of-bounds message.
        /// </summary>
        public InvalidProgressPercentageValue() : base(m_strMessage)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Getter, Setter for the ProgressPercentage property.
        /// </summary>
        public int ProgressPercentage
        {
            get { return m_intProgressPercentage; }

            set { m_intProgressPercentage = value; }
        }

        #endregion
    }// end of class InvalidProgressPercentageValue
}// end of namespace
