/*
 * Provides a dockable plugin window where the user types X and Y in a chosen spatial reference,
 * sees them validated, and zooms the map to a pin at that point. MEF creates it: the constructor
 * sets the title and first SRS, and OnImportsSatisfied then builds the FindCoordinatesModel and
 * MapVisualizer that later calls depend on. Validation runs the entered values through the shared
 * latitude and longitude converters, whose units follow SelectedSRS, and feeds both the
 * IDataErrorInfo indexer and the zoom command's enablement. Running the command replaces the
 * model's single point, sends a notification and zooms to the layer; hiding the control clears the
 * pin.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Linq;
using GisCore;
using GisCore.PluginInterfaces;
using GisCore.WindowComponents;
using MyShipPlugin.FindCoordinates;
using MyShipPlugin.Convertors;

namespace MyShipPlugin
{
    [Export(typeof(IPluginWindow))]
    [Export]
    public partial class FindCoordinatesWindow : UserControl, IPluginWindow, IWindowInfo, IWindow, IPartImportsSatisfiedNotification, INotifyPropertyChanged, IDataErrorInfo
    {
        /// <summary>
        /// Only one SRS is offered, WGS 84 geographic in degrees; SRSDescriptions copies this array
        /// into a list, so the constructor's FirstOrDefault picks it.
        /// </summary>
        private static SRSGuiDescription[] SRS_DEFINITIONS = new[]
        {
            new SRSGuiDescription
            {
                SRS = 4326,
                Name = "Geographics / WGS 84",
                XAxisName = "Longitude",
                YAxisName = "Latitude", 
                Units = CoordinateUnits.Degrees,
                Description = "Geographics coordinates using datum WGS84"
            }
        };

        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Static, so every window instance shares these converters and the units set by whichever
        /// instance last changed its SelectedSRS.
        /// </summary>
        private static MultiUnitsLatitudeConverter _latitudeConverter = new MultiUnitsLatitudeConverter();
        private static MultiUnitsLongitudeConverter _longitudeConverter = new MultiUnitsLongitudeConverter();

        private SRSGuiDescription _selectedSRS;
        private List<SRSGuiDescription> _srsDescriptions = new List<SRSGuiDescription>(SRS_DEFINITIONS);
        private bool _isWindowVisible = false;
        private double _x = 0;
        private double _y = 0;
        private MapVisualizer _mapVisualizer;
        private FindCoordinatesModel _findCoordinatesModel;
        private ICommand _zoomToCoordinatesCommand;

        [Import]
        private IControlManager _controlManager;

        [Import(typeof(IMapPlugin))]
        private IMapPlugin mapView;

        [Import]
        private IMapPlugin _mapWindow;

        [Import]
        private IMapPlugin MapView { get; set; }


        /// <summary>
        /// The plugin event manager.
        /// </summary>
       [Import(typeof(IPluginEventManager))]
        protected IPluginEventManager _eventManager = null;

        /// <summary>
        /// Constructor.
        /// </summary>
        public FindCoordinatesWindow()
        {
            Logger.Debug("started");
            InitializeComponent();

            Title = "Hledat koordinaty";
            // Runs before imports are satisfied; the previous SRS is null here, so the setter
            // updates converter units but RecalculateCoordinatesToSRS changes nothing.
            SelectedSRS = SRSDescriptions.FirstOrDefault();
            CanUserClose = true;
            CanFloat = true;

            // Makes this instance the binding source for the control's XAML.
            this.DataContext = this;

            Logger.Debug("ended");
        }

        public static MultiUnitsLatitudeConverter LatitudeConverter
        {
            get { return _latitudeConverter; }
            set { _latitudeConverter = value; }
        }

        public static MultiUnitsLongitudeConverter LongitudeConverter
        {
            get { return _longitudeConverter; }
            set { _longitudeConverter = value; }
        }

        // ---
        // Properties
        // ---

        /// <summary>
        /// Spatial Reference Systems - available for axis.
        /// </summary>
        public List<SRSGuiDescription> SRSDescriptions
        {
            get { return _srsDescriptions; }
            set 
            { 
                _srsDescriptions = value;
                PropertyChanged.Raise(() => SRSDescriptions);
            }
        }

        /// <summary>
        /// SRS - selected for axis.
        /// </summary>
        public SRSGuiDescription SelectedSRS
        {
            get { return _selectedSRS; }
            set
            {
                // Reference comparison: reselecting the same description does nothing, not even a
                // notification.
                if (value == _selectedSRS) return;
                var previousSRS = _selectedSRS;
                _selectedSRS = value;

                PropertyChanged.Raise(() => SelectedSRS);

                // A null selection is stored and announced but leaves converter units and
                // coordinates as they were.
                if (_selectedSRS != null)
                {
                    LatitudeConverter.Units = _selectedSRS.Units;
                    LongitudeConverter.Units = _selectedSRS.Units;
                    RecalculateCoordinatesToSRS(previousSRS);
                }
            }
        }

        public double X
        {
            get { return _x; }
            set
            {
                _x = value;
                PropertyChanged.Raise(() => X);
            }
        }

        public double Y
        {
            get { return _y; }
            set
            {
                _y = value;
                PropertyChanged.Raise(() => Y);
            }
        }

        public bool IsXValid
        {
            get
            {
                try
                {
                    // A value is valid when the longitude converter, using the current SRS units,
                    // turns it back into a non-null result; any exception counts as invalid.
                    var result = LongitudeConverter.ConvertBack(this.X, typeof(string), null, null);
                    return (result != null);
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        public bool IsYValid
        {
            get
            {
                try
                {
                    // Same test as IsXValid, but with the latitude converter.
                    var result = LatitudeConverter.ConvertBack(this.Y, typeof(string), null, null);
                    return (result != null);
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        // ---
        // Commands
        // ---
        public bool CanUserClose { get; set; }
        public bool CanFloat { get; set; }

        public ICommand ZoomToCoordinatesCommand
        {
            get
            {
                // Created once on first read; the command can execute only when the mapView import
                // is present and both X and Y pass validation.
                if (_zoomToCoordinatesCommand == null) _zoomToCoordinatesCommand = new GisCore.WPF.RelayCommand((param => ZoomToCoordinates()), param => (mapView != null && IsXValid && IsYValid));
                return _zoomToCoordinatesCommand;
            }
        }

        private void ZoomToCoordinates()
        {
            Logger.Debug("started");

            try
            {
                // Without a selected SRS the method returns before touching the pin or the map.
                if (_selectedSRS == null) return;
                // Clearing first keeps at most one point in the collection, so the layer shows
                // only the latest search.
                _findCoordinatesModel.HandledCoordinates.Clear();

                var coordinates = new Coordinates();
                if (SelectedSRS.Name == "Geographics / WGS 84")
                {
                    coordinates.X = X;
                    coordinates.Y = Y;
                }
                else
                {
                    coordinates.X = X;
                    coordinates.Y = Y;
                }

                _findCoordinatesModel.HandledCoordinates.Add(coordinates);

                SendNotify("I", string.Format("Souřadnice lon: {0} lat: {1} nalezeny", X, Y));
                // Zooms to the extent of everything on the pin layer, which after the steps above
                // is the single new point. Any exception in these steps is logged and swallowed,
                // so the command never propagates an error.
                _mapWindow.ZoomTo(_mapVisualizer.CoordinatesGraphicsLayer.FullExtent.Extent);
                
            }
            catch (Exception ex)
            {
                Logger.ErrorException("ZoomToCoordinates failed", ex);
            }
            Logger.Debug("ended");
        }

        private void ClearPin()
        {
            // Clears graphics on the layer itself and leaves the model's HandledCoordinates
            // untouched.
            _mapVisualizer.CoordinatesGraphicsLayer.ClearGraphics();
        }
        private void RecalculateCoordinatesToSRS(SRSGuiDescription previousSRS)
        {
            Logger.Debug("started");
            try
            {
                // Acts only on a change between two descriptions; the first selection, with no
                // previous SRS, skips all of it, and errors are logged as fatal and swallowed.
                if (previousSRS != null)
                {
                    if (SelectedSRS.Name == "Geographics / WGS 84")
                    {
                        this.X = X;
                        this.Y = Y;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Fatal("RecalculateCoordinatesToSRS failed", ex);
            }
            Logger.Debug("ended");
        }

        /// <summary>
        /// Method for sending notifications
        /// </summary>
        /// <param name="type">I, W, E, F</param>
        /// <param name="text"></param>
        private void SendNotify(string type, string text)
        {
            // Raises a "Notification" plugin event whose data carries the one-letter type and the
            // message text; it relies on _eventManager having been imported.
            PluginEvent notifyEvent = new PluginEvent("Notification");
            notifyEvent.Data.Add("type", type); // Info, Warning, Error, Fatal error
            notifyEvent.Data.Add("text", text);
            _eventManager.RaiseEvent(this, notifyEvent);
        }

        // ---
        // IPluginWindow impl
        // ---
        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            private set
            {
                SetValue(TitleProperty, value);
                PropertyChanged.Raise(() => Title);
            }
        }
        /// <summary>
        /// Registered with Inherits so child elements can read the title; the private setter also
        /// raises PropertyChanged for listeners of that event.
        /// </summary>
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(string),
            typeof(FindCoordinatesWindow),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));

        public System.Windows.Media.Imaging.BitmapSource Icon
        {
            get { return (System.Windows.Media.Imaging.BitmapSource)GetValue(IconProperty); }
            private set
            {
                SetValue(IconProperty, value);
                PropertyChanged.Raise(() => Icon);
            }
        }
        public static readonly DependencyProperty IconProperty =
            DependencyProperty.Register("Icon", typeof(System.Windows.Media.Imaging.BitmapSource),
            typeof(FindCoordinatesWindow),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));

        public bool IsWindowVisible
        {
            get { return _isWindowVisible; }
            set
            {
                _isWindowVisible = value;
                PropertyChanged.Raise(() => IsWindowVisible);
            }
        }
        public bool IsMap { get { return false; } }
        public int Index { get { return 2; } }

        public event PropertyChangedEventHandler PropertyChanged;
        
        public void OnImportsSatisfied()
        {
            Logger.Debug("started");
            try
            {
                // Called by MEF once the imports are set; the visualizer needs _mapWindow, so the
                // model and pin layer can only be built here, not in the constructor. Failures are
                // logged and rethrown so composition of this part fails.
                _findCoordinatesModel = new FindCoordinatesModel();
                _mapVisualizer = new MapVisualizer(_mapWindow, _findCoordinatesModel);
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
                throw;
            }
            Logger.Debug("ended");
        }

        // IDataErrorInfo impl
        public string Error
        {
            get
            {
                // No object-level error; validation is reported per property through the indexer
                // below.
                return String.Empty;
            }
        }
        public string this[string columnName]
        {
            get
            {
                string result = null;

                // Only "X" and "Y" are checked, each by its converter test; any other column, or a
                // valid value, yields null, meaning no error.
                if (columnName == "Y")
                {
                    if (!IsYValid)
                        return "Invalid value format";
                }
                if (columnName == "X")
                {
                    if (!IsXValid)
                        return "Invalid value format";
                }
                return result;
            }
        }

        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Removes the pin when the control becomes hidden; becoming visible does nothing here.
            if ((bool)e.NewValue == false) ClearPin();
        }

        public string Description
        {
            get { return string.Empty; }
        }

        public string Id
        {
            // Runtime type name, so a derived class reports its own name.
            get { return this.GetType().Name; }
        }
    
    }
}
