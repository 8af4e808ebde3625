/*
 * Holds the plugin's settings, exported through MEF and built on APluginProperties, with an
 * XmlSerializer hint that allows Brush values. The constructor sets BoatType to 2. The ring radius
 * defaults to 300 and the screen position to 0.5. Only those two setters raise PropertyChanged, so
 * bindings to the other properties are not told of changes. GetControl returns null, so no editor
 * control is supplied, and GetPluginInfo returns the info that MEF injects.
 */
using System;
using System.ComponentModel.Composition;
using System.Xml.Serialization;
using System.Windows.Controls;
using GisCore;
using GisCore.PluginProperties;
using System.Windows.Media;

namespace MyShipPlugin
{
    [Export]
    [XmlInclude(typeof(System.Windows.Media.Brush))]
    public class MyShipProperties : APluginProperties<MyShipProperties>, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Resolved by MEF with the MyShipPlugin type as the contract and null until composition,
        /// so GetPluginInfo returns null before then.
        /// </summary>
        [Import(typeof(MyShipPlugin))]
        private IPluginInfo _pluginInfo = null;


        private int mainBoatFixedRangeRingRadius = 300;
        /// <summary>
        /// Defaults to 0.5, a fraction rather than a number out of 100.
        /// </summary>
        private double ownShipScreenPositionPercentageUpDown = 0.5;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public MyShipProperties()
        {
            this.BoatType = 2;
        }

        public override UserControl GetControl()
        {
            return null;
        }

        public override IPluginInfo GetPluginInfo()
        {
            return _pluginInfo;
        }

        #region Serializable props

        /// <summary>
        /// Browsable(false) hides these settings from property grids while keeping them public for
        /// serialization.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public bool MainBoatSpeedVectorToggle
        {
            get;set;
        }

        [System.ComponentModel.Browsable(false)]
        public bool MainBoatHeadingToggle
        {
            get;set;
        }

        [System.ComponentModel.Browsable(false)]
        public double MainBoatFixedRangeOpacity
        {
            get;set;
        }

        /// <summary>
        /// Model copies this into the boat graphic as a string, so the value is read once rather
        /// than bound.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public System.Windows.Media.Color MainBoatFixedRangeColor
        {
            get;set;
        }

        /// <summary>
        /// The setter raises PropertyChanged on every assignment, even when the value is unchanged.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public int MainBoatFixedRangeRingRadius
        {
            get
            {
                return mainBoatFixedRangeRingRadius;
            }
            set
            {
                mainBoatFixedRangeRingRadius = value;
                PropertyChanged.Raise(() => this.MainBoatFixedRangeRingRadius);
            }
        }

        [System.ComponentModel.Browsable(false)]
        public double OwnShipScreenPositionPercentageUpDown
        {
            get
            {
                return ownShipScreenPositionPercentageUpDown;
            }
            set
            {
                ownShipScreenPositionPercentageUpDown = value;
                PropertyChanged.Raise(() => this.OwnShipScreenPositionPercentageUpDown);
            }
        }

        /// <summary>
        /// Model copies this into the boatType attribute on the first Updated event. The only value
        /// set here is the default 2 from the constructor.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public int BoatType
        {
            get;set;
        }
        #endregion
    }
}
