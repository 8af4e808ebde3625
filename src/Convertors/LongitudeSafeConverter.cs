namespace MyShipPlugin.Convertors
{
    /// <summary>
    /// Longitude in degrees, from -180 to 180.
    /// </summary>
    public class LongitudeSafeConverter : DegreesSafeConverter
    {
        public LongitudeSafeConverter() : base(180)
        {
        }
    }
}
