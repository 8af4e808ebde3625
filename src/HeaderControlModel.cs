/*
 * Groups the header's cursor, GPS status, boat and navigation sub-models into one exported
 * bindable object. The constructor creates all four once. The boat model is built before the
 * cursor model because the cursor receives that same BoatModel instance, so both refer to one boat
 * object. Outside code can only read these instances; the private setters would raise change
 * notification if a sub-model were replaced.
 */
using System.ComponentModel;
using System.ComponentModel.Composition;

using GisCore;

namespace MyShipPlugin
{
    [Export]
    public class HeaderControlModel : INotifyPropertyChanged
    {
        private CursorModel _cursor;
        private GpsStatusModel _gpsStatus;
        private BoatModel _boat;
        private NavigationModel _navigation;
        
        public HeaderControlModel()
        {
            _gpsStatus = new GpsStatusModel();
            _boat = new BoatModel();
            _cursor = new CursorModel(_boat);
            _navigation = new NavigationModel();
        }

        /// <summary>
        /// Cursor model
        /// </summary>
        public CursorModel Cursor
        {
            get { return _cursor; }
            private set { _cursor = value; PropertyChanged.Raise(() => Cursor); }
        }

        /// <summary>
        /// GPS Status model
        /// </summary>
        public GpsStatusModel GpsStatus
        {
            get { return _gpsStatus; }
            private set { _gpsStatus = value; PropertyChanged.Raise(() => GpsStatus); }
        }

        /// <summary>
        /// Boat model
        /// </summary>
        public BoatModel Boat
        {
            get { return _boat; }
            private set { _boat = value; PropertyChanged.Raise(() => Boat); }
        }

        /// <summary>
        /// Navigation model
        /// </summary>
        public NavigationModel Navigation
        {
            get { return _navigation; }
            private set { _navigation = value; PropertyChanged.Raise(() => Navigation); }
        }

        #region .. IPropertyChange interface impl ..
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
    }
}
