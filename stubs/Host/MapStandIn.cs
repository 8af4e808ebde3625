// Stand-in for the map application's map: it keeps an extent in degrees and a resolution in
// metres per pixel, and tells of changes and mouse moves, but draws no layer.
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ESRI.ArcGIS.Client;
using ESRI.ArcGIS.Client.Geometry;
using GisCore.PluginInterfaces;

namespace Host
{
    [Export(typeof(IMapPlugin))]
    public class MapStandIn : IMapPlugin
    {
        // Scale at 96 pixels per inch of a resolution of one metre per pixel.
        private const double ScalePerResolution = 96 / 0.0254;

        private readonly List<GraphicsLayer> _layers = new List<GraphicsLayer>();
        private Envelope _extent = new Envelope(14.36, 50.06, 14.46, 50.11);
        private double _resolution = 10;

        public MapStandIn()
        {
            Area = new Border { Background = Brushes.LightBlue, MinWidth = 400, MinHeight = 300 };
            Area.MouseMove += AreaMouseMove;
            CoordinatePanel = new ContentControl();
        }

        public event MapExtentChangingHandler MapExtentChanging;

        public event MapMouseMoveHandler MapMouseMove;

        /// <summary>
        /// The plain area that stands for the map.
        /// </summary>
        public Border Area { get; private set; }

        public ContentControl CoordinatePanel { get; private set; }

        public double Rotation { get; private set; }

        public double MapResolution
        {
            get { return _resolution; }
        }

        public Envelope GetExtent()
        {
            return _extent;
        }

        public void RegisterLayer(GraphicsLayer layer)
        {
            _layers.Add(layer);
        }

        public void ChangeCoordinatePanel(FrameworkElement panel)
        {
            CoordinatePanel.Content = panel;
        }

        public void Zoom(double factor)
        {
            Show(_extent.Expand(1 / factor), _resolution / factor);
        }

        public void ZoomTo(double x, double y, double scale)
        {
            double factor = scale > 0 ? scale / ScalePerResolution / _resolution : 1;
            Show(Centred(x, y, factor), _resolution * factor);
        }

        public void ZoomTo(Envelope extent)
        {
            double factor = Math.Max(extent.Width / _extent.Width, extent.Height / _extent.Height);
            // An extent of one point keeps the scale.
            if (factor <= 0) factor = 1;
            Show(Centred((extent.XMin + extent.XMax) / 2, (extent.YMin + extent.YMax) / 2, factor), _resolution * factor);
        }

        public void CenterTo(double x, double y, double screenPositionFraction)
        {
            double top = y + screenPositionFraction * _extent.Height;
            Show(new Envelope(x - _extent.Width / 2, top - _extent.Height, x + _extent.Width / 2, top), _resolution);
        }

        public void SetRotation(double angle)
        {
            Rotation = angle;
        }

        private Envelope Centred(double x, double y, double factor)
        {
            double halfWidth = _extent.Width * factor / 2, halfHeight = _extent.Height * factor / 2;
            return new Envelope(x - halfWidth, y - halfHeight, x + halfWidth, y + halfHeight);
        }

        private void Show(Envelope extent, double resolution)
        {
            _extent = extent;
            _resolution = resolution;
            var handler = MapExtentChanging;
            if (handler != null) handler(extent, resolution * ScalePerResolution, resolution);
        }

        private void AreaMouseMove(object sender, MouseEventArgs e)
        {
            var position = e.GetPosition(Area);
            var point = new MapPoint(_extent.XMin + position.X / Area.ActualWidth * _extent.Width,
                                     _extent.YMax - position.Y / Area.ActualHeight * _extent.Height);
            bool handled = false;
            var handler = MapMouseMove;
            if (handler != null) handler(point, ref handled);
        }
    }
}
