/*
 * Receives named events from other plugins and applies their data to the header models on a
 * background thread. NotifyEvent only adds each event to a blocking queue. WorkerDoWork, started
 * in OnImportsSatisfied before the event names are registered, takes events in arrival order. It
 * skips an event while a matching one, by PluginEventComparer, is still queued, unless the event
 * is "scale". The remaining events go to ProcessNotifyEvent, which writes to the GpsStatus, Boat,
 * Cursor and Navigation parts of the imported HeaderControlModel and passes the boat position to
 * the ViewModel. Many registered names reach a case that does nothing.
 */
using GisCore;
using System;
using System.ComponentModel.Composition;
using ESRI.ArcGIS.Client.Geometry;
using System.Windows.Controls;
using System.ComponentModel;
using System.Windows;
using System.Threading;
using System.Linq;
using System.Collections.Concurrent;
using System.Diagnostics;
using NLog;
using ESRI.ArcGIS.Client;
using ESRI.ArcGIS.Client.Symbols;

namespace MyShipPlugin
{
    /// <summary>
    /// MEF fills the three Import fields before it calls OnImportsSatisfied, which relies on them
    /// being set.
    /// </summary>
    [Export]
    public class MyShipPlugin : SinglePlugin
    {
        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

        private double DEFAULT_INITIAL_SCALE = 75000;

        /// <summary>
        /// Event names. The string in each PluginEvent's Name is matched against these constants in
        /// the ProcessNotifyEvent switch.
        /// </summary>
        private const string GPS_MOVEMENT         = "gps:movement";
        private const string GPS_POSITION         = "gps:position";
        private const string GPS_TIME             = "gps:time";
        private const string GPS_STATUS           = "gps:status";

        private const string NAVIS_SCALE          = "scale";
        private const string NAVIS_BASEMAP        = "basemap";
        private const string NAVIS_CENTER         = "center";
        private const string NAVIS_ROTATION       = "rotation";
        private const string MAPCONTROL_MODE      = "cz.welnevel.giscore.mapcontrol:mode";
        private const string RIBBON_MAXIMIZE      = "tgmapview:ribbon_maximize";

        private const string POI_BEGIN_EDIT       = "WELNEVEL.NAVIS.Plugins.Poi:poi_begin_edit";
        private const string POI_END_EDIT         = "WELNEVEL.NAVIS.Plugins.Poi:poi_end_edit";
        private const string POI_ZOOM             = "WELNEVEL.NAVIS.Plugins.Poi:poi_zoom";
        private const string POI_UPDATE           = "WELNEVEL.NAVIS.Plugins.Poi:poi_update";

        private const string NAVI_STATE           = "WELNEVEL.NAVIS.Plugins.Navigation:state_change";
        private const string NAVI_DATA            = "WELNEVEL.NAVIS.Plugins.Navigation:data";

        private const string SHIPWAY_STATUS       = "shipway:status";
        private const string SHIPWAY_ERROR        = "shipway:error";

        private const string DEPTH_STATUS         = "depth:status";
        private const string DEPTH_CURSOR         = "depth:cursor";
        private const string WATERWAY_DESC        = "shipway:waterwayDesc";
        private const string MAPVIEW_ZOOM         = "mapview:scale";

        private const string POI_GEOMETRY_CHANGED = "mapview:poi_geometry_changed";

        private const string BASEMAP_NORMAL       = "normal";
        private const string BASEMAP_NIGHT        = "night";

        private const bool DEFAULT_ROTATION = false;
        private const bool DEFAULT_AUTOPAN = true;

        [Import]
        private ViewModel _viewModel;

        [Import]
        private Model _model;

        [Import]
        private HeaderControlModel _headerControlModel;

        /// <summary>
        /// An unbounded first-in-first-out queue. NotifyEvent produces into it from the caller's
        /// thread, and the worker is its only consumer.
        /// </summary>
        private BlockingCollection<PluginEvent> _queue = new BlockingCollection<PluginEvent>(new ConcurrentQueue<PluginEvent>());

        private BackgroundWorker _bgWorker;

        public override void OnImportsSatisfied()
        {
            Logger.Debug("started");
            // The worker is started before any event name is registered, so the queue is being
            // drained by the time events can arrive.
            _bgWorker = new BackgroundWorker();
            _bgWorker.WorkerSupportsCancellation = true;
            _bgWorker.DoWork += WorkerDoWork;
            _bgWorker.RunWorkerAsync();

            _eventManager.RegisterEvent(this, GPS_MOVEMENT);
            _eventManager.RegisterEvent(this, GPS_POSITION);
            _eventManager.RegisterEvent(this, GPS_STATUS);

            _eventManager.RegisterEvent(this, NAVIS_SCALE);
            _eventManager.RegisterEvent(this, NAVIS_CENTER);
            _eventManager.RegisterEvent(this, NAVIS_ROTATION);
            _eventManager.RegisterEvent(this, MAPCONTROL_MODE);

            _eventManager.RegisterEvent(this, POI_BEGIN_EDIT);
            _eventManager.RegisterEvent(this, POI_END_EDIT);
            _eventManager.RegisterEvent(this, POI_ZOOM);
            _eventManager.RegisterEvent(this, POI_UPDATE);

            _eventManager.RegisterEvent(this, NAVI_STATE);
            _eventManager.RegisterEvent(this, NAVI_DATA);

            _eventManager.RegisterEvent(this, SHIPWAY_ERROR);
            _eventManager.RegisterEvent(this, SHIPWAY_STATUS);

            _eventManager.RegisterEvent(this, DEPTH_STATUS);
            _eventManager.RegisterEvent(this, DEPTH_CURSOR);
            _eventManager.RegisterEvent(this, WATERWAY_DESC);
            Logger.Debug("ended");
        }

        public override string Title
        {
            get
            {
                return "Moje loď";
            }
        }

        protected override void Dispose(bool disposing)
        {

        }

        private void WorkerDoWork(object sender, DoWorkEventArgs e)
        {
            // The handler is attached only to _bgWorker, so the cast fails only if DoWork is
            // invoked in some other way.
            BackgroundWorker worker = sender as BackgroundWorker;

            if (worker == null)
            {
                Logger.Fatal("Method has been called unexpectally");
                return;
            }

            while (!worker.CancellationPending)
            {
                PluginEvent ev;

                // The one-second timeout lets the loop check CancellationPending at least once a
                // second while the queue is empty.
                if (!_queue.TryTake(out ev, 1000))
                {
                    continue;
                }

                // uniq deletion for specific events cannot be used (follow this event"s plugin:scale -> first item is removed, then is processed -> can cause problem)
                if (_queue.Contains(ev, new PluginEventComparer()) && ev.Name != NAVIS_SCALE)
                {
                    // delete similar events
                    continue;
                }

                try
                {
                    // A failing event is logged and the loop continues with the next one.
                    ProcessNotifyEvent(ev);
                }
                catch (ThreadAbortException tae)
                {
                    // Only a thread abort ends the loop. The other exceptions below are logged and
                    // processing moves on to the next event.
                    Logger.Fatal("Thread interrupted", tae.Message);
                    break;
                }
                catch (InvalidOperationException ioe)
                {
                    Logger.Fatal("Invalid operation", ioe.Message);
                }
                catch (Exception exc)
                {
                    Logger.Fatal(string.Format("Event processing failed: {0}", ev.Name), exc);
                }
            }
        }

        /// <summary>
        /// Runs on the worker thread, so every model setter it calls raises PropertyChanged on that
        /// thread rather than the UI thread.
        /// </summary>
        private void ProcessNotifyEvent(PluginEvent e)
        {
            switch (e.Name)
            {
                case POI_ZOOM:
                    break;
                case POI_BEGIN_EDIT:
                    break;
                case POI_END_EDIT:
                    break;
                case POI_UPDATE:
                    break;
                case GPS_STATUS:
                    break;
                case GPS_MOVEMENT:
                    break;
                case GPS_POSITION:
                    // arrived even if no fix

                    bool fix = e.Data.ContainsKey("fix") ? (bool)e.Data["fix"] : false;
                    // The setter is called only on a change, because HasFix always recomputes
                    // Quality and TrajectoryText and raises its notifications.
                    if (fix != _headerControlModel.GpsStatus.HasFix)
                    {
                        _headerControlModel.GpsStatus.HasFix = fix;
                    }

                    DateTime? gpsTime = null;
                    if (fix)
                    {
                        // The GPS time is read only with a fix. Without a fix GpsTime keeps its
                        // last value and the display falls back to the system time.
                        gpsTime = e.Data.ContainsKey("gpstime") ? (DateTime?)e.Data["gpstime"] : null;
                        if (!gpsTime.Equals(_headerControlModel.GpsStatus.GpsTime))
                        {
                            _headerControlModel.GpsStatus.GpsTime = gpsTime;
                        }
                    }

                    // Assigned on every position event, so TimeForDisplay is re-evaluated each
                    // time, and a missing key sets it to null.
                    _headerControlModel.GpsStatus.SystemTime = e.Data.ContainsKey("systemtime") ? (DateTime?)e.Data["systemtime"] : null;

                    double? cog = null;
                    double? sog = null;
                    // Course and speed are taken only with a fix and only when both keys are
                    // present. Otherwise the Boat keeps its previous COG and SOG, and null values
                    // are passed to the view model.
                    if (fix && e.Data.ContainsKey("course") && e.Data.ContainsKey("speed"))
                    {
                        if (e.Data.ContainsKey("course"))
                        {
                            cog = (double)e.Data["course"];
                            _headerControlModel.Boat.COG = (double)cog;
                        }
                        if (e.Data.ContainsKey("speed"))
                        {
                            sog = (double)e.Data["speed"];
                            _headerControlModel.Boat.SOG = (double)sog;
                        }
                    }
                    MapPoint position = null;

                    if (fix)
                    {
                        if (e.Data.ContainsKey("longitude") && e.Data.ContainsKey("latitude"))
                        {
                            // MapPoint takes longitude as X and latitude as Y. Setting Latitude
                            // and then Longitude on the Boat triggers the cursor bearing and
                            // distance calculation twice.
                            position = new MapPoint((double)e.Data["longitude"], (double)e.Data["latitude"]);
                            _headerControlModel.Boat.Latitude = position.Y;
                            _headerControlModel.Boat.Longitude = position.X;
                        }
                    }

                    // Called for every position event. The position is null when there is no fix
                    // or either coordinate key is missing.
                    _viewModel.SetBoatPositions(position, cog, sog);
                    break;
                case GPS_TIME:
                    break;
                case NAVIS_SCALE:
                    break;
                case NAVIS_CENTER:
                    break;
                case NAVIS_ROTATION:
                    break;
                case MAPCONTROL_MODE:
                    break;
                case NAVI_STATE:
                    break;
                case NAVI_DATA:
                    // Each key is optional, and a missing key leaves the previous navigation value
                    // in place. Each value is unboxed to the nullable type shown, so it must be
                    // stored as that type or be null.
                    if (e.Data.ContainsKey("bearing"))
                    {
                        double? bearing = (double?)e.Data["bearing"];
                        _headerControlModel.Navigation.Bearing = bearing;
                    }
                    if (e.Data.ContainsKey("distance"))
                    {
                        int? distance = (int?)e.Data["distance"];
                        // The int? distance is widened to double? on assignment, so 120 is stored
                        // as 120.0.
                        _headerControlModel.Navigation.Distance = distance;
                    }
                    if (e.Data.ContainsKey("ttg"))
                    {
                        TimeSpan? ttg = (TimeSpan?)e.Data["ttg"];
                        _headerControlModel.Navigation.TTG = ttg;
                    }
                    if (e.Data.ContainsKey("xte"))
                    {
                        double? xte = (double?)e.Data["xte"];
                        _headerControlModel.Navigation.XTE = xte;
                    }
                    break;
                case SHIPWAY_STATUS:
                    // plugin shipway posts this event
                    if(e.Data.ContainsKey("status"))
                    {
                        // Only an integer 1 counts as true. For example 0 gives false, which shows
                        // "Mimo" while a fix is held.
                        bool status = (int)e.Data["status"] == 1;
                        if(status != _headerControlModel.GpsStatus.Trajectory)
                        {
                            _headerControlModel.GpsStatus.Trajectory = status;
                        }
                    }
                    break;
                case SHIPWAY_ERROR:
                    // plugin shipway posts this event
                    _headerControlModel.GpsStatus.Trajectory = false;
                    break;
                case DEPTH_STATUS:
                    if (e.Data.ContainsKey("status"))
                    {
                        // The "value" key is read whenever "status" is present. A null status
                        // shows "-", and otherwise the value with " m" appended, such as 2.4
                        // becoming "2.4 m" with the current culture's decimal separator.
                        bool? status = (bool?)e.Data["status"];
                        double value = (double)e.Data["value"];

                        if (_headerControlModel.Boat.DepthText != value.ToString())
                        {
                            if(status == null)
                            {
                                _headerControlModel.Boat.DepthText = "-";
                            }
                            else
                            {
                                _headerControlModel.Boat.DepthText = value.ToString() + " m";
                            }
                        }

                        if (_headerControlModel.Boat.Depth != status)
                        {
                            _headerControlModel.Boat.Depth = status;
                        }
                    }
                    break;
                case DEPTH_CURSOR:
                    if (e.Data.ContainsKey("depth"))
                    {
                        // The as-cast gives null for a value that is not a string, and that null
                        // is stored as the cursor text.
                        string depth = e.Data["depth"] as string;
                        _headerControlModel.Cursor.DepthCursorText = depth;
                    }
                    if (e.Data.ContainsKey("correction"))
                    {
                        string correction = e.Data["correction"] as string;
                        _headerControlModel.Cursor.CorrectionCursor = correction;
                    }
                    break;
                case WATERWAY_DESC:
                    if ( e.Data.ContainsKey("desc"))
                    {
                        // A direct cast, so a value that is not a string throws and the worker
                        // logs it.
                        _headerControlModel.Boat.WaterwayDesc = (string)e.Data["desc"];
                    }
                    break;
                default:
                    // Only names that are not registered could end here; the worker logs the
                    // exception and continues.
                    throw new PluginEventException("Unhandled event");
            }
        }

        public override void NotifyEvent(IPluginInfo sender, PluginEvent e)
        {
            // e null mustn"t be, otherwise queue would crash
            if (e == null) throw new ArgumentException("PluginEvent can't be null");
            // Add on the unbounded queue does not block, so the sender's thread returns at once
            // and the event is handled later on the worker thread.
            _queue.Add(e);
        }

        public override void Initialized()
        {
            // Called after imports are satisfied, and asks the view model to set up its controls.
            _viewModel.InicializeControls();
        }
    }
}
