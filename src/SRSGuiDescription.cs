/*
 * Holds what identifies a spatial reference system in the user interface: its numeric code, name,
 * description, axis names and coordinate units. Each property setter stores the value and then
 * calls Raise on PropertyChanged for that property, so WPF bindings can show the change.
 */
using System.ComponentModel;
using MyShipPlugin.Convertors;
using GisCore;

namespace MyShipPlugin
{
    /// <summary>
    /// Класс для хранения информации об SRS,по которой его можно
    /// идентифицировать в пользовательском интерфейсе
    /// плагин MyShipPlugin - MyShipStatus
    /// </summary>
    public class SRSGuiDescription : INotifyPropertyChanged
    {
        private int _srs;
        private string _name;
        private string _description;
        private string _xAxisName;
        private string _yAxisName;
        private CoordinateUnits _units;

        /// <summary>
        /// Each setter assigns the field before calling Raise, so a handler that reads the property
        /// back gets the new value.
        /// </summary>
        public int SRS
        {
            get { return _srs; }
            set { _srs = value; PropertyChanged.Raise(() => SRS); }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; PropertyChanged.Raise(() => Name); }
        }

        public string Description
        {
            get { return _description; }
            set { _description = value; PropertyChanged.Raise(() => Description); }
        }

        public string XAxisName
        {
            get { return _xAxisName; }
            set { _xAxisName = value; PropertyChanged.Raise(() => XAxisName); }
        }

        public string YAxisName
        {
            get { return _yAxisName; }
            set { _yAxisName = value; PropertyChanged.Raise(() => YAxisName); }
        }

        /// <summary>
        /// Units is either Meters or Degrees, from CoordinateUnits.
        /// </summary>
        public CoordinateUnits Units
        {
            get { return _units; }
            set { _units = value; PropertyChanged.Raise(() => Units); }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
