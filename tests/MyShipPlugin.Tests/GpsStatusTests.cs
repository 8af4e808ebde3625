/*
 * Checks the GpsStatusModel that a new HeaderControlModel hands out: how the fix flag and PDOP
 * give the signal quality, and how the status, trajectory and time texts follow fix, PDOP,
 * satellite count and the two times. Each test builds a fresh model, so no state passes between
 * tests. The Record helper lists the property names raised through PropertyChanged, so a test can
 * check that a derived text announces its change; where Record is attached decides which setters
 * that check covers.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using Xunit;

namespace MyShipPlugin.Tests
{
    /// <summary>
    /// The GPS status that the header panel shows, reached as the plug-in reaches it: through
    /// HeaderControlModel.GpsStatus.
    /// </summary>
    public class GpsStatusTests
    {
        /// <summary>
        /// The rows fix the boundaries. Without a fix the quality is None whatever the PDOP. With a
        /// fix, 2.0 is still Ok, 2.5 and 3.0 are Warning, and 3.1 is Error. A NaN PDOP with a fix
        /// counts as Ok.
        /// </summary>
        [Theory]
        [InlineData(false, 1.0, SignalQuality.None)]
        [InlineData(false, double.NaN, SignalQuality.None)]
        [InlineData(true, double.NaN, SignalQuality.Ok)]
        [InlineData(true, 2.0, SignalQuality.Ok)]
        [InlineData(true, 2.5, SignalQuality.Warning)]
        [InlineData(true, 3.0, SignalQuality.Warning)]
        [InlineData(true, 3.1, SignalQuality.Error)]
        public void QualityComesFromFixAndPdop(bool fix, double pdop, SignalQuality expected)
        {
            var status = new HeaderControlModel().GpsStatus;
            status.PDOP = pdop;
            status.HasFix = fix;

            Assert.Equal(expected, status.Quality);
        }

        [Fact]
        public void StatusDescriptionFollowsFixPdopAndSatellites()
        {
            var status = new HeaderControlModel().GpsStatus;
            // A new model has no fix and no satellite count, so the text shows "-" for the count.
            // The trailing space is part of the expected text.
            Assert.Equal("NO FIX\nSignal: None Satelites: - ", status.StatusDescription);

            status.HasFix = true;
            status.SateliteCount = 7;
            // Record is attached after the fix and count are set, so the assertion on changed
            // shows that the PDOP setter alone raises StatusDescription.
            var changed = Record(status);
            status.PDOP = 2.5;

            Assert.Equal("FIX\nSignal: Warning Satelites: 7 ", status.StatusDescription);
            Assert.Contains("StatusDescription", changed);
        }

        [Fact]
        public void TrajectoryTextShowsTrajectoryOnlyWithFix()
        {
            var status = new HeaderControlModel().GpsStatus;
            // Recording starts before any change, so the later Contains check shows that setting
            // HasFix raises TrajectoryText.
            var changed = Record(status);
            Assert.Equal("-", status.TrajectoryText);

            status.HasFix = true;
            // The test never set Trajectory here, so a new model's Trajectory reads as true.
            Assert.Equal("Ok", status.TrajectoryText);
            Assert.Contains("TrajectoryText", changed);

            status.Trajectory = false;
            Assert.Equal("Mimo", status.TrajectoryText);

            status.HasFix = false;
            Assert.Equal("-", status.TrajectoryText);
        }

        [Fact]
        public void TimeForDisplayShowsGpsTimeWithFixAndSystemTimeWithout()
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            // Time text depends on the thread culture. Invariant culture makes the expected
            // "HH:mm:ss" strings stable, and the finally block puts the old culture back for other
            // tests.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                var status = new HeaderControlModel().GpsStatus;
                status.GpsTime = new DateTime(2026, 5, 1, 10, 0, 1);
                status.SystemTime = new DateTime(2026, 5, 1, 12, 30, 15);
                // GpsTime is set, but without a fix the text comes from SystemTime.
                Assert.Equal("12:30:15", status.TimeForDisplay);

                status.HasFix = true;
                status.GpsTime = new DateTime(2026, 5, 1, 10, 0, 2);
                Assert.Equal("10:00:02", status.TimeForDisplay);

                // Without a time to show, the last text stays.
                status.GpsTime = null;
                Assert.Equal("10:00:02", status.TimeForDisplay);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        /// <summary>
        /// The handler stays subscribed for the status's lifetime. It checks that each event comes
        /// from the status itself, then appends the name, so the caller's list fills as later
        /// setters run.
        /// </summary>
        private static List<string> Record(GpsStatusModel status)
        {
            var changed = new List<string>();
            status.PropertyChanged += (sender, e) =>
            {
                Assert.Same(status, sender);
                changed.Add(e.PropertyName);
            };
            return changed;
        }
    }
}
