using Xunit;

namespace MyShipPlugin.Tests
{
    /// <summary>
    /// The cursor's bearing and distance from the own ship, as HeaderControlModel joins the
    /// cursor to the boat. Expected values are great-circle figures on a sphere of radius 6371 km.
    /// </summary>
    public class CursorTests
    {
        // One degree of arc on that sphere: 6371 km * pi / 180, in metres.
        private const double OneDegreeMetres = 111194.93;

        [Fact]
        public void BearingAndDistanceFollowBothTheCursorAndTheBoat()
        {
            var header = new HeaderControlModel();
            header.Boat.Latitude = 0;
            header.Boat.Longitude = 0;
            header.Cursor.Latitude = 1;
            header.Cursor.Longitude = 1;

            // cos c = cos(1°)², tan(bearing) = cos(1°)
            Assert.Equal(44.9956, header.Cursor.Bearing, 4);
            Assert.Equal(157249.38, header.Cursor.Distance, 2);

            header.Cursor.Latitude = 0;
            header.Cursor.Longitude = -1;
            Assert.Equal(270, header.Cursor.Bearing, 6);
            Assert.Equal(OneDegreeMetres, header.Cursor.Distance, 2);

            header.Boat.Longitude = -1;
            header.Boat.Latitude = 1;
            Assert.Equal(180, header.Cursor.Bearing, 6);
            Assert.Equal(OneDegreeMetres, header.Cursor.Distance, 2);
        }

        [Fact]
        public void BearingAndDistanceAreUnknownWhileEitherPositionIs()
        {
            var header = new HeaderControlModel();
            header.Cursor.Latitude = 1;
            header.Cursor.Longitude = 1;
            Assert.True(double.IsNaN(header.Cursor.Bearing));
            Assert.True(double.IsNaN(header.Cursor.Distance));

            header.Boat.Latitude = 0;
            Assert.True(double.IsNaN(header.Cursor.Distance));

            header.Boat.Longitude = 0;
            Assert.False(double.IsNaN(header.Cursor.Distance));

            header.Cursor.Longitude = double.NaN;
            Assert.True(double.IsNaN(header.Cursor.Bearing));
            Assert.True(double.IsNaN(header.Cursor.Distance));
        }
    }
}
