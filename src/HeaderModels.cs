/*
 * Holds the bindable state for a header display: GPS status, the cursor's position relative to the
 * boat, boat readings and navigation values. Each class keeps plain fields, and every setter
 * stores the value and calls Raise on PropertyChanged without comparing it to the old value.
 * GpsStatusModel derives Quality, StatusDescription, TrajectoryText and TimeForDisplay from its
 * inputs, so setting one input can raise several notifications. CursorModel subscribes to the
 * BoatModel it is given and recomputes bearing and distance from boat to cursor whenever a boat
 * property or a cursor coordinate is set.
 */
using System;
using GisCore;
using System.ComponentModel;

namespace MyShipPlugin
{
    /// <summary>
    /// GPS state for the header. HasFix, PDOP, SateliteCount, Trajectory and the two times are the
    /// inputs. Quality, StatusDescription, TrajectoryText and TimeForDisplay are recomputed from
    /// them inside the input setters.
    /// </summary>
    public class GpsStatusModel : INotifyPropertyChanged
    {
        private bool _hasFix = false;
        private DateTime? _gpsTime = null;
        private DateTime? _systemTime = null;
        private int? _sateliteCount = null;
        /// <summary>
        /// NaN means no PDOP has been received. UpdateQuality then rates the signal by the fix
        /// alone.
        /// </summary>
        private double _pdop = double.NaN;
        private SignalQuality _quality = SignalQuality.None;
        /// <summary>
        /// Starts true, so the first fix shows "Ok" until a trajectory status says otherwise.
        /// </summary>
        private bool trajectory = true;
        /// <summary>
        /// "-" is the text used while there is no fix, which matches the starting value of _hasFix.
        /// </summary>
        private string trajectoryText = "-";
        /// <summary>
        /// Stays null until UpdateTimeForDisplay finds a time for the current fix state.
        /// </summary>
        private string _timeForDisplay;
        public GpsStatusModel()
        {
        }

        public string TrajectoryText
        {
            get { return this.trajectoryText; }
            set
            {
                this.trajectoryText = value;
                // Raises a notification even when the same text is assigned again.
                PropertyChanged.Raise(() => TrajectoryText);
            }
        }

        public bool Trajectory
        {
            get { return this.trajectory; }
            set
            {
                this.trajectory = value;
                PropertyChanged.Raise(() => Trajectory);

                if (trajectory == false)
                {
                    // With a fix the label becomes "Ok" for true and "Mimo" for false. Without a
                    // fix it stays "-" whatever the flag is.
                    TrajectoryText = (HasFix ? (trajectory ? "Ok" : "Mimo") : "-");
                }
                else
                {
                    TrajectoryText = (HasFix ? (trajectory ? "Ok" : "Mimo") : "-");
                }
            }

        }

        public SignalQuality Quality
        {
            get
            { return _quality; }

            // Private, so only UpdateQuality changes the rating.
            private set
            {
                _quality = value;
                PropertyChanged.Raise(() => Quality);
                // StatusDescription embeds the Quality text, so it has to be re-announced whenever
                // Quality changes.
                PropertyChanged.Raise(() => StatusDescription);
            }
        }

        public bool HasFix
        {
            get
            { return _hasFix; }
            set
            {
                _hasFix = value;
                // Quality is recomputed before HasFix is announced, so a handler reacting to
                // HasFix already reads the matching Quality.
                UpdateQuality();
                PropertyChanged.Raise(() => HasFix);
                PropertyChanged.Raise(() => StatusDescription);
                // The trajectory label depends on the fix as well as on Trajectory, so it is
                // refreshed here too.
                TrajectoryText = (HasFix ? (Trajectory ? "Ok" : "Mimo") : "-");
            }
        }

        public DateTime? GpsTime
        {
            get
            { return _gpsTime; }
            set
            {
                _gpsTime = value;
                PropertyChanged.Raise(() => GpsTime);
                // The displayed time is re-chosen only when GpsTime or SystemTime is set. The
                // HasFix setter does not call UpdateTimeForDisplay.
                UpdateTimeForDisplay();
            }
        }

        public DateTime? SystemTime
        {
            get
            { return _systemTime; }
            set
            {
                _systemTime = value;
                PropertyChanged.Raise(() => SystemTime);
                UpdateTimeForDisplay();
            }
        }

        public string TimeForDisplay
        {
            get
            { return _timeForDisplay; }

            set
            {
                _timeForDisplay = value;
                PropertyChanged.Raise(() => TimeForDisplay);
            }
        }

        public double PDOP
        {
            get
            { return _pdop; }
            set
            {
                _pdop = value;
                // A new PDOP can move Quality between Ok, Warning and Error while a fix is held.
                UpdateQuality();
                PropertyChanged.Raise(() => PDOP);
            }
        }

        public int? SateliteCount
        {
            get
            { return _sateliteCount; }
            set
            {
                _sateliteCount = value;
                PropertyChanged.Raise(() => SateliteCount);
                // The satellite count is part of StatusDescription.
                PropertyChanged.Raise(() => StatusDescription);
            }
        }

        /// <summary>
        /// Has no backing field. The text is rebuilt on every read, so it relies on the explicit
        /// Raise calls in the HasFix, Quality and SateliteCount setters.
        /// </summary>
        public string StatusDescription
        {
            get
            {
                return GetGpsStatusDescription();
            }
        }

        private string GetGpsStatusDescription()
        {
            // For example, with a fix, Quality Ok and 7 satellites this gives "FIX\nSignal: Ok
            // Satelites: 7 " with a trailing space. A null count prints "-".
            return
                $"{(HasFix ? "FIX" : "NO FIX")}\nSignal: {Quality.ToString()} Satelites: {(_sateliteCount.HasValue ? _sateliteCount.ToString() : "-")} ";
        }

        private void UpdateQuality()
        {
            // Without a fix the result is always None. With a fix and NaN PDOP it is Ok. Otherwise
            // the thresholds apply: PDOP 3.5 gives Error, 3.0 gives Warning because it is not
            // above 3, 2.5 gives Warning, and 2.0 gives Ok.
            if (double.IsNaN(PDOP))
            {
                this.Quality = HasFix ? SignalQuality.Ok : SignalQuality.None;
            }
            else
            {
                if (!HasFix)
                {
                    this.Quality = SignalQuality.None;
                }
                else
                {
                    if (PDOP > 3)
                    {
                        this.Quality = SignalQuality.Error;
                    }
                    else if (PDOP > 2)
                    {
                        this.Quality = SignalQuality.Warning;
                    }
                    else
                    {
                        this.Quality = SignalQuality.Ok;
                    }
                }
            }
        }

        /// <summary>
        /// With a fix it shows the GPS time, otherwise the system time, both in the "T" long-time
        /// pattern of the current culture. If the chosen time is null, the previous text is kept.
        /// Any exception from formatting or from listeners is swallowed.
        /// </summary>
        public void UpdateTimeForDisplay()
        {
            try
            {
                if (HasFix)
                {
                    if (_gpsTime.HasValue)
                        TimeForDisplay = _gpsTime.Value.ToString("T");
                }
                else
                {
                    if (_systemTime.HasValue)
                        TimeForDisplay = _systemTime.Value.ToString("T");
                }
            }
            catch (Exception)
            {
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
    }

    /// <summary>
    /// Cursor position plus its bearing and distance from the boat. The boat passed to the
    /// constructor must not be null, because its PropertyChanged is subscribed to immediately.
    /// </summary>
    public class CursorModel : INotifyPropertyChanged
    {
        private BoatModel _boat;
        /// <summary>
        /// NaN until a cursor position is set.
        /// </summary>
        private double _latitude = double.NaN;
        private double _longitude = double.NaN;
        /// <summary>
        /// Souřadnice X vyjadřující aktuální polohu kurzoru (v S-JTSK)
        /// </summary>
        private double _x = double.NaN;
        /// <summary>
        /// Souřadnice Y vyjadřující aktuální polohu kurzoru (v S-JTSK)
        /// </summary>
        private double _y = double.NaN;

        /// <summary>
        /// Derived values, written only by UpdateProperty through the private setters.
        /// </summary>
        private double _bearing = double.NaN;
        private double _distance = double.NaN;

        public CursorModel(BoatModel boat)
        {
            _boat = boat;
            // Any boat property change, including SOG, depth or waterway text, triggers a
            // recomputation.
            boat.PropertyChanged += boat_PropertyChanged;
        }

        private void boat_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateProperty();
        }

        private string depthCursorText = "-";

        private string correctionCursor = "-";

        private void UpdateProperty()
        {
            // When either point has a NaN coordinate, Bearing and Distance are first set to NaN.
            if (double.IsNaN(_boat.Latitude) ||
                double.IsNaN(_boat.Longitude) ||
                double.IsNaN(Latitude) ||
                double.IsNaN(Longitude))
            {
                Bearing = double.NaN;
                Distance = double.NaN;
            }

            // Both points are built with longitude first and latitude second.
            Coordinate boatPoint = new Coordinate(_boat.Longitude, _boat.Latitude);
            Coordinate cursorPoint = new Coordinate(Longitude, Latitude);
            Bearing = boatPoint.Bearing(cursorPoint);
            // The haversine result is scaled by 1000, so a result of 0.25 is stored as 250.
            Distance = boatPoint.DistanceHaversine(cursorPoint) * 1000;
        }

        public double Latitude
        {
            get
            {
                return _latitude;
            }
            set
            {
                _latitude = value;
                // The recomputation runs before Latitude is announced, so the Bearing and Distance
                // notifications arrive first.
                UpdateProperty();
                PropertyChanged.Raise(() => Latitude);
            }
        }

        public double Longitude
        {
            get
            {
                return _longitude;
            }
            set
            {
                _longitude = value;
                UpdateProperty();
                PropertyChanged.Raise(() => Longitude);
            }
        }

        /// <summary>
        /// Souřadnice X vyjadřující aktuální polohu kurzoru (v S-JTSK)
        /// </summary>
        public double X
        {
            get { return _x; }

            set
            {
                _x = value;
                // Setting X or Y re-runs UpdateProperty, but the calculation reads only Latitude
                // and Longitude, so the result does not change.
                UpdateProperty();
                PropertyChanged.Raise(() => X);
            }
        }

        /// <summary>
        /// Souřadnice Y vyjadřující aktuální polohu kurzoru (v S-JTSK)
        /// </summary>
        public double Y
        {
            get { return _y; }

            set
            {
                _y = value;
                UpdateProperty();
                PropertyChanged.Raise(() => Y);
            }
        }

        public double Bearing
        {
            get { return _bearing; }
            // Private, so the value always comes from UpdateProperty.
            private set
            {
                _bearing = value;
                PropertyChanged.Raise(() => Bearing);
            }
        }

        public double Distance
        {
            get { return _distance; }
            private set
            {
                _distance = value;
                PropertyChanged.Raise(() => Distance);
            }
        }

        /// <summary>
        /// Hloubka
        /// </summary>
        public string DepthCursorText
        {
            get
            {
                return this.depthCursorText;
            }

            set
            {
                this.depthCursorText = value;
                PropertyChanged.Raise(() => DepthCursorText);
            }
        }

        public string CorrectionCursor
        {
            get
            {
                return this.correctionCursor;
            }

            set
            {
                this.correctionCursor = value;
                PropertyChanged.Raise(() => CorrectionCursor);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }

    /// <summary>
    /// Plain container for boat readings with no derived values. Its fields are declared in the
    /// region at the end. Every set raises PropertyChanged, which CursorModel uses as its trigger.
    /// </summary>
    public class BoatModel : INotifyPropertyChanged
    {
        public double Latitude
        {
            get
            {
                return _latitude;
            }
            set
            {
                _latitude = value;
                PropertyChanged.Raise(() => Latitude);
            }
        }

        public double Longitude
        {
            get { return _longitude; }
            set
            {
                _longitude = value;
                PropertyChanged.Raise(() => Longitude);
            }
        }
        
        public double COG
        { 
            get { return _cog; }
            set
            {
                _cog = value;
                PropertyChanged.Raise(() => COG);
            }
        }

        public double SOG
        {
            get { return _sog; }
            set
            {
                _sog = value;
                PropertyChanged.Raise(() => SOG);
            }
        }


        public double RawSOG
        {
            get { return _rawSog; }
            set
            {
                _rawSog = value;
                PropertyChanged.Raise(() => RawSOG);
            }
        }
        public string WaterwayDesc
        {
            get
            {
                return _waterwayDesc;
            }
            set
            {
                _waterwayDesc = value;
                PropertyChanged.Raise(() => WaterwayDesc);
            }
        }

        public string DepthText
        {
            get
            {
                return this.depthText;
            }

            set
            {
                this.depthText = value;
                PropertyChanged.Raise(() => DepthText);
            }
        }

        /// <summary>
        /// Null while no depth status has been received. The plugin writes it from the depth:status
        /// event only when the value differs.
        /// </summary>
        public bool? Depth
        {
            get
            {
                return depth;
            }

            set
            {
                this.depth = value;
                PropertyChanged.Raise(() => Depth);
            }
        }

        #region Další parametry
        /// <summary>
        /// NaN marks an unknown position. CursorModel checks for it before computing bearing and
        /// distance.
        /// </summary>
        private double _latitude = double.NaN;
        private double _longitude = double.NaN; 
        
        private double _cog = double.NaN;
        private double _sog = double.NaN;
        private double _rawSog = double.NaN;

        private string _waterwayDesc = string.Empty;

        private bool? depth = null;

        private string depthText = "-";
        #endregion
       
        public event PropertyChangedEventHandler PropertyChanged;
    }

    /// <summary>
    /// Navigation values filled from the navigation data event. Null means the value was never
    /// received or was sent as null.
    /// </summary>
    public class NavigationModel : INotifyPropertyChanged
    {
        private string _wpt;
        private double? _xte;
        private TimeSpan? _ttg;
        private double? _bearing;
        private double? _distance;

        public string WPT
        {
            get
            {
                return _wpt;
            }
            set
            {
                _wpt = value;
                PropertyChanged.Raise(() => WPT);
            }
        }
        public double? XTE
        {
            get
            {
                return _xte;
            }
            set
            {
                _xte = value;
                PropertyChanged.Raise(() => XTE);
            }
        }
        public TimeSpan? TTG
        {
            get
            {
                return _ttg;
            }
            set
            {
                _ttg = value;
                PropertyChanged.Raise(() => TTG);
            }
        }
        public double? Bearing
        {
            get
            {
                return _bearing;
            }
            set
            {
                _bearing = value;
                PropertyChanged.Raise(() => Bearing);
            }
        }
        public double? Distance
        {
            get { return _distance; }
            set
            {
                _distance = value;
                PropertyChanged.Raise(() => Distance);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
