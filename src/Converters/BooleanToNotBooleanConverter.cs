/*
 * Negates a bool for bindings in both directions; a value that is not a bool, null included,
 * counts as false and so converts to true.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace TvSeries.Converters
{
    public class BooleanToNotBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is bool && (bool)value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Convert(value, targetType, parameter, culture);
        }
    }
}
