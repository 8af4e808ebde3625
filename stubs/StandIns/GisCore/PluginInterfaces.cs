// Stand-in for the host application's plug-in SDK (GisCore): written from the plug-in's callers.
using System;
using System.Windows;
using ESRI.ArcGIS.Client;
using ESRI.ArcGIS.Client.Geometry;

namespace GisCore.PluginInterfaces
{
    /// <summary>
    /// The host's event bus.
    /// </summary>
    public interface IPluginEventManager
    {
        /// <summary>
        /// From now on the plug-in is notified of every event of that name.
        /// </summary>
        void RegisterEvent(SinglePlugin plugin, string eventName);

        void RaiseEvent(IPluginInfo sender, PluginEvent e);
    }

    public interface IControlManager
    {
        /// <summary>
        /// The menu control of that type, or null.
        /// </summary>
        MenuControl GetMenuControl(Type type);
    }

    public delegate void MapExtentChangingHandler(Envelope extent, double scale, double resolution);

    public delegate void MapMouseMoveHandler(MapPoint position, ref bool handled);

    /// <summary>
    /// The host's map.
    /// </summary>
    public interface IMapPlugin
    {
        event MapExtentChangingHandler MapExtentChanging;

        event MapMouseMoveHandler MapMouseMove;

        /// <summary>
        /// Map units per pixel.
        /// </summary>
        double MapResolution { get; }

        Envelope GetExtent();

        void RegisterLayer(GraphicsLayer layer);

        void ChangeCoordinatePanel(FrameworkElement panel);

        /// <summary>
        /// Zooms in by the factor, about the centre; a factor under 1 zooms out.
        /// </summary>
        void Zoom(double factor);

        /// <summary>
        /// Centres the map on the point at the given scale; 0 keeps the scale.
        /// </summary>
        void ZoomTo(double x, double y, double scale);

        void ZoomTo(Envelope extent);

        /// <summary>
        /// Moves the map so that the point is in the middle across and at the given fraction of
        /// the height from the top.
        /// </summary>
        void CenterTo(double x, double y, double screenPositionFraction);

        void SetRotation(double angle);
    }
}
