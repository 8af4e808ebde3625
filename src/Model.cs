/*
 * Holds shared state for the own-ship display: the main boat graphic, its previous position, the
 * trail of BoatTracePoint items and a list of time-mark graphics. The constructor only creates the
 * empty collections. After MEF injects MyShipProperties, OnImportsSatisfied loads the symbol
 * dictionary, builds the boat graphic with fixed attributes and subscribes to the properties'
 * Updated event. The first Updated copies the display settings into the graphic's attributes and
 * then unsubscribes, so later property changes are not copied.
 */
using System.ComponentModel;
using ESRI.ArcGIS.Client.Geometry;
using GisCore;
using System.ComponentModel.Composition;
using System.Windows;
using System.Collections.Generic;
using ESRI.ArcGIS.Client;
using System.Collections.ObjectModel;

namespace MyShipPlugin
{
    [Export]
    public class Model : INotifyPropertyChanged, IPartImportsSatisfiedNotification
    {
        private ResourceDictionary _visualizerResourceDictionary;

        /// <summary>
        /// Injected by MEF, so it is still null in the constructor and only usable from
        /// OnImportsSatisfied onward.
        /// </summary>
        [Import]
        private MyShipProperties _props;

        private Graphic mainBoat;

        private MapPoint oldPosition;

        /// <summary>
        /// An ObservableCollection, so views bound to BoatTrace see points as they are added or
        /// removed.
        /// </summary>
        private ObservableCollection<BoatTracePoint> boatTrace;
        private List<Graphic> timeMarks;

        private ResourceDictionary dict;

        public ObservableCollection<BoatTracePoint> BoatTrace
        {
            get
            {
                return boatTrace;
            }
            set
            {
                boatTrace = value;
            }
        }

        public Graphic MainBoat
        {
            get
            {
                return mainBoat;
            }
            set
            {
                mainBoat = value;
            }
        }

        public MapPoint OldPosition
        {
            get
            {
                return oldPosition;
            }
            set
            {
                oldPosition = value;
            }
        }

        public List<Graphic> TimeMarks
        {
            get
            {
                return timeMarks;
            }
            set
            {
                timeMarks = value;
            }
        }

        public Model()
        {
            timeMarks = new List<Graphic>();
            boatTrace = new ObservableCollection<BoatTracePoint>();
        }

        /// <summary>
        /// MEF calls this once the imports are set. Code that reads MainBoat before composition
        /// finds it null.
        /// </summary>
        public void OnImportsSatisfied()
        {
            ResourceDictionary globalShipDictionary = new ResourceDictionary() { Source = new System.Uri("/MyShipPlugin;component/Graphic/SymbolsResourceDictionary.xaml", System.UriKind.Relative) };

            _visualizerResourceDictionary = new ResourceDictionary();
            _visualizerResourceDictionary.MergedDictionaries.Add(globalShipDictionary);

            // The cast requires the BoatSymbol resource to be a MarkerSymbol, or an
            // InvalidCastException ends composition here.
            mainBoat = new Graphic()
            {
                Symbol = (ESRI.ArcGIS.Client.Symbols.MarkerSymbol)globalShipDictionary["BoatSymbol"]
            };

            // These attributes hold fixed start values that are not taken from the properties.
            // Adding the same key again to the attribute dictionary would fail.
            mainBoat.Attributes.Add("Bearing", 0);
            mainBoat.Attributes.Add("fixedRangeRing1Scale", 60);
            mainBoat.Attributes.Add("fixedRangeRing1Move", -10);
            mainBoat.Attributes.Add("speedVector", -50);

            // initial
            _props.Updated += _props_Updated;
        }

        private void _props_Updated(object sender, System.EventArgs e)
        {
            // Unsubscribing before the Adds makes this run only once. A second run would add the
            // same five keys again.
            _props.Updated -= _props_Updated;

            // Stores the colour as its ToString text, for example opaque red becomes "#FFFF0000".
            mainBoat.Attributes.Add("fixedRangeColor", _props.MainBoatFixedRangeColor.ToString());
            mainBoat.Attributes.Add("fixedRangeOpacity", _props.MainBoatFixedRangeOpacity);
            mainBoat.Attributes.Add("MainBoatSpeedVectorToggle", _props.MainBoatSpeedVectorToggle);
            mainBoat.Attributes.Add("MainBoatHeadingToggle", _props.MainBoatHeadingToggle);
            mainBoat.Attributes.Add("boatType", _props.BoatType);

        }
         
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
