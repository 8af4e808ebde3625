/*
 * Converts a longitude between a double and its display string for bindings, using the same scheme
 * as the latitude converter. Meters mode uses plain System.Convert. Degrees mode delegates to a
 * LongitudeSafeConverter held per instance. ConvertBack maps format and argument failures to null.
 */
using System;
using System.Windows.Data;

namespace MyShipPlugin.Convertors
{
    [ValueConversion(typeof(double), typeof(string))]
    public class MultiUnitsLongitudeConverter : IValueConverter
    {
        private CoordinateUnits _units = CoordinateUnits.Degrees;

        private IValueConverter baseConverter = new LongitudeSafeConverter();

        public CoordinateUnits Units
        {
            get { return _units; }
            set { _units = value; }
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (_units == CoordinateUnits.Meters)
            {
                // Formats with the current thread culture, and the culture argument goes unused in
                // this branch.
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
                    // Parses with the current thread culture, so the decimal separator the user
                    // types must match that culture.
                    return System.Convert.ToDouble(value);
                }
                else
                {
                    return baseConverter.ConvertBack(value, targetType, parameter, culture);
                }
            }
            catch (FormatException)
            {
                // Only FormatException and ArgumentException are swallowed, and an
                // OverflowException from huge input propagates.
                return null;
            }
            catch (ArgumentException)
            {
                return null;
            }
        }
    }
}
