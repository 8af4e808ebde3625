/*
 * Holds one point of the boat's trail, with a time-to-live that starts at 1 and drops on each
 * aging call. Each change raises a notification so bindings on TTL refresh.
 */
using System.ComponentModel;
using ESRI.ArcGIS.Client.Geometry;
using GisCore;
using System.ComponentModel.Composition;
using System.Windows;
using ESRI.ArcGIS.Client;

namespace MyShipPlugin
{
    public class BoatTracePoint : INotifyPropertyChanged
    {
        private double ttl;

        public event PropertyChangedEventHandler PropertyChanged;

        public double X
        {
            get;set;
        }

        public double Y
        {
            get ;set;
        }

        public double TTL
        {
            get
            {
                return ttl;
            }
        }

        /// <summary>
        /// Copies X and Y out of the MapPoint, so later changes to that point don't move this trail
        /// point.
        /// </summary>
        public BoatTracePoint(MapPoint position)
        {
            X = position.X;
            Y = position.Y;
            ttl = 1;
        }

        /// <summary>
        /// Each call subtracts 0.04, so 25 calls bring TTL from 1 to roughly 0 (floating-point).
        /// Nothing clamps it, so further calls make it negative.
        /// </summary>
        public void DoMeOlder()
        {
            ttl -= 0.04;
            PropertyChanged.Raise(() => this.TTL);
        }

    }
}
