/*
 * Produces tooltip text by reading FilePath from a bound OfficeFile item. A null item gives null.
 * A value of any other type is logged and gives an empty string. Converting back throws
 * NotSupportedException.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Runtime.CompilerServices;

namespace OfficeRecoveryUIComponent.Classes.Converters
{
    internal class FileToToolTip : IValueConverter
    {
        #region CTOR
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FileToToolTip()
        {
        }

        #endregion CTOR
        #region METHODS

        [MethodImpl(MethodImplOptions.NoInlining)]
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string strFilePath = string.Empty;
            try
            {
                // A reference cast lets null through unchanged, but another type throws
                // InvalidCastException, leaving strFilePath as its empty initial value.
                PrinoVex.Office.IOffice.OfficeFile objItem = (PrinoVex.Office.IOffice.OfficeFile)value;
                if (objItem != null)
                {
                    strFilePath = objItem.FilePath;
                }
                else
                {
                    // Returns null here, not empty, so a missing item differs from a failed cast.
                    strFilePath = null;
                }
            }
            catch (Exception ex)
            {
                Common.LogFile.Error(ex.Message);
                Common.LogFile.Error(ex.StackTrace);
            }
            return strFilePath;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way only; a two-way binding would fail when writing back.
            throw new NotSupportedException();
        }

        #endregion METHODS
    }
}
