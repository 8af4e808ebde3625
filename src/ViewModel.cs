/*
 * Shows the own ship on the map and drives the map from its movement. Once MEF has filled the
 * imports, OnImportsSatisfied creates a trace layer and a boat layer, loads the marker symbols and
 * subscribes to map and settings events. SetBoatPositions is the entry point for each fix. On the
 * UI dispatcher it moves the boat graphic, ages and prunes the trace, auto-centers and
 * auto-rotates the map no more often than every five seconds, and writes the bearing, speed-vector
 * and range-ring attributes onto the graphic. The shape and range properties write both to the
 * shared MyShipProperties and to the boat graphic, and the settings and ribbon controls bind to
 * them two-way.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using System.ComponentModel;
using System.Windows.Data;

using Xceed.Wpf.Toolkit;

using ESRI.ArcGIS.Client;
using ESRI.ArcGIS.Client.Geometry;
using ESRI.ArcGIS.Client.Symbols;

using NLog;
using GisCore;
using GisCore.PluginInterfaces;
using MyShipPlugin.Convertors;
using GisCore.WPF;
using System.ComponentModel.Composition;

namespace MyShipPlugin
{
    [Export]
    public class ViewModel : INotifyPropertyChanged, IPartImportsSatisfiedNotification
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        #region Поля
        /// <summary>
        /// Map host used to register layers and to read the extent and resolution, rotate, center
        /// and zoom.
        /// </summary>
        [Import(typeof(IMapPlugin))]
        IMapPlugin _mapWindow;

        [Import]
        IControlManager _controlManager;

        /// <summary>
        /// Owns the boat graphic, the trace collection, the time marks and the last position; all
        /// of them are changed by this class.
        /// </summary>
        [Import]
        Model _model;

        [Import]
        HeaderControl _headerControl;

        [Import]
        HeaderControlModel _headerControlModel;

        /// <summary>
        /// Stored plugin settings; the shape and range properties below read them and write them
        /// back.
        /// </summary>
        [Import]
        MyShipProperties _props;

        [Import]
        FindCoordinatesWindow _findCoordinatesWindow;

        //------ Поля для работы алгоритма слежения за точкой---------       
        /// <summary>
        /// Координаты текущей точки
        /// </summary>
        public MapPoint _currentPosition;

        /// <summary>
        /// Скорость корабля
        /// </summary>
        private double speedBoat;

        //-------------
        /// <summary>
        /// Ссылка на словарь ресурсов
        /// с иконкой корабля
        /// </summary>
        ResourceDictionary dict;

        /// <summary>
        /// Команда обрабатывающая событие MapCoordinateChanged
        /// передающая событие обработчику CursorPositionChanged
        /// </summary>
        private ICommand _cursorPositionChangedCmd;

        /// <summary>
        /// These commands are created by their getters on first access and then reused.
        /// </summary>
        private ICommand _centerBoatCmd;
        private ICommand _zoomInCmd;
        private ICommand _zoomOutCmd;

        /// <summary>
        /// Слой с точкой которая представляет собой 
        /// местоположение корабля
        /// </summary>
        GraphicsLayer boatGraphicsLyr;

        /// <summary>
        /// Графический слой с трейлом корабля
        /// </summary>
        GraphicsLayer boatTraceGraphicsLyr;

        /// <summary>
        /// Таймеры автоцентрирования и автоповорота
        /// </summary>
        Stopwatch _autoCenterStopwatch;
        /// <summary>
        /// Both stopwatches are created and started by the first SetBoatPositions call. Reset stops
        /// and zeroes a stopwatch after its action fires, and the next call starts it again, so
        /// each five-second wait counts from the call after the last firing.
        /// </summary>
        Stopwatch _autoRotateStopwatch;

        /// <summary>
        /// Запоминает предыдущее положение курса, для избежания повторных запросов на иммену курса
        /// </summary>
        private double _oldCourse;
        #endregion

        public event PropertyChangedEventHandler PropertyChanged;

        #region Свойства

        #region Настройки фигуры

        /// <summary>
        /// Each shape or range setter updates three places in order: the stored setting, the
        /// matching attribute on the boat graphic, then the change notification for bindings.
        /// </summary>
        public int BoatType
        {
            get { return _props.BoatType; }
            set
            {
                _props.BoatType = value;
                _model.MainBoat.Attributes["boatType"] = value;
                PropertyChanged.Raise(() => BoatType);
            }
        }

        public bool MainBoatSpeedVectorToggle
        {
            get { return _props.MainBoatSpeedVectorToggle; }
            set
            {
                _props.MainBoatSpeedVectorToggle = value;
                _model.MainBoat.Attributes["speedVectorToggle"] = value;
                PropertyChanged.Raise(() => MainBoatSpeedVectorToggle);
            }
        }

        public bool MainBoatHeadingToggle
        {
            get { return _props.MainBoatHeadingToggle; }
            set
            {
                _props.MainBoatHeadingToggle = value;
                _model.MainBoat.Attributes["headingToggle"] = value;
                PropertyChanged.Raise(() => MainBoatHeadingToggle);
            }
        }

        public double MainBoatFixedRangeOpacity
        {
            get { return _props.MainBoatFixedRangeOpacity; }
            set
            {
                _props.MainBoatFixedRangeOpacity = value;
                _model.MainBoat.Attributes["fixedRangeOpacity"] = value;
                PropertyChanged.Raise(() => MainBoatFixedRangeOpacity);
            }
        }

        public Color MainBoatFixedRangeColor
        {
            get { return _props.MainBoatFixedRangeColor; }
            set
            {
                _props.MainBoatFixedRangeColor = value;
                // The graphic receives the color as its string form, #AARRGGBB (for example
                // #FFFF0000 for opaque red), not as a Color value.
                _model.MainBoat.Attributes["fixedRangeColor"] = value.ToString();
                PropertyChanged.Raise(() => MainBoatFixedRangeColor);
            }
        }

        private bool autoRotation = false;
        public bool AutoRotation
        {
            get
            {
                return this.autoRotation;
            }
            set
            {
                autoRotation = value;
                PropertyChanged.Raise(() => AutoRotation);

                // Turning auto rotation off puts the map back to north up, and the stored course
                // with it. Turning it on waits for the next course update.
                if (!value)
                {
                    _mapWindow.SetRotation(0);
                    _oldCourse = 0;
                }
            }
        }

        /// <summary>
        /// Read only by SetBoatPositions, which centers on the boat when this is on.
        /// </summary>
        private bool autoCenter = false;
        public bool AutoCenter
        {
            get
            {
                return this.autoCenter;
            }
            set
            {
                this.autoCenter = value;
                PropertyChanged.Raise(() => AutoCenter);
            }
        }

        /// <summary>
        /// Spatial reference ID given to the trace data source, so trace X and Y are read in this
        /// reference.
        /// </summary>
        private const int DefaultSpatialReference = 4326;

        #endregion

        #region Свойства

        /// <summary>
        /// Словарь ресурсов VisualizerResourceDictionary,
        /// необходим для отрисовки корабля.
        /// </summary>
        private ResourceDictionary _visualizerResourceDictionary;

        #endregion

        #endregion

        public void OnImportsSatisfied()
        {
            Logger.Debug("Started OnimportsSatisfied MyShipPlugin.ViewModel");

            boatTraceGraphicsLyr = new GraphicsLayer { ID = "BoatTraceGraphicsLyr" };
            _mapWindow.RegisterLayer(boatTraceGraphicsLyr);

            boatGraphicsLyr = new GraphicsLayer { ID = "BoatGraphicsLyr" };
            _mapWindow.RegisterLayer(boatGraphicsLyr);

            // The boat graphic from the model is the first graphic on its layer; the time marks
            // are added later, in _props_Updated.
            boatGraphicsLyr.Graphics.Add(_model.MainBoat);

            // Symbols come from a XAML resource in this assembly; the same dictionary is also
            // kept, as a merged dictionary, in _visualizerResourceDictionary.
            ResourceDictionary tempResourceDictionary = new ResourceDictionary()
            {
                Source = new Uri("/MyShipPlugin;component/Graphic/SymbolsResourceDictionary.xaml",
                                 UriKind.Relative)
            };
            _visualizerResourceDictionary = new ResourceDictionary();
            _visualizerResourceDictionary.MergedDictionaries.Add(tempResourceDictionary);

            // The trace layer is bound to data: PointDataSource makes a point from the X and Y of
            // each item in BoatTrace, so the layer follows the collection that SetBoatPositions
            // edits.
            var tracePointsDataSource = new PointDataSource()
            {
                DataSpatialReference = new SpatialReference(DefaultSpatialReference),
                ItemsSource = _model.BoatTrace,
                XCoordinateBinding = new Binding("X"),
                YCoordinateBinding = new Binding("Y")
            };

            boatTraceGraphicsLyr.GraphicsSource = tracePointsDataSource;

            var simpleRenderer = new SimpleRenderer();

            // Every trace point is drawn with the same TraceSymbol marker.
            simpleRenderer.Symbol = (MarkerSymbol)tempResourceDictionary["TraceSymbol"];
            boatTraceGraphicsLyr.Renderer = simpleRenderer;

            // Replaces the host's coordinate panel with this plugin's header control, whose model
            // CursorPositionChanged fills in.
            this._mapWindow.ChangeCoordinatePanel(_headerControl);

            //Следим за изменением свойств плагина и отрсовыаем их на форме
            _props.Updated += _props_Updated;

            // Extent changes recompute the range ring for the new resolution; mouse moves update
            // the cursor readout.
            _mapWindow.MapExtentChanging += _mapWindow_MapExtentChanging;
            _mapWindow.MapMouseMove += _mapWindow_MapMouseMove;

            Logger.Debug("Ended OnimportsSatisfied MyShipPlugin.ViewModel");
        }

        void _props_Updated(object sender, EventArgs e)
        {
            // The handler unsubscribes first, so the bindings and time marks are set up only on
            // the first Updated event, and later updates can't add the time marks twice.
            _props.Updated -= _props_Updated;

            var baseMapConf = (_controlManager.GetMenuControl(typeof (BasemapSettings)) as BasemapSettings);

            // These three bindings use this view model as their source, so edits go through its
            // setters and reach the boat graphic. The two bindings below use _props directly and
            // change only the stored setting.
            baseMapConf.FixRangeColorPicker.SetBinding(ColorPicker.SelectedColorProperty,
                new Binding("MainBoatFixedRangeColor")
                {Mode = BindingMode.TwoWay, Source = this, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged});
            baseMapConf.OpacityNumeric.SetBinding(Telerik.Windows.Controls.RadRangeBase.ValueProperty,
                new Binding("MainBoatFixedRangeOpacity")
                {Mode = BindingMode.TwoWay, Source = this, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged});
            baseMapConf.ShipShapeGallery.SetBinding(Telerik.Windows.Controls.Primitives.ItemsControlSelector.SelectedValueProperty,
                new Binding("BoatType"){Mode = BindingMode.TwoWay, Source = this, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged});

            // A new ring radius takes effect on the next SetBoatPositions call or extent change,
            // since both compute the ring attributes from it.
            baseMapConf.FixRangeRingNumeric.SetBinding(Xceed.Wpf.Toolkit.IntegerUpDown.ValueProperty,
                new Binding("MainBoatFixedRangeRingRadius")
                {
                    Mode = BindingMode.TwoWay, Source = _props, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                });
            baseMapConf.OwnShipScreenPositionPercentageUpDown.SetBinding(Telerik.Windows.Controls.RadRangeBase.ValueProperty,
                new Binding("OwnShipScreenPositionPercentageUpDown")
                {
                    Mode = BindingMode.TwoWay, Source = _props, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                });

            // The time marks share the boat layer and are added after the boat graphic.
            foreach (var timeMark in _model.TimeMarks)
            {
                boatGraphicsLyr.Graphics.Add(timeMark);
            }
        }

        /// <summary>
        /// Обработчик события изменения координат курсора.
        /// Обновляет текущее положение курсора.
        /// </summary>
        void _mapWindow_MapMouseMove(MapPoint position, ref bool handled)
        {
            // A null position is ignored and the last cursor value stays. The copy keeps only X
            // and Y, not the spatial reference.
            if (position != null)
            {
                _currentPosition = new MapPoint { X = position.X, Y = position.Y };
                CursorPositionChanged();
            }
        }

        /// <summary>
        /// Привязывает кнопки автоповорота и автоцентрирования к свойствам модели
        /// и назначает команды кнопкам панели навигации
        /// </summary>
        public void InicializeControls()
        {
            Logger.Debug("started");

            // The two ribbon toggles bind IsChecked two-way to AutoRotation and AutoCenter. A
            // click runs the setter, which for AutoRotation resets the rotation when switched off,
            // and setting either property in code moves the button.
            var toggleButtonAutoRotate = (_controlManager.GetMenuControl(typeof(AutoRotationBtn)) as AutoRotationBtn);
            (toggleButtonAutoRotate.Control as Telerik.Windows.Controls.RadRibbonToggleButton).SetBinding(
                System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty,
                new Binding("AutoRotation")
                {
                    Mode = BindingMode.TwoWay,
                    Source = this,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                }
            );

            var toggleButtonAutoCenter = (_controlManager.GetMenuControl(typeof(AutoPanRibbonButton)) as AutoPanRibbonButton);
            (toggleButtonAutoCenter.Control as Telerik.Windows.Controls.RadRibbonToggleButton).SetBinding(
                System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty,
                new Binding("AutoCenter")
                {
                    Mode = BindingMode.TwoWay,
                    Source = this,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                }
            );

            // The navigation buttons get the cached commands; zoom in and zoom out pass the
            // reciprocal factors 2 and 0.5.
            var navigationPanel = (_controlManager.GetMenuControl(typeof(MapNavigationPanel)) as MapNavigationPanel);
            navigationPanel.CenterBtn.Command = CenterBoatCmd;
            navigationPanel.ZoomInBtn.Command = ZoomInCmd;
            navigationPanel.ZoomOutBtn.Command = ZoomOutCmd;

            Logger.Debug("ended");
        }

        /// <summary>
        /// Устанавливает актуальное положение корабля и точек трейла.
        /// Так же выполняет масштабирование и поворот если на это есть необходимость.
        /// </summary>
        /// <param name="position">Координаты корабля.</param>
        /// <param name="course">Курс корабля.</param>
        /// <param name="speed">Скорость корабля в узлах.</param>
        public void SetBoatPositions(MapPoint position, double? course, double? speed)
        {
            // Отображения положения и скорости
            if (_autoCenterStopwatch == null)
                _autoCenterStopwatch = new Stopwatch();
            // IsRunning is false only on the first call or after a Reset below, so a stopwatch
            // restarts exactly then.
            if (!_autoCenterStopwatch.IsRunning)
                _autoCenterStopwatch.Start();

            if (_autoRotateStopwatch == null)
                _autoRotateStopwatch = new Stopwatch();
            if (!_autoRotateStopwatch.IsRunning)
                _autoRotateStopwatch.Start();

            Logger.Debug("started");
            // Invoke blocks the caller until the UI thread has run this block, so the boat
            // graphic, the trace collection and the map are changed only on the dispatcher.
            Application.Current.Dispatcher.Invoke(new Action(
                () =>
                {
                    if (position != null)
                    {
                        // The geometry is replaced by a new point that has only X and Y; mp reads
                        // it back.
                        _model.MainBoat.Geometry = new MapPoint(position.X, position.Y);
                        var mp = _model.MainBoat.Geometry as MapPoint;

                        // autocentering
                        if (AutoCenter && !new MapPoint(mp.X, mp.Y).Extent.Intersects(_mapWindow.GetExtent().Expand(0.8)) && _autoCenterStopwatch.ElapsedMilliseconds > 5000)
                        {
                            // Runs only when auto-center is on, the boat lies outside the current
                            // extent shrunk by Expand(0.8) to 80% of its width and height, and
                            // more than 5000 ms have passed. The third argument passes the stored
                            // screen-position percentage.
                            _mapWindow.CenterTo(mp.X, mp.Y, _props.OwnShipScreenPositionPercentageUpDown);
                            _autoCenterStopwatch.Reset();
                        }

                        // TRACE
                        if (_model.OldPosition != null)
                        {
                            // Skipped on the first fix, when there is no old position. Each fix
                            // ages every trace point once and removes those whose TTL has reached
                            // zero, and i-- rechecks the slot the next point moved into. Example:
                            // in [a, b, c] with b expired, b is removed at i = 1, i drops to 0,
                            // and the loop then checks c at i = 1.
                            for (var i = 0; i < _model.BoatTrace.Count; i++)
                            {
                                _model.BoatTrace[i].DoMeOlder();
                                if (_model.BoatTrace[i].TTL <= 0)
                                {
                                    _model.BoatTrace.RemoveAt(i);
                                    i--;
                                }
                            }

                            // The previous position becomes a trace point only if the boat moved
                            // in X or Y, so a repeated identical fix ages the trace but adds
                            // nothing. The trace stays one fix behind the boat because OldPosition
                            // is updated after this check.
                            if (Math.Abs(position.X - _model.OldPosition.X) > double.Epsilon ||
                                Math.Abs(position.Y - _model.OldPosition.Y) > double.Epsilon)
                            {
                                _model.BoatTrace.Add(new BoatTracePoint(_model.OldPosition));
                            }
                        }

                        _model.OldPosition = position;
                    }

                    // Null courses are skipped. Nullable Equals treats NaN as equal to NaN, so a
                    // NaN course is skipped too and Bearing keeps its last value.
                    if (course != null && !course.Equals(Double.NaN))
                    {
                        // Bearing first gets the true course; with auto rotation on, the code
                        // below overwrites it.
                        _model.MainBoat.Attributes["Bearing"] = course;

                        //Отображение поворота корабля
                        if (AutoRotation && _autoRotateStopwatch.ElapsedMilliseconds > 5000 &&
                            (Math.Abs((double)(_oldCourse - course)) > 5))
                        {
                            // The map turns by minus the course so that the course points up, and
                            // the boat then shows bearing 0. Example: course 30 against a stored
                            // 20 differs by 10, which is more than 5, so once 5 s have passed the
                            // map rotates to -30 and _oldCourse becomes 30. The difference is a
                            // plain subtraction, so 358 against 2 counts as 356.
                            _mapWindow.SetRotation(-(course.Value));
                            _model.MainBoat.Attributes["Bearing"] = 0;
                            _oldCourse = course.Value;
                            _autoRotateStopwatch.Reset();
                        }
                        else
                        {
                            // Between rotations the boat shows its course relative to the rotated
                            // map: course 33 with _oldCourse 30 gives Bearing 3. Right after auto
                            // rotation is switched on, _oldCourse is 0, so Bearing equals the
                            // course.
                            if (AutoRotation)
                                _model.MainBoat.Attributes["Bearing"] = course - _oldCourse;
                        }
                    }

                    if (speed != null && !speed.Equals(Double.NaN))
                    {
                        speedBoat = speed.Value;
                        // Length of the speed vector: speed times 12 times 60, negated, divided by
                        // the map units per pixel. Example: speed 10 at resolution 100 gives 10 *
                        // 720 * -1 / 100 = -72.
                        _model.MainBoat.Attributes["speedVector"] = speed * 12 * 60 * (-1) / _mapWindow.MapResolution;
                    }

                    // The ring follows the resolution: radius 1000 at resolution 10 gives scale
                    // 100 and move -(100 / 2 - 10) = -40.
                    _model.MainBoat.Attributes["fixedRangeRing1Scale"] = _props.MainBoatFixedRangeRingRadius / _mapWindow.MapResolution;
                    _model.MainBoat.Attributes["fixedRangeRing1Move"] = -((_props.MainBoatFixedRangeRingRadius / _mapWindow.MapResolution) / 2 - 10);
                }));
            Logger.Debug("ended");
        }


        /// <summary>
        /// Обработчик события изменения линзы, перевычисляет радус основного радиуса обзора
        /// </summary>
        void _mapWindow_MapExtentChanging(Envelope extent, double scale, double resolution)
        {
            Logger.Debug("started");
            // Same formulas as at the end of SetBoatPositions. They use the map's current
            // MapResolution, not the resolution argument, and must stay in step with that copy.
            _model.MainBoat.Attributes["fixedRangeRing1Scale"] = _props.MainBoatFixedRangeRingRadius / _mapWindow.MapResolution;
            _model.MainBoat.Attributes["fixedRangeRing1Move"] = -((_props.MainBoatFixedRangeRingRadius / _mapWindow.MapResolution) / 2 - 10);
            Logger.Debug("ende");
        }

        #region Команды и их хендлеры

        /// <summary>
        /// Команда обновления координат курсора
        /// </summary>
        private ICommand CursorPositionChangeCmd
        {
            get { return _cursorPositionChangedCmd ?? (_cursorPositionChangedCmd = new RelayCommand(param => CursorPositionChanged())); }
        }

        /// <summary>
        /// Обновляет координаты курсора в панели координат
        /// </summary>
        private void CursorPositionChanged()
        {
            Logger.Debug("started");
            // The same map coordinates fill both the longitude/latitude fields and the X/Y fields,
            // with no conversion.
            _headerControlModel.Cursor.Longitude = _currentPosition.X;
            _headerControlModel.Cursor.Latitude = _currentPosition.Y;
            _headerControlModel.Cursor.X = _currentPosition.X;
            _headerControlModel.Cursor.Y = _currentPosition.Y;
            Logger.Debug("ended");
        }

        private ICommand CenterBoatCmd
        {
            get { return _centerBoatCmd ?? (_centerBoatCmd = new RelayCommand(param => CenterToBoat())); }
        }

        private void CenterToBoat()
        {
            Logger.Debug("started");
            // Does nothing until SetBoatPositions has given the boat a geometry.
            if (_model.MainBoat.Geometry != null)
            {
                var point = _model.MainBoat.Geometry as MapPoint;
                _mapWindow.ZoomTo(point.X, point.Y, 0);
            }
            Logger.Debug("ended");
        }

        private ICommand ZoomInCmd
        {
            get { return _zoomInCmd ?? (_zoomInCmd = new RelayCommand(param => _mapWindow.Zoom(2))); }
        }

        private ICommand ZoomOutCmd
        {
            get { return _zoomOutCmd ?? (_zoomOutCmd = new RelayCommand(param => _mapWindow.Zoom(0.5))); }
        }

        #endregion
    }
}
