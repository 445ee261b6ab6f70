/*
 * Converts a bound boolean into a WPF pack URI string for a tick or a cross image. The assembly
 * named in the URI is chosen by keyword tests on the product name from
 * ConfigurationSettings.GetProductName. A true value gives a GIF tick and a false value gives a
 * PNG cross. Any exception, such as a non-bool value, is logged through Common.LogFile and yields
 * an empty string. Converting back is not supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Runtime.CompilerServices;

namespace OfficeRecoveryUIComponent.Classes.Converters
{
    internal class BooleanToString : IValueConverter
    {
        #region CTOR
        [MethodImpl(MethodImplOptions.NoInlining)]
        public BooleanToString()
        {
        }

        #endregion CTOR
        #region METHODS

        [MethodImpl(MethodImplOptions.NoInlining)]
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Starts empty so that a product name matching no keyword, or any caught exception,
            // returns "" rather than null.
            string strResult = String.Empty;
            try
            {
                // Unboxing cast: a null value throws NullReferenceException and a non-bool throws
                // InvalidCastException, and both end in the catch below.
                bool bResult = (bool)value;

                // A null product name would throw at the first Contains call and be caught, giving
                // an empty result.
                string strProductName = ConfigurationSettings.GetProductName();


                if (bResult)
                {
                    // String.Contains is ordinal and case-sensitive, and the chain stops at the
                    // first match. A name containing two keywords therefore takes the earlier
                    // branch.
                    if (strProductName.Contains("Word"))
                    {
                        // The "/Assembly;component/path" form addresses a resource compiled into
                        // the named referenced assembly.
                        strResult = @"/PrinoVex Word Recovery;component/Images/Tick.gif";
                    }
                    else if (strProductName.Contains("Excel"))
                    {
                        strResult = @"/PrinoVex Excel Recovery;component/Images/Tick.gif";
                    }
                    else if (strProductName.Contains("PowerPoint"))
                    {
                        strResult = @"/PrinoVex Powerpoint Recovery;component/Images/Tick.gif";
                    }
                    else if (strProductName.Contains("DOCX"))
                    {
                        strResult = @"/PrinoVex DOCX Viewer;component/Images/Tick.gif";
                    }
                    else if (strProductName.Contains("XLSX"))
                    {
                        strResult = @"/PrinoVex XLSX Viewer;component/Images/Tick.gif";
                    }
                    else if (strProductName.Contains("PPTX"))
                    {
                        strResult = @"/PrinoVex PPTX Viewer;component/Images/Tick.gif";
                    }
                }
                else
                {
                    // Mirrors the true branch with the same keyword order, so only the image file
                    // differs.
                    if (strProductName.Contains("Word"))
                    {
                        strResult = @"/PrinoVex Word Recovery;component/Images/Cross.png";
                    }
                    else if (strProductName.Contains("Excel"))
                    {
                        strResult = @"/PrinoVex Excel Recovery;component/Images/Cross.png";
                    }
                    else if (strProductName.Contains("PowerPoint"))
                    {
                        strResult = @"/PrinoVex Powerpoint Recovery;component/Images/Cross.png";
                    }
                    else if (strProductName.Contains("DOCX"))
                    {
                        strResult = @"/PrinoVex DOCX Viewer;component/Images/Cross.png";
                    }
                    else if (strProductName.Contains("XLSX"))
                    {
                        strResult = @"/PrinoVex XLSX Viewer;component/Images/Cross.png";
                    }
                    else if (strProductName.Contains("PPTX"))
                    {
                        strResult = @"/PrinoVex PPTX Viewer;component/Images/Cross.png";
                    }
                }
            }
            catch (Exception ex)
            {
                // Message and stack trace are written as two separate log entries.
                Common.LogFile.Error(ex.Message);
                Common.LogFile.Error(ex.StackTrace);
            }

            return strResult;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only one-way bindings can use this converter, because a two-way binding that pushes
            // a value back would throw here.
            throw new NotSupportedException();
        }

        #endregion METHODS
    }
}
