/*
 * Maps a bool binding value to Visibility for one-way bindings. True gives Visible; false gives
 * Collapsed, which also frees the element's layout space.
 */
using System;
using System.Windows.Data;
using System.Windows;

namespace Sylania.Converters
{
    public class ConverteBoolToVisibility : IValueConverter
    {
        //---------
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A value that is not a bool fails this cast and throws.
            bool result = (bool)value;

            Visibility visibility = Visibility.Collapsed;

            if (result)
                return Visibility.Visible;
            else
                return visibility;
        }

        //---------
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
