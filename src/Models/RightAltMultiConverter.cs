/*
 * Turns two flags into a checked state that is true only when both flags are true.
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace DravoTo.Models
{
    public class RightAltMultiConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            bool isChecked = false;
            // Both entries are unboxed directly, so a null or non-bool value throws. For example,
            // (true,true) gives true and (true,false) gives false.
            if ((bool)values[0] && (bool)values[1])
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
            // Writing back always sets the first flag true and passes the incoming value through
            // unchanged as the second. Checking writes (true,true) and unchecking writes
            // (true,false).
            object[] bools = new object[2];
            bools[0] = true;
            bools[1] = value;
            return bools;
        }
    }

}
