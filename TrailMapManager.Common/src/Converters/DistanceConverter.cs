/*
 * Formats a distance in metres as display text, switching from metres to kilometres with fewer
 * decimals as the distance grows; ConvertBack returns its input unchanged.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace TrailMapManager.Common.Converters
{
    public class DistanceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a boxed double; NaN is shown as 0m.
            if (double.IsNaN((double)value))
                value = 0d;
            double result = (double)value;
            // For example, 42.4 gives "42m", 1234 gives "1.23km" and 25600 gives "25.6km"; the
            // numbers are formatted with the current culture.
            if (result < 100)
                return Math.Round(result, 0) + "m";
            else if (result > 100 && result < 10000)
            {
                var part = Math.Round(result / 1000.0, 2);
                return part.ToString() + "km";
            }
            else
                return Math.Round(result / 1000.0, 1).ToString() + "km";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
