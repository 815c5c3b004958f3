/*
 * Formats values for display as month/day/year text.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace ZalmeDex.Converters
{
    public class DateFormatConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The slash in the format string is the current culture's date separator.
            if (value is DateTime date)
                return date.ToString("MM/dd/yyyy");
            // Strings are parsed with the current culture, and then reformatted. Null or anything
            // unparseable is returned unchanged.
            if (value != null && DateTime.TryParse(value.ToString(), out DateTime parsed))
                return parsed.ToString("MM/dd/yyyy");
            return value;
        }

        /// <summary>
        /// One-way only: the shown text goes back as is, not as a DateTime.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
