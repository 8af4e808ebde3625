// Stand-in for the map library's geometry types: written from the plug-in's callers.
using System;

namespace ESRI.ArcGIS.Client.Geometry
{
    public abstract class Geometry
    {
        /// <summary>
        /// The smallest envelope that holds the geometry.
        /// </summary>
        public abstract Envelope Extent { get; }
    }

    public class MapPoint : Geometry
    {
        public MapPoint()
        {
        }

        public MapPoint(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; set; }

        public double Y { get; set; }

        public override Envelope Extent
        {
            get { return new Envelope(X, Y, X, Y); }
        }
    }

    public class Envelope : Geometry
    {
        public Envelope(double xMin, double yMin, double xMax, double yMax)
        {
            XMin = Math.Min(xMin, xMax);
            YMin = Math.Min(yMin, yMax);
            XMax = Math.Max(xMin, xMax);
            YMax = Math.Max(yMin, yMax);
        }

        public double XMin { get; private set; }

        public double YMin { get; private set; }

        public double XMax { get; private set; }

        public double YMax { get; private set; }

        public double Width
        {
            get { return XMax - XMin; }
        }

        public double Height
        {
            get { return YMax - YMin; }
        }

        public override Envelope Extent
        {
            get { return this; }
        }

        /// <summary>
        /// True when the two envelopes share at least one point.
        /// </summary>
        public bool Intersects(Envelope other)
        {
            return other != null && XMin <= other.XMax && other.XMin <= XMax && YMin <= other.YMax && other.YMin <= YMax;
        }

        /// <summary>
        /// A copy scaled by the factor about the centre: 0.8 makes it a fifth smaller each way.
        /// </summary>
        public Envelope Expand(double factor)
        {
            double halfWidth = Width * factor / 2, halfHeight = Height * factor / 2;
            double centreX = (XMin + XMax) / 2, centreY = (YMin + YMax) / 2;
            return new Envelope(centreX - halfWidth, centreY - halfHeight, centreX + halfWidth, centreY + halfHeight);
        }

        /// <summary>
        /// The smallest envelope that holds both.
        /// </summary>
        public Envelope Union(Envelope other)
        {
            return new Envelope(Math.Min(XMin, other.XMin), Math.Min(YMin, other.YMin),
                                Math.Max(XMax, other.XMax), Math.Max(YMax, other.YMax));
        }
    }

    public class SpatialReference
    {
        public SpatialReference(int wkid)
        {
            WKID = wkid;
        }

        public int WKID { get; private set; }
    }
}
