using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using RadioStandIn;
using SiteSurvey.Controller;
using SiteSurvey.Model;
using Xunit;

namespace SiteSurvey.Tests
{
    public class SiteSurveyTests : IDisposable
    {
        private const string RADIO_IP = "127.0.0.10";
        private readonly BlockingCollection<SampleMark> _samples = new BlockingCollection<SampleMark>();
        /// <summary>
        /// Kept in a field so Dispose removes the same delegate instance; a new lambda would not
        /// unsubscribe anything.
        /// </summary>
        private readonly XcmpController.XcmpRssiDelegate _onRssiResult;
        private Radio _radio;

        public SiteSurveyTests()
        {
            // The ranges are positive dB values: below -115 is range 0, then -115 to -110, -110 to
            // -105 and -105 to -100, and -100 and above is range 4. They are set afresh for every
            // test because some tests change fields of Options.Instance.
            Options.Instance = new Options
            {
                RadioIp = RADIO_IP, SampleTime = 120, Range0 = 115, Range1Begin = 115, Range1End = 110, Range2Begin = 110, Range2End = 105,
                Range3Begin = 105, Range3End = 100, Range4 = 100, Range0Color = Options.DEFAULT_VALUE_RANGE0, Range1Color = Options.DEFAULT_VALUE_RANGE1,
                Range2Color = Options.DEFAULT_VALUE_RANGE2, Range3Color = Options.DEFAULT_VALUE_RANGE3, Range4Color = Options.DEFAULT_VALUE_RANGE4
            };
            _onRssiResult = (sample, state) => _samples.Add(sample);
            XcmpController.Instance.OnRssiResult += _onRssiResult;
            // Marks left by an earlier test would break the Last() and Empty checks.
            XcmpController.Instance.CollectedMarks.Clear();
        }

        public void Dispose()
        {
            XcmpController.Instance.OnRssiResult -= _onRssiResult;
            XcmpController.Instance.Disconnect();
            if (_radio != null)
            {
                _radio.Stop();
            }
        }

        private void Connect(params string[] track)
        {
            _radio = StandIn.Start(RADIO_IP, track);
            bool connected = false;
            // The flag is set on the event thread, and StandIn.Wait polls it every 20 ms for up to
            // 5 seconds.
            XcmpController.XcmpConnectionDelegate onConnect = () => connected = true;
            XcmpController.Instance.OnRadioConnect += onConnect;
            XcmpController.Instance.Connect();
            Assert.True(StandIn.Wait(() => connected));
            // Removed right away, so later connects on the singleton do not write to this local.
            XcmpController.Instance.OnRadioConnect -= onConnect;
        }

        private SampleMark Sample(SampleType type, bool noKeyUp, int milliseconds = 5000)
        {
            // With noKeyUp false the controller keys the radio first, which takes over four
            // seconds, so such callers pass a longer wait.
            XcmpController.Instance.RequestRSSIStatus(type, noKeyUp);
            SampleMark sample;
            Assert.True(_samples.TryTake(out sample, milliseconds));
            Assert.Equal(type, sample.Type);
            // The mark must already be last in CollectedMarks when OnRssiResult fires, so the
            // controller stores a mark before it raises the event.
            Assert.Same(sample, XcmpController.Instance.CollectedMarks.Last());
            return sample;
        }

        [Fact]
        public void ConnectRaisesOnRadioConnect()
        {
            Connect("40.5, -3.25, 650, -91.5");
        }

        [Fact]
        public void SiteSampleHasTheTrackPositionAndRssi()
        {
            Connect("40.5, -3.25, 650, -91.5");

            SampleMark sample = Sample(SampleType.Site, true);

            Assert.Equal(-91.5, sample.Rssi, 3);
            Assert.Equal(40.5, sample.Latitude, 6);
            Assert.Equal(-3.25, sample.Longitude, 6);
            Assert.Equal(650, sample.Altitude, 3);
            Assert.Equal(Radio.CONFIDENCE, sample.LevelOfConfidence);
        }

        [Fact]
        public void RssiSampleKeysTheRadioFirst()
        {
            Connect("40.5, -3.25, 650, -91.5");
            Stopwatch watch = Stopwatch.StartNew();

            SampleMark sample = Sample(SampleType.RSSI, false, 10000);

            // Takes at least 4 s: with noKeyUp false the sample waits for the key-up, unlike the
            // samples taken with true.
            Assert.InRange(watch.ElapsedMilliseconds, 4000, 10000);
            Assert.Equal(-91.5, sample.Rssi, 3);
        }

        [Fact]
        public void ARssiReplyAfterTheTimeoutRecordsNothing()
        {
            Connect("40.5, -3.25, 650, -91.5");
            BlockingCollection<int> errors = new BlockingCollection<int>();
            XcmpController.XcmpErrorDelegate onError = errors.Add;
            XcmpController.Instance.OnError += onError;
            // The stand-in answers RSSI under the lock of its track: holding it holds the answer back.
            object track = typeof(Radio).GetField("_track", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(_radio);
            int error;
            lock (track)
            {
                XcmpController.Instance.RequestRSSIStatus(SampleType.Site, true);
                // Allows up to 7 s for the controller's response timeout to fire while the answer
                // is blocked.
                Assert.True(errors.TryTake(out error, 7000));
            }
            XcmpController.Instance.OnError -= onError;

            Assert.Equal(Constants.XNL_XCMP_RESPONSE_TIME_EXCEEDED, error);
            SampleMark late;
            // Once the lock is released the late answer reaches the controller; two seconds with
            // no sample and an empty CollectedMarks show that it was dropped.
            Assert.False(_samples.TryTake(out late, 2000));
            Assert.Empty(XcmpController.Instance.CollectedMarks);
            // A fresh request still works, so the timeout left the controller usable.
            Sample(SampleType.RSSI, true);
        }

        [Fact]
        public void IndoorSampleWithoutGpsHasNoPosition()
        {
            Options.Instance.IndoorSurvey = true;
            // The position fields are empty, as with a radio that has no GPS fix; with
            // IndoorSurvey the sample is still recorded, with latitude and longitude 0.
            Connect(", , , -104");

            SampleMark sample = Sample(SampleType.RSSI, true);

            Assert.Equal(-104, sample.Rssi, 3);
            Assert.Equal(0, sample.Latitude);
            Assert.Equal(0, sample.Longitude);
        }

        [Fact]
        public void AltitudeIsInFeetWithEnglish()
        {
            Options.Instance.MeasurementSystem = MEASUREMENT_SYSTEM.ENGLISH;
            Connect("40.5, -3.25, 100, -91.5");

            // The track altitude of 100 m divided by 0.3048 m per foot is 328.0839..., checked to
            // 3 decimal places.
            Assert.Equal(328.084, Sample(SampleType.Site, true).Altitude, 3);
        }

        private string Save(Constants.OUTPUT_FORMAT format)
        {
            // Three marks: two with positions, and one RSSI mark left without a position, which
            // KML and GPX skip but CSV still writes.
            XcmpController.Instance.CollectedMarks.Add(new SampleMark(SampleType.Site, -95) { Latitude = -33.5, Longitude = 151.25, Altitude = 12, Timestamp = "01/02/2026 10:00:00" });
            XcmpController.Instance.CollectedMarks.Add(new SampleMark(SampleType.RSSI, -112) { Latitude = -33.51, Longitude = 151.26, Altitude = 14, Timestamp = "01/02/2026 10:01:00" });
            XcmpController.Instance.CollectedMarks.Add(new SampleMark(SampleType.RSSI, -117) { Timestamp = "01/02/2026 10:02:00" });
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            // The third argument is empty; the returned path must start with the folder and a
            // forward slash.
            XcmpController.Instance.SetPathAttribute(format, folder, string.Empty);
            string file = XcmpController.Instance.SaveOutput();
            Assert.StartsWith(folder + "/", file);
            return File.ReadAllText(file);
        }

        [Fact]
        public void SavesKmlWithAPlacemarkPerPositionAndNothingWithoutPositions()
        {
            XNamespace kml = "http://www.opengis.net/kml/2.2";
            XElement[] placemarks = XDocument.Parse(Save(Constants.OUTPUT_FORMAT.KML)).Descendants(kml + "Placemark").ToArray();

            Assert.Equal(2, placemarks.Length);
            Assert.Equal("-112 dBm", placemarks[1].Element(kml + "name").Value);
            // KML coordinates run longitude, latitude, altitude, the reverse of the mark's
            // latitude-first fields.
            Assert.Equal("151.26,-33.51,14", placemarks[1].Descendants(kml + "coordinates").Single().Value);
            // -112 lies in the -115 to -110 range, whose colour ends the icon link.
            Assert.EndsWith("|FF8000", placemarks[1].Descendants(kml + "href").Single().Value);
            Assert.Contains("camping", placemarks[0].Descendants(kml + "href").Single().Value);
            // The Site mark gets its own icon and puts the signed degree-minute-second form in its
            // description; -33.5 gives -33° 30' 0".
            Assert.StartsWith("Site: -95 dBm<br />Latitude: -33° 30' 0\"", placemarks[0].Element(kml + "description").Value);

            XcmpController.Instance.CollectedMarks.Clear();
            XcmpController.Instance.CollectedMarks.Add(new SampleMark(SampleType.RSSI, -117));
            // When every mark lacks a position, nothing is written and SaveOutput returns null.
            Assert.Null(XcmpController.Instance.SaveOutput());
        }

        [Fact]
        public void SavesGpxWithAWaypointPerPosition()
        {
            XElement[] waypoints = XDocument.Parse(Save(Constants.OUTPUT_FORMAT.GPX)).Descendants("wpt").ToArray();

            Assert.Equal(2, waypoints.Length);
            // GPX keeps latitude and longitude as plain decimal attributes, unlike the DMS text in
            // CSV and in KML descriptions.
            Assert.Equal("-33.51", waypoints[1].Attribute("lat").Value);
            Assert.Equal("151.26", waypoints[1].Attribute("lon").Value);
            Assert.Equal("-112 dBm", waypoints[1].Element("name").Value);
        }

        [Fact]
        public void SavesCsvWithARowPerSample()
        {
            string[] lines = Save(Constants.OUTPUT_FORMAT.CSV).Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);

            Assert.Equal("Time,Type,Latitude,Longitude,Alt. (m),GPS Conf. Level (%),RSSI (dBm)", lines[0]);
            // A header, then one row per mark in collection order; coordinates are signed DMS, and
            // confidence is 0 because these marks never set it.
            Assert.Equal("01/02/2026 10:00:00,Site,-33° 30' 0\",151° 15' 0\",12,0,-95", lines[1]);
            // Four records, each ending in a line break, and no blank line between them.
            Assert.Equal(5, lines.Length);
            Assert.Equal("", lines[4]);
        }

        [Fact]
        public void ValidateNamesEveryInvalidField()
        {
            // The constructor's options must pass first, so every failure below comes from the
            // four changes that follow.
            Options.Instance.Validate();
            Options.Instance.RadioIp = "300.1.1.1";
            Options.Instance.IsAutomaticSample = true;
            Options.Instance.SampleTime = 0;
            // Range1End 120 is above Range1Begin 115, which breaks the order of the ranges.
            Options.Instance.Range1End = 120;

            InvalidObjectException error = Assert.Throws<InvalidObjectException>(() => Options.Instance.Validate());

            // All the errors are gathered in field order, each line ending in \r\n, instead of
            // stopping at the first one.
            Assert.Equal("Radio IP is not valid.\r\nSample time is required.\r\nRSSI range is not valid.\r\n", error.Message);
        }

        [Fact]
        public void RssiRangesPickTheIconColour()
        {
            Func<SampleType, double, string> colour = (type, rssi) => GPXController.Instance.GetWayPointIcon(new SampleMark(type, rssi)).Split('|').Last();

            // Trace: -120 is below -115, so range 0 and red; -115 sits on a boundary and goes to
            // range 1, not 0; -107 goes to range 2; -100.5 to range 3; -100 sits on a boundary and
            // goes to range 4. A Site mark gets its own colour whatever its RSSI.
            Assert.Equal(new[] { "FF0000", "FF8000", "FFFF00", "00FF00", "0000FF", "a00" },
                new[] { colour(SampleType.RSSI, -120), colour(SampleType.RSSI, -115), colour(SampleType.RSSI, -107), colour(SampleType.RSSI, -100.5), colour(SampleType.RSSI, -100), colour(SampleType.Site, -120) });
        }

        [Fact]
        public void CoordinatesHaveASignOrAHemisphere()
        {
            // With the third argument true the minus sign stays; with false it becomes a
            // hemisphere letter, S for -33.5 with true and E for 151.26 with false.
            Assert.Equal("-33° 30' 0\"", Util.DegreeToDegreeMinSec(-33.5, true, true));
            Assert.Equal("33° 30' 0\" S", Util.DegreeToDegreeMinSec(-33.5, true, false));
            // 151.26: 0.26 * 60 = 15.6 minutes, and 0.6 * 60 = 36 seconds.
            Assert.Equal("151° 15' 36\" E", Util.DegreeToDegreeMinSec(151.26, false, false));
            // -0.124625: 0.124625 * 60 = 7.4775 minutes and 0.4775 * 60 = 28.65 seconds; the minus
            // sign stays although the degrees are 0.
            Assert.Equal("-0° 7' 28.65\"", Util.DegreeToDegreeMinSec(-0.124625, false, true));
        }
    }
}
