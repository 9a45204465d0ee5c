/*
 * Adds a numeric ConverterParameter to a double binding value and subtracts it on the way back, so
 * 10 with "5" gives 15, and 15 converts back to 10.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace TrailMapManager.Common.Converters
{
    public class AddingConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double par;
            // The parameter is parsed with the current culture; if it is missing or not numeric,
            // the value passes through unchanged.
            if(Double.TryParse(parameter as string, out par))
            {
                return (double)value + par;
            }
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double par;
            if (Double.TryParse(parameter as string, out par))
            {
                return (double)value - par;
            }
            return value;
        }
    }
}
