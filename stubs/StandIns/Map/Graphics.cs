// Stand-in for the map library's graphics and layers: written from the plug-in's callers. The
// map that draws them is the host's.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using ESRI.ArcGIS.Client.Geometry;
using ESRI.ArcGIS.Client.Symbols;

namespace ESRI.ArcGIS.Client
{
    public class Graphic
    {
        public Graphic()
        {
            Attributes = new Dictionary<string, object>();
        }

        public Geometry.Geometry Geometry { get; set; }

        public Symbol Symbol { get; set; }

        public IDictionary<string, object> Attributes { get; private set; }
    }

    public class SimpleRenderer
    {
        public Symbol Symbol { get; set; }
    }

    /// <summary>
    /// Graphics made from a collection of items: one point for each item, at the values that the
    /// X and Y bindings' paths read from it. Follows changes of the collection and of its items.
    /// </summary>
    public class PointDataSource : ObservableCollection<Graphic>
    {
        private IEnumerable _itemsSource;
        private Binding _xCoordinateBinding;
        private Binding _yCoordinateBinding;
        private readonly List<INotifyPropertyChanged> _watchedItems = new List<INotifyPropertyChanged>();

        public SpatialReference DataSpatialReference { get; set; }

        public IEnumerable ItemsSource
        {
            get { return _itemsSource; }
            set
            {
                var oldCollection = _itemsSource as INotifyCollectionChanged;
                if (oldCollection != null) oldCollection.CollectionChanged -= ItemsSourceChanged;
                _itemsSource = value;
                var newCollection = value as INotifyCollectionChanged;
                if (newCollection != null) newCollection.CollectionChanged += ItemsSourceChanged;
                Refresh();
            }
        }

        public Binding XCoordinateBinding
        {
            get { return _xCoordinateBinding; }
            set { _xCoordinateBinding = value; Refresh(); }
        }

        public Binding YCoordinateBinding
        {
            get { return _yCoordinateBinding; }
            set { _yCoordinateBinding = value; Refresh(); }
        }

        private void ItemsSourceChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Refresh();
        }

        private void ItemChanged(object sender, PropertyChangedEventArgs e)
        {
            // Other properties, such as a trail point's TTL that ages on every update, move nothing.
            if (e.PropertyName == _xCoordinateBinding.Path.Path || e.PropertyName == _yCoordinateBinding.Path.Path) Refresh();
        }

        private void Refresh()
        {
            _watchedItems.ForEach(item => item.PropertyChanged -= ItemChanged);
            _watchedItems.Clear();
            Clear();
            if (_itemsSource == null || _xCoordinateBinding == null || _yCoordinateBinding == null) return;
            foreach (var item in _itemsSource)
            {
                var graphic = new Graphic { Geometry = new MapPoint(Read(item, _xCoordinateBinding), Read(item, _yCoordinateBinding)) };
                var notifying = item as INotifyPropertyChanged;
                if (notifying != null)
                {
                    notifying.PropertyChanged += ItemChanged;
                    _watchedItems.Add(notifying);
                }
                Add(graphic);
            }
        }

        /// <summary>
        /// Reads the binding's path as a single property name of the item by reflection, so a
        /// converter, source or dotted path set on the binding is ignored here, where a WPF binding
        /// would apply it.
        /// </summary>
        private static double Read(object item, Binding binding)
        {
            return Convert.ToDouble(item.GetType().GetProperty(binding.Path.Path).GetValue(item, null));
        }
    }

    public class GraphicsLayer
    {
        private IEnumerable<Graphic> _graphicsSource;

        public GraphicsLayer()
        {
            Graphics = new ObservableCollection<Graphic>();
        }

        public string ID { get; set; }

        public ObservableCollection<Graphic> Graphics { get; private set; }

        /// <summary>
        /// Only stored: this stub draws nothing, so a graphic with no symbol of its own never takes
        /// this renderer's symbol, as it would on the library's map.
        /// </summary>
        public SimpleRenderer Renderer { get; set; }

        /// <summary>
        /// When set, the layer's graphics are those of the source, taken anew whenever it changes.
        /// </summary>
        public IEnumerable<Graphic> GraphicsSource
        {
            get { return _graphicsSource; }
            set
            {
                var oldCollection = _graphicsSource as INotifyCollectionChanged;
                if (oldCollection != null) oldCollection.CollectionChanged -= GraphicsSourceChanged;
                _graphicsSource = value;
                var newCollection = value as INotifyCollectionChanged;
                if (newCollection != null) newCollection.CollectionChanged += GraphicsSourceChanged;
                GraphicsSourceChanged(value, null);
            }
        }

        /// <summary>
        /// The extent of all graphics, or null when the layer has none.
        /// </summary>
        public Envelope FullExtent
        {
            get
            {
                return Graphics.Where(graphic => graphic.Geometry != null)
                               .Select(graphic => graphic.Geometry.Extent)
                               .Aggregate((Envelope)null, (all, extent) => all == null ? extent : all.Union(extent));
            }
        }

        public void ClearGraphics()
        {
            Graphics.Clear();
        }

        private void GraphicsSourceChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Graphics.Clear();
            if (_graphicsSource == null) return;
            foreach (var graphic in _graphicsSource)
            {
                Graphics.Add(graphic);
            }
        }
    }
}
