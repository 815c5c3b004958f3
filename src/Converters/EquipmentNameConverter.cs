/*
 * Splits camel-case names for display and joins them back for storage.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace ZalmeDex.Converters
{
    public class EquipmentNameConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Inserts a space at each lowercase-to-uppercase boundary, so "PumpMotorA" becomes
            // "Pump Motor A". Digits and runs of capitals get no space.
            return value == null ? "" : Regex.Replace(value.ToString(), "(?<=[a-z])(?=[A-Z])", " ");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Strips every space, including any the source value already had.
            return value == null ? "" : value.ToString().Replace(" ", "");
        }
    }
}
