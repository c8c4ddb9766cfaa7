/*
 * Picks one of two Alt/Opt icon images for a multi-binding, based only on the first bound value.
 * Each call builds a new BitmapImage from an application pack URI.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using System.Windows.Media.Imaging;

namespace DravoTo.Models
{
    public class AltImageSourceConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            BitmapImage image = new BitmapImage(new Uri("pack://application:,,,/Resources/icons/AltOpt_w.png"));
            // A null or unset binding value (not yet a bool) shows the "_w" icon.
            if (values[0] is bool isOn && isOn)
            {
                // Only a boxed true in values[0] selects the icon without the "_w" suffix. Any
                // further entries in values are ignored.
                image = new BitmapImage(new Uri("pack://application:,,,/Resources/icons/AltOpt.png"));
            }
            else
            {
                image = new BitmapImage(new Uri("pack://application:,,,/Resources/icons/AltOpt_w.png"));
            }
            return image;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // The conversion is one-way, so a two-way binding that reaches this method throws
            // NotSupportedException.
            throw new NotSupportedException();
        }
    }

}
