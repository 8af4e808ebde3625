// Stand-in for the map library's symbols: written from the plug-in's callers.
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.esri.com/arcgis/client/2009", "ESRI.ArcGIS.Client.Symbols")]

namespace ESRI.ArcGIS.Client.Symbols
{
    public abstract class Symbol
    {
    }

    /// <summary>
    /// A symbol drawn by its template at the graphic's point, moved by the offsets in pixels.
    /// </summary>
    public class MarkerSymbol : Symbol
    {
        public ControlTemplate ControlTemplate { get; set; }

        public double OffsetX { get; set; }

        public double OffsetY { get; set; }
    }
}
