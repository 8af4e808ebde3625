/*
 * Owns the observable list of coordinates that MapVisualizer draws as map markers. The constructor
 * creates an empty collection so the list exists from the start, and FindCoordinatesWindow fills
 * it through Clear and Add.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using GisCore;

namespace MyShipPlugin.FindCoordinates
{
 
    public class FindCoordinatesModel : INotifyPropertyChanged
    {
        private ObservableCollection<Coordinates> _handledCoordinates;

        public  ObservableCollection<Coordinates> HandledCoordinates
        {
            get { return _handledCoordinates; }
            set
            {
                _handledCoordinates = value;
                PropertyChanged.Raise(() => HandledCoordinates);
            }
        }

        public FindCoordinatesModel()
        {
            _handledCoordinates = new ObservableCollection<Coordinates>();
        }
     
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
