/*
 * Converts a latitude between a double and its display string for bindings, choosing the method by
 * Units. In Meters mode it uses plain System.Convert. Otherwise it hands both directions to its
 * own LatitudeSafeConverter instance. ConvertBack turns format and argument errors into null, but
 * Convert has no such guard.
 */
using System;
using System.Windows.Data;

namespace MyShipPlugin.Convertors
{
    [ValueConversion(typeof(double), typeof(string))]
    public class MultiUnitsLatitudeConverter : IValueConverter
    {
        private CoordinateUnits _units = CoordinateUnits.Degrees;

        private IValueConverter baseConverter = new LatitudeSafeConverter();

        public CoordinateUnits Units
        {
            get { return _units; }
            set { _units = value; }
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (_units == CoordinateUnits.Meters)
            {
                // Convert.ToString(object) formats with the current thread culture, not the
                // culture argument.
                return System.Convert.ToString(value);
            }
            else
            {
                return baseConverter.Convert(value, targetType, parameter, culture);
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                if (_units == CoordinateUnits.Meters)
                {
                    return System.Convert.ToDouble(value);
                } else
                {
                    return baseConverter.ConvertBack(value, targetType, parameter, culture);
                }
            }
            catch (FormatException)
            {
                // OverflowException is not caught here, so out-of-range text still throws.
                return null;
            }
            catch (ArgumentException)
            {
                return null;
            }
        }
    }
}
