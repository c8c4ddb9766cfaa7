/*
 * Turns two flags into a checked state that is true only when the first flag is true and the
 * second is false.
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace DravoTo.Models
{
    public class LeftShiftMultiConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            bool isChecked = false;
            // Both entries are unboxed directly, so a null or non-bool value throws. For example,
            // (true,false) gives true and (true,true) gives false.
            if ((bool)values[0] && !(bool)values[1])
            {
                isChecked = true;
            }
            else
            {
                isChecked = false;
            }
            return isChecked;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // Writing back always sets the first flag true and the second to the inverse. Checking
            // writes (true,false) and unchecking writes (true,true).
            object[] bools = new object[2];
            bools[0] = true;
            bools[1] = !(bool)value;
            return bools;
        }
    }

}
