/*
 * Turns the model's HandledCoordinates into a map layer of marker symbols and registers that layer
 * with the map plugin. The constructor first loads the plugin's marker resource dictionary and
 * then builds the layer. A point data source reads each item's X and Y as WGS 84 geographic
 * values, and one renderer draws every point with the same templated symbol.
 */
using System;
using System.Windows.Controls;
using System.Windows.Data;

using ESRI.ArcGIS.Client.Geometry;
using ESRI.ArcGIS.Client.Symbols;
using System.ComponentModel.Composition;
using System.Windows;
using ESRI.ArcGIS.Client;
using GisCore;
using GisCore.PluginInterfaces;

namespace MyShipPlugin.FindCoordinates
{
    class MapVisualizer
    {
        /// <summary>
        /// EPSG code of WGS 84 geographic coordinates, the system the bound X and Y values are read
        /// in.
        /// </summary>
        private const int DefaultSpatialReference = 4326;

        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();
        private readonly IMapPlugin _mapPlugin;
        private readonly FindCoordinatesModel _findCoordinatesModel;
        private readonly ResourceDictionary _visualizerResourceDictionary;

        public GraphicsLayer CoordinatesGraphicsLayer { get; private set; }

        public MapVisualizer(IMapPlugin mapPlugin, FindCoordinatesModel findCoordinatesModel)
        {
            Logger.Debug("started");
            _mapPlugin = mapPlugin;
            _findCoordinatesModel = findCoordinatesModel;

            // Merged into a fresh dictionary so the template lookup in
            // CreateCoordinatesGraphicsLayer can find its key; it must be filled before that call.
            var markerResource = new ResourceDictionary { Source = new Uri("/MyShipPlugin;component/Graphic/ResourceDictionary.xaml", UriKind.Relative) };
            _visualizerResourceDictionary = new ResourceDictionary();
            _visualizerResourceDictionary.MergedDictionaries.Add(markerResource);

            CreateCoordinatesGraphicsLayer();

            Logger.Debug("ended");
        }

        private void CreateCoordinatesGraphicsLayer()
        {
            Logger.Debug("started");

            CoordinatesGraphicsLayer = new GraphicsLayer
            {
                ID = "CoordinatesGraphicsLayer",
                
            };

            // Takes the collection instance held at this moment, not a binding to the property, so
            // replacing HandledCoordinates later would leave the layer on the old list.
            var graphicsDataSource = new PointDataSource
            {
                ItemsSource = _findCoordinatesModel.HandledCoordinates,
                DataSpatialReference = new SpatialReference(DefaultSpatialReference),
                XCoordinateBinding = new Binding("X"),
                YCoordinateBinding = new Binding("Y")
            };
            

            CoordinatesGraphicsLayer.GraphicsSource = graphicsDataSource;

            var renderer = new SimpleRenderer();
            var symbol = new MarkerSymbol
            {
                OffsetX = 25,
                OffsetY =12,
                ControlTemplate = (ControlTemplate)_visualizerResourceDictionary["TargetFindCoordinate"],
            };

            renderer.Symbol = symbol;

            CoordinatesGraphicsLayer.Renderer = renderer;
            _mapPlugin.RegisterLayer(CoordinatesGraphicsLayer);

            Logger.Debug("ended");
        }
    }
}
