using System;
using System.Windows.Data;
using System.Globalization;
using System.Windows.Media.Imaging;

namespace DravoTo.Models
{
    public class GUIImageSourceConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            BitmapImage i = new BitmapImage(new Uri("pack://application:,,,/Resources/icons/command_w.png"));
            // values[0] must already be a bool; a null or unset binding value fails on this cast.
            if ((bool)values[0])
            {
                // True picks command.png, false the "_w" icon; each call makes a new image.
                i = new BitmapImage(new Uri("pack://application:,,,/Resources/icons/command.png"));
            }
            else
            {
                i = new BitmapImage(new Uri("pack://application:,,,/Resources/icons/command_w.png"));
            }
            return i;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

}
