using System;
using System.Globalization;
using System.Windows.Data;

namespace MyShipPlugin.Convertors
{
    /// <summary>
    /// Shows an angle in degrees as text, and reads it back without throwing: text that is not a
    /// number, or a value beyond the limit either way, gives null.
    /// </summary>
    [ValueConversion(typeof(double), typeof(string))]
    public abstract class DegreesSafeConverter : IValueConverter
    {
        private readonly double _limit;

        protected DegreesSafeConverter(double limit)
        {
            _limit = limit;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return System.Convert.ToDouble(value, culture).ToString(culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double degrees;
            if (value is double)
            {
                degrees = (double)value;
            }
            else if (!double.TryParse(value as string, NumberStyles.Float, culture, out degrees))
            {
                return null;
            }
            // NaN fails this test too.
            return Math.Abs(degrees) <= _limit ? (object)degrees : null;
        }
    }
}
