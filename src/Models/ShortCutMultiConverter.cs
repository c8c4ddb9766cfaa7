/*
 * Builds a shortcut label from nine bound values: eight modifier flags followed by a key string.
 * Each true flag adds its modifier name with a trailing "+", in index order 0 to 7, and the key
 * text is appended last.
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace DravoTo.Models
{
    public class ShortCutMultiConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            string label = "";
            // Slots for false flags stay null, and concatenating null adds nothing, so only true
            // flags show up in the label.
            string[] modifierNames = new string[8];
            if (values != null)
            {
                for (int i = 0; i < 8; i++)
                {
                    // Each of the first eight entries is unboxed to bool, so each one must be a
                    // non-null bool.
                    if ((bool)values[i] == true)
                    {
                        switch (i)
                        {
                            case 0:
                                modifierNames[i] = "Control+";
                                break;
                            case 1:
                                modifierNames[i] = "Shift+";
                                break;
                            case 2:
                                modifierNames[i] = "Alt/Opt+";
                                break;
                            case 3:
                                modifierNames[i] = "Win⌘+";
                                break;
                            case 4:
                                modifierNames[i] = "Control R+";
                                break;
                            case 5:
                                modifierNames[i] = "Shift R+";
                                break;
                            case 6:
                                modifierNames[i] = "Alt/Opt R+";
                                break;
                            case 7:
                                modifierNames[i] = "Win⌘ R+";
                                break;

                        }

                    }
                }
            }

            for (int i = 0; i < 8; i++)
            {
                label += modifierNames[i];
            }

            // For example, flags 0 and 1 true with key "A" gives "Control+Shift+A".
            label += (string)values[8];

            return label;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // Splits only on spaces. "Control+Shift+A" comes back as one element, while "Alt/Opt
            // R+A" becomes "Alt/Opt" and "R+A".
            return ((string)value).Split(' ');
        }
    }

}
