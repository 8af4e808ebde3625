// Stand-in for the host application's plug-in SDK (GisCore): written from the plug-in's callers.
using System;

namespace GisCore
{
    /// <summary>
    /// A geographic position in degrees on a spherical earth.
    /// </summary>
    public class Coordinate
    {
        private const double EarthRadiusKm = 6371.0;

        public Coordinate(double longitude, double latitude)
        {
            Longitude = longitude;
            Latitude = latitude;
        }

        public double Longitude { get; private set; }

        public double Latitude { get; private set; }

        /// <summary>
        /// Initial great-circle bearing from this point to the other, in degrees from 0 to 360.
        /// </summary>
        public double Bearing(Coordinate other)
        {
            double lat1 = ToRadians(Latitude), lat2 = ToRadians(other.Latitude);
            double dLon = ToRadians(other.Longitude - Longitude);
            double y = Math.Sin(dLon) * Math.Cos(lat2);
            double x = Math.Cos(lat1) * Math.Sin(lat2) - Math.Sin(lat1) * Math.Cos(lat2) * Math.Cos(dLon);
            return (Math.Atan2(y, x) * 180 / Math.PI + 360) % 360;
        }

        /// <summary>
        /// Great-circle distance to the other point by the haversine formula, in kilometres.
        /// </summary>
        public double DistanceHaversine(Coordinate other)
        {
            double dLat = ToRadians(other.Latitude - Latitude);
            double dLon = ToRadians(other.Longitude - Longitude);
            double a = Math.Pow(Math.Sin(dLat / 2), 2) +
                       Math.Cos(ToRadians(Latitude)) * Math.Cos(ToRadians(other.Latitude)) * Math.Pow(Math.Sin(dLon / 2), 2);
            return 2 * EarthRadiusKm * Math.Asin(Math.Min(1, Math.Sqrt(a)));
        }

        private static double ToRadians(double degrees)
        {
            return degrees * Math.PI / 180;
        }
    }
}
