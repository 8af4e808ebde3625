namespace MyShipPlugin.Convertors
{
    /// <summary>
    /// Latitude in degrees, from -90 to 90.
    /// </summary>
    public class LatitudeSafeConverter : DegreesSafeConverter
    {
        public LatitudeSafeConverter() : base(90)
        {
        }
    }
}
