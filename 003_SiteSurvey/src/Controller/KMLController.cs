using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using SiteSurvey.Model;

namespace SiteSurvey.Controller
{
    /// <summary>
    /// Writes survey samples to a KML file with one placemark per sample that has a position,
    /// named, described and iconed as the GPX waypoints are. There is one shared instance,
    /// reached through Instance.
    /// </summary>
    public class KMLController
    {
        private static KMLController _instance;

        public static KMLController Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new KMLController();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Generates the KML.
        /// </summary>
        /// <param name="fullPath">The full path, to which the time and ".kml" are appended.</param>
        /// <param name="marks">The marks.</param>
        /// <returns>The name of the file.</returns>
        public string GenerateKML(string fullPath, IList<SampleMark> marks)
        {
            bool signal = Options.Instance.LatLonFormat == COORDINATE_FORMAT.SIGNAL;
            string unit = Options.Instance.MeasurementSystem == MEASUREMENT_SYSTEM.ENGLISH ? "ft" : "m";
            string filename = fullPath + DateTime.Now.ToString("yyyyMMddHHmmss") + ".kml";
            using (XmlTextWriter kmlWriter = new XmlTextWriter(filename.Trim(), System.Text.Encoding.UTF8))
            {
                kmlWriter.WriteStartDocument();
                kmlWriter.WriteStartElement("kml", "http://www.opengis.net/kml/2.2");
                kmlWriter.WriteStartElement("Document");
                foreach (var item in marks.Where(sample => (sample.Latitude != 0 || sample.Longitude != 0)))
                {
                    kmlWriter.WriteStartElement("Placemark");
                    kmlWriter.WriteElementString("name", Util.DoubleToStr(item.Rssi, 5) + " dBm");
                    kmlWriter.WriteElementString("description", string.Format("{0}: {1} dBm<br />Latitude: {2}<br />Longitude: {3}<br />Altitude: {4} {5}<br />GPS Confidence Level: {6} %<br />",
                        item.Type == SampleType.Site ? "Site" : "RSSI", Util.DoubleToStr(item.Rssi, 5),
                        Util.DegreeToDegreeMinSec(item.Latitude, true, signal), Util.DegreeToDegreeMinSec(item.Longitude, false, signal),
                        Util.DoubleToStr(item.Altitude, 2), unit, item.LevelOfConfidence));
                    kmlWriter.WriteStartElement("Style");
                    kmlWriter.WriteStartElement("IconStyle");
                    kmlWriter.WriteStartElement("Icon");
                    kmlWriter.WriteElementString("href", GPXController.Instance.GetWayPointIcon(item));
                    kmlWriter.WriteEndElement();
                    kmlWriter.WriteEndElement();
                    kmlWriter.WriteEndElement();
                    kmlWriter.WriteStartElement("Point");
                    // KML coordinates are longitude, latitude, altitude.
                    kmlWriter.WriteElementString("coordinates", string.Join(",", Util.DoubleToStr(item.Longitude, 10), Util.DoubleToStr(item.Latitude, 10), Util.DoubleToStr(item.Altitude, 3)));
                    kmlWriter.WriteEndElement();
                    kmlWriter.WriteEndElement();
                }
                kmlWriter.WriteEndDocument();
            }
            return filename;
        }
    }
}
