using System;
using System.ComponentModel.Composition;
using System.Windows;
using GisCore;
using Telerik.Windows.Controls;
using ESRI.ArcGIS.Client;
using ESRI.ArcGIS.Client.Geometry;
using Xceed.Wpf.Toolkit;
using ESRI.ArcGIS.Client.Symbols;
using IntegerUpDown = Xceed.Wpf.Toolkit.IntegerUpDown;
using RadRibbonButton = Telerik.Windows.Controls.RadRibbonButton;
using System.ComponentModel;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using ColorPicker = Xceed.Wpf.Toolkit.ColorPicker;

namespace MyShipPlugin
{
    /// <summary>
    /// GPS receiver state for display. Every setter raises PropertyChanged for itself and for any
    /// text derived from it.
    /// </summary>
    public class GpsStatusModel : INotifyPropertyChanged
    {
        private bool _hasFix = false;
        private DateTime? _gpsTime = null;
        private DateTime? _systemTime = null;
        private int? _sateliteCount = null;
        private double _pdop = double.NaN;
        private SignalQuality _quality = SignalQuality.None;
        private bool trajectory = true;
        private string trajectoryText = "-";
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

            private set
            {
                _quality = value;
                PropertyChanged.Raise(() => Quality);
                // StatusDescription is built from Quality, so bound text must be told to refresh
                // whenever Quality changes.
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
                // Quality is updated before HasFix is raised, so anyone handling the HasFix change
                // already reads the matching Quality.
                UpdateQuality();
                PropertyChanged.Raise(() => HasFix);
                PropertyChanged.Raise(() => StatusDescription);
                // The trajectory text depends on both HasFix and Trajectory: "-" without a fix,
                // "Ok" or "Mimo" with one.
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
                // A new PDOP changes quality only while there is a fix. Without a fix Quality
                // stays None whatever the value.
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
                // The satellite count is part of StatusDescription, so that text is refreshed too.
                PropertyChanged.Raise(() => StatusDescription);
            }
        }

        public string StatusDescription
        {
            get
            {
                return GetGpsStatusDescription();
            }
        }

        /// <summary>
        /// Multi-line text for the status panel, for example "FIX\nSignal: Warning Satelites: 7 ".
        /// With a null count the number shows as "-".
        /// </summary>
        private string GetGpsStatusDescription()
        {
            return
                $"{(HasFix ? "FIX" : "NO FIX")}\nSignal: {Quality.ToString()} Satelites: {(_sateliteCount.HasValue ? _sateliteCount.ToString() : "-")} ";
        }

        /// <summary>
        /// Works out signal quality from fix and PDOP. Without a fix it is always None. With a fix
        /// and no PDOP reading (NaN) it is Ok. Otherwise PDOP up to 2 gives Ok, above 2 up to 3
        /// gives Warning, and above 3 gives Error. For example, 2.0 is Ok, 2.5 and 3.0 are Warning,
        /// and 3.1 is Error.
        /// </summary>
        private void UpdateQuality()
        {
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
        /// Shows GPS time while there is a fix and system time otherwise, using the current
        /// culture's long time pattern. If the chosen time is null, the previous text stays. The
        /// HasFix setter does not call this, so a change of fix shows up at the next time update.
        /// Any exception leaves the text unchanged.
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
    /// Cursor position on the map, plus the bearing and distance to it from the own ship. NaN means
    /// unknown, which is also the starting state.
    /// </summary>
    public class CursorModel : INotifyPropertyChanged
    {
        private BoatModel _boat;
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

        private double _bearing = double.NaN;
        private double _distance = double.NaN;

        /// <summary>
        /// The cursor listens to every change on the boat, including COG and SOG, and recomputes
        /// bearing and distance each time. The boat's event keeps a reference to this cursor for as
        /// long as the boat lives.
        /// </summary>
        public CursorModel(BoatModel boat)
        {
            _boat = boat;
            boat.PropertyChanged += boat_PropertyChanged;
        }

        private void boat_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateProperty();
        }

        private string depthCursorText = "-";

        private string correctionCursor = "-";

        /// <summary>
        /// Bearing and distance run from the boat to the cursor, both in geographic coordinates.
        /// The haversine result is scaled by 1000, so 1.25 becomes 1250.
        /// </summary>
        private void UpdateProperty()
        {
            if (double.IsNaN(_boat.Latitude) ||
                double.IsNaN(_boat.Longitude) ||
                double.IsNaN(Latitude) ||
                double.IsNaN(Longitude))
            {
                Bearing = double.NaN;
                Distance = double.NaN;
            }

            Coordinate boatPoint = new Coordinate(_boat.Longitude, _boat.Latitude);
            Coordinate cursorPoint = new Coordinate(Longitude, Latitude);
            Bearing = boatPoint.Bearing(cursorPoint);
            Distance = (boatPoint.DistanceHaversine(cursorPoint)) * 1000;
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
                // Bearing and Distance are recomputed and raised before Latitude itself is raised.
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
                // X and Y are not used in the bearing or distance calculation, but setting them
                // still triggers a recompute.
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
        /// Hlouybka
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
    /// Own ship state. Position, COG and SOG start as NaN, meaning no reading yet. Depth starts as
    /// null and DepthText as "-".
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
    /// Route guidance values. Null means no value is available, and every field starts as null.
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

    public class ShipGroup : MenuControl
    {
        protected override MenuControlRegistration GetRegistration()
        {
            return
                new MenuControlRegistration { Path = "HomeRibbonTab", Index = 0, MenuType = MenuControlType.RIBBON };
        }

        protected override FrameworkElement GetRegistrationControl()
        {
            // The group's name is the class name, "ShipGroup". Other controls register under the
            // path "HomeRibbonTab/ShipGroup", so renaming this class moves or breaks them.
            var backstagebtn = new RadRibbonGroup
            {
                Name = this.GetType().Name,
                Header = "Loď",
                Icon = null
            };

            return backstagebtn;
        }
    }

    public class MapNavigationPanel : MenuControl
    {
        public RadRibbonButton CenterBtn { get; set; }

        public RadRibbonButton ZoomInBtn { get; set; }

        public RadRibbonButton ZoomOutBtn { get; set; }

        #region Registration

        /// <summary>
        /// Index orders this panel within the Ship group. This panel is 1 and the settings button
        /// is 5.
        /// </summary>
        protected override MenuControlRegistration GetRegistration()
        {
            return
                new MenuControlRegistration
                {
                    Path = "HomeRibbonTab/ShipGroup",
                    Index = 1,
                    MenuType = MenuControlType.RIBBON
                };
        }

        protected override FrameworkElement GetRegistrationControl()
        {
            var panel = new StackPanel { Orientation = Orientation.Horizontal };
            var outerPanel = new StackPanel { Orientation = Orientation.Vertical };

            CenterBtn = new RadRibbonButton()
            {
                LargeImage = new BitmapImage(new Uri("/MyShipPlugin;component/icons/zoom-ship.png", UriKind.RelativeOrAbsolute)),
                SmallImage = new BitmapImage(new Uri("/MyShipPlugin;component/icons/zoom-center_16px.png", UriKind.RelativeOrAbsolute)),
                Text = "Centrovat",
                Size = Telerik.Windows.Controls.RibbonView.ButtonSize.Large
            };
            // The center button passes itself as the command parameter, so the attached command
            // can reach the button.
            CenterBtn.CommandParameter = CenterBtn;

            ZoomInBtn = new RadRibbonButton()
            {
                SmallImage = new BitmapImage(new Uri("/MyShipPlugin;component/icons/zoom-in_16px.png", UriKind.RelativeOrAbsolute)),
                LargeImage = new BitmapImage(new Uri("/MyShipPlugin;component/icons/zoom-in_32.png", UriKind.RelativeOrAbsolute)),
                Text = "Přiblížit",
                Size = Telerik.Windows.Controls.RibbonView.ButtonSize.Large
            };
            // Zoom in and zoom out differ only by this number, which the attached command reads as
            // its parameter: 0.5 for in, 2.0 for out.
            ZoomInBtn.CommandParameter = 0.5;

            ZoomOutBtn = new RadRibbonButton()
            {
                SmallImage = new BitmapImage(new Uri("/MyShipPlugin;component/icons/zoom-out_16px.png", UriKind.RelativeOrAbsolute)),
                LargeImage = new BitmapImage(new Uri("/MyShipPlugin;component/icons/zoom-out_32.png", UriKind.RelativeOrAbsolute)),
                Size = Telerik.Windows.Controls.RibbonView.ButtonSize.Large,
                Text = "Oddálit"
            };
            ZoomOutBtn.CommandParameter = 2.0;


            // The vertical panel goes in first and holds no children, so it sits left of the three
            // buttons.
            panel.Children.Add(outerPanel);
            panel.Children.Add(CenterBtn);
            panel.Children.Add(ZoomInBtn);
            panel.Children.Add(ZoomOutBtn);
            return panel;
        }

        #endregion Registration



    }

    public class BasemapSettings : MenuControl
    {
        public IntegerUpDown FixRangeRingNumeric
        {
            get;
            set;
        }

        public ColorPicker FixRangeColorPicker
        {
            get;
            set;
        }

        public RadNumericUpDown OpacityNumeric
        {
            get;
            set;
        }

        public RadRibbonGallery ShipShapeGallery
        {
            get;
            set;
        }

        public RadNumericUpDown OwnShipScreenPositionPercentageUpDown
        {
            get;
            set;
        }

        Telerik.Windows.Controls.RadGalleryItem[] _shipGalleryItems;

        public BasemapSettings()
        {
            // Five gallery items. The Tag values 1 to 5 go with the images ShipShapeT1 to
            // ShipShapeT5.
            _shipGalleryItems = new RadGalleryItem[5];
            Image image = new Image()
            {
                Source = new BitmapImage(new Uri("/MyShipPlugin;component/icons/ShipShapeT1.png", UriKind.RelativeOrAbsolute)),
                Height = 40,
            };

            _shipGalleryItems[0] = new RadGalleryItem()
            {
                Content = image,
                Tag = 1,
                Width = 40
            };

            image = new Image()
            {
                Source = new BitmapImage(new Uri("/MyShipPlugin;component/icons/ShipShapeT2.png", UriKind.RelativeOrAbsolute)),
                Height = 40,
            };

            _shipGalleryItems[1] = new RadGalleryItem()
            {
                Content = image,
                Tag = 2,
                Width = 40
            };

            image = new Image()
            {
                Source = new BitmapImage(new Uri("/MyShipPlugin;component/icons/ShipShapeT3.png", UriKind.RelativeOrAbsolute)),
                Height = 40,
            };

            _shipGalleryItems[2] = new RadGalleryItem()
            {
                Content = image,
                Tag = 3,
                Width = 40
            };

            image = new Image()
            {
                Source = new BitmapImage(new Uri("/MyShipPlugin;component/icons/ShipShapeT4.png", UriKind.RelativeOrAbsolute)),
                Height = 40,
            };

            _shipGalleryItems[3] = new RadGalleryItem()
            {
                Content = image,
                Tag = 4,
                Width = 40
            };

            image = new Image()
            {
                Source = new BitmapImage(new Uri("/MyShipPlugin;component/icons/ShipShapeT5.png", UriKind.RelativeOrAbsolute)),
                Height = 40,
            };

            _shipGalleryItems[4] = new RadGalleryItem()
            {
                Content = image,
                Tag = 5,
                Width = 40
            };
        }

        #region Registration

        protected override MenuControlRegistration GetRegistration()
        {
            return
                new MenuControlRegistration
                {
                    Path = "HomeRibbonTab/ShipGroup",
                    Index = 5,
                    MenuType = MenuControlType.RIBBON
                };
        }

        protected override FrameworkElement GetRegistrationControl()
        {
            var backstagebtn = new RadRibbonSplitButton()
            {
                SmallImage = new BitmapImage(new Uri("/MyShipPlugin;component/icons/settings2_16x16.png", UriKind.RelativeOrAbsolute)),
                LargeImage = new BitmapImage(new Uri("/MyShipPlugin;component/icons/settings32.png", UriKind.RelativeOrAbsolute)),
                Text = "Loď",
                Size = Telerik.Windows.Controls.RibbonView.ButtonSize.Large,
                ToolTip = "Nastavení parametru lodě"
            };

            StackPanel sp = new StackPanel();

            // The controls are added to this panel after it becomes the drop-down content: the
            // three range ring controls, the position box and the ship gallery.
            backstagebtn.DropDownContent = sp;

            // Range ring radius in whole metres. Each step changes it by 10.
            FixRangeRingNumeric = new IntegerUpDown()
            {
                FormatString = "N0",
                Increment = 10,
                ToolTip = "Poloměr kružnice dosahu v metrech"
            };

            FixRangeColorPicker = new ColorPicker
            {
                ToolTip = "Barva okraje kružnice dosahu",
                Margin = new Thickness(2)
            };

            // Opacity runs from 0.1 to 1 in steps of 0.1, so the ring cannot be made fully
            // transparent from here.
            OpacityNumeric = new RadNumericUpDown()
            {
                Maximum = 1,
                Minimum = 0.1,
                SmallChange = 0.1,
                Margin = new Thickness(2),
                ToolTip = "Průhlednost kružnice dosahu"
            };
            sp.Children.Add(FixRangeRingNumeric);
            sp.Children.Add(FixRangeColorPicker);
            sp.Children.Add(OpacityNumeric);
           
            
            sp.Children.Add(new TextBlock { Text = "Umístění lodi na obrazovce", Margin = new Thickness(2), FontWeight = System.Windows.FontWeights.Bold });
            // Where the ship sits on screen, as a fraction of the height: 0 is the top, 0.5 the
            // middle and 1 the bottom.
            OwnShipScreenPositionPercentageUpDown = new RadNumericUpDown() 
            { 
                ToolTip = "Umístění lodi na obrazovce. (0.0 = nahoře, 0.5 = uprostřed, 1 = dole)",
                Minimum = 0,
                Maximum = 1,
                SmallChange = 0.1,
                Margin = new Thickness(2)
            };

            sp.Children.Add(OwnShipScreenPositionPercentageUpDown);
            // SelectedValuePath is "Tag", so the gallery's selected value is the integer 1 to 5,
            // not the item itself.
            ShipShapeGallery = new Telerik.Windows.Controls.RadRibbonGallery()
            {
                Name = "shipShapeGallery",
                SelectedValuePath = "Tag",
                ItemsSource = _shipGalleryItems
            };

            sp.Children.Add(ShipShapeGallery);
            return backstagebtn;
        }

        #endregion Registration
    }

}
