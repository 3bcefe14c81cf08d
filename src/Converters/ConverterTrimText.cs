/*
 * Trims leading and trailing white space from a bound string for display; converting back is not
 * supported.
 */
using System;
using System.Windows.Data;

namespace Sylania.Converters
{
    public class ConverterTrimText : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Any value that is not a string, including null, comes out as null.
            string text = value as string;
            if (text != null)
                text = text.Trim();

            return text;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
