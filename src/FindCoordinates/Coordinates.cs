/*
 * Holds one X/Y pair of doubles as a bindable object. Each setter stores the value and then raises
 * change notification for that property, with no equality check, so MapVisualizer's point data
 * source, bound to "X" and "Y", follows edits.
 */
using System.ComponentModel;
using GisCore;
using NLog;

namespace MyShipPlugin.FindCoordinates
{
    public class Coordinates : INotifyPropertyChanged
    {
        private double _x;
        private double _y;

        public  double X
        {
            get { return _x; }
            set
            {
                _x = value;
                PropertyChanged.Raise(() => X);
            }
        }

        public  double Y
        {
            get { return _y; }
            set
            {
                _y = value;
                PropertyChanged.Raise(() => Y);
            }
        }
        
        public Coordinates()
        {
        }

        #region .. IPropertyChange interface impl ..
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
    }
}
