/*
 * Exports survey samples as a GPX file of waypoints and builds the icon address for each waypoint.
 * GenerateGPX drops samples at exactly zero latitude and longitude. It then opens a timestamped
 * file under the given prefix and writes one wpt per remaining sample, with position, altitude, an
 * RSSI name, a text description and a sym value from GetWayPointIcon. Both methods read display
 * and colour settings from Options.Instance, so it must be set before export.
 */
using System;
using System.Text;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using SiteSurvey.Model;
using System.Linq;

namespace SiteSurvey.Controller
{
    public class GPXController
    {
        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <value>
        /// The instance.
        /// </value>
        public static GPXController Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new GPXController();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Generates the GPX.
        /// </summary>
        /// <param name="fullPath">The full path.</param>
        /// <param name="marks">The marks.</param>
        /// <returns>The name of the file.</returns>
        /// <exception cref="ArgumentNullException"></exception>
        public string GenerateGPX(string fullPath, IList<SampleMark> marks)
        {
            string filename = null;
            try
            {
                /***
                * Note:
                * We must to remove any invalid registry, because the GPX file is wrong and not supported by some
                * software
                * The latitude and longitude must to be different than 0
                ***/
                var samples = marks.Where(sample => (sample.Latitude != 0 || sample.Longitude != 0)).ToList();

                // The timestamp is appended straight to fullPath, so fullPath must already end in
                // a separator or a name prefix. Two exports in the same second get the same name,
                // and the later one replaces the file.
                filename = fullPath + DateTime.Now.ToString("yyyyMMddHHmmss") + ".gpx";
                if (!string.IsNullOrEmpty(filename))
                {
                    _gpxWriter = new XmlTextWriter(filename.Trim(), System.Text.Encoding.UTF8);
                    _gpxWriter.WriteStartDocument();
                    // The gpx root stays open through the loop and is ended when Close runs in the
                    // finally block.
                    _gpxWriter.WriteStartElement("gpx");
                    _gpxWriter.WriteAttributeString("version", "1.1");
                    _gpxWriter.WriteAttributeString("creator", "GARLEVIK Site Survey - Pritatro");

                    // If filtering leaves no samples, the file holds only the empty gpx root.
                    foreach (var item in samples)
                    {
                        _gpxWriter.WriteStartElement("wpt");
                        _gpxWriter.WriteAttributeString("lon", Util.DoubleToStr(item.Longitude, 10));
                        _gpxWriter.WriteAttributeString("lat", Util.DoubleToStr(item.Latitude, 10));
                        _gpxWriter.WriteElementString("ele", Util.DoubleToStr(item.Altitude, 3));
                        _gpxWriter.WriteElementString("name", Util.DoubleToStr(item.Rssi, 5) + " dBm");
                        // desc gets several text lines. WriteString escapes the '<br />'
                        // separators, so they are stored as escaped text for the reading program
                        // to render.
                        _gpxWriter.WriteStartElement("desc");

                        if (item.Type == SampleType.Site)
                        {
                            _gpxWriter.WriteString("Site: " + Util.DoubleToStr(item.Rssi, 5) + " dBm" + "<br />");
                        }
                        else
                        {
                            _gpxWriter.WriteString("RSSI: " + Util.DoubleToStr(item.Rssi, 5) + " dBm" + "<br />");
                        }

                        // The last argument is true only for the SIGNAL coordinate format. The
                        // second argument is true here for latitude and false below for longitude.
                        string latitude = Util.DegreeToDegreeMinSec(item.Latitude, true, Options.Instance.LatLonFormat == COORDINATE_FORMAT.SIGNAL);
                        _gpxWriter.WriteString("Latitude: " + latitude + "<br />");

                        string longitude = Util.DegreeToDegreeMinSec(item.Longitude, false, Options.Instance.LatLonFormat == COORDINATE_FORMAT.SIGNAL);
                        _gpxWriter.WriteString("Longitude: " + longitude + "<br />");

                        // Only the unit label follows the measurement system; the altitude is
                        // written as stored, with no conversion here.
                        string unit = Options.Instance.MeasurementSystem == MEASUREMENT_SYSTEM.ENGLISH ? "ft" : "m";
                        _gpxWriter.WriteString(String.Format("Altitude: {0} {1}", Util.DoubleToStr(item.Altitude, 2), unit) + "<br />");

                        _gpxWriter.WriteString(String.Format("GPS Confidence Level: {0} %", item.LevelOfConfidence) + "<br />");

                        // Ends desc. The sym element and the closing WriteEndElement must stay in
                        // this order so that sym sits inside wpt.
                        _gpxWriter.WriteEndElement();
                        _gpxWriter.WriteElementString("sym", GetWayPointIcon(item));
                        _gpxWriter.WriteEndElement();
                    }

                    _gpxWriter.Flush();
                }
                else
                {
                    throw new ArgumentNullException();
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                // Closed on failure too, so that the file is not left open.
                if (_gpxWriter != null)
                {
                    _gpxWriter.Close();
                }
            }

            // Reached only after the writer is closed; on failure the exception propagates and no
            // name is returned.
            return filename;
        }

        /// <summary>
        /// Gets the way point icon.
        /// </summary>
        /// <param name="sampleMark">The sample mark.</param>
        /// <returns></returns>
        internal string GetWayPointIcon(SampleMark sampleMark)
        {
            // The {0} placeholder receives a six-digit RGB hex colour chosen from the RSSI ranges
            // below.
            string iconEndereco = "https://chart.googleapis.com/chart?chst=d_simple_text_icon_left&chld=|14|000|glyphish_target|24|{0}";

            // Site samples don't use a range color
            if (sampleMark.Type == SampleType.Site)
            {
                // Site samples get a fixed icon and colour whatever their strength.
                iconEndereco = "https://chart.googleapis.com/chart?chst=d_simple_text_icon_left&chld=|14|000|camping|24|FF0000|a00";
            }
            else
            {
                // Range settings hold positive magnitudes, so each is negated. With the defaults,
                // -120 is below -115 and takes Range0, and -112 lies in [-115, -110) and takes
                // Range1.
                if (sampleMark.Rssi <  -Options.Instance.Range0)
                {
                    // Remove(0, 2) drops the alpha byte: opaque red gives 'FFFF0000', which
                    // becomes 'FF0000'.
                    iconEndereco = string.Format(iconEndereco, Options.Instance.Range0ColorARGB.Remove(0, 2));
                }
                else if (sampleMark.Rssi >= -Options.Instance.Range1Begin && sampleMark.Rssi < -Options.Instance.Range1End)
                {
                    iconEndereco = string.Format(iconEndereco, Options.Instance.Range1ColorARGB.Remove(0, 2));
                }
                else if (sampleMark.Rssi >= -Options.Instance.Range2Begin && sampleMark.Rssi < -Options.Instance.Range2End)
                {
                    iconEndereco = string.Format(iconEndereco, Options.Instance.Range2ColorARGB.Remove(0, 2));
                }
                else if (sampleMark.Rssi >= -Options.Instance.Range3Begin && sampleMark.Rssi < -Options.Instance.Range3End)
                {
                    iconEndereco = string.Format(iconEndereco, Options.Instance.Range3ColorARGB.Remove(0, 2));
                }
                else
                {
                    // Any reading not caught above lands here, including -100 and stronger with
                    // the defaults, and any value in a gap between configured ranges.
                    iconEndereco = string.Format(iconEndereco, Options.Instance.Range4ColorARGB.Remove(0, 2));
                }
            }

            return iconEndereco;
        }
        private static GPXController _instance;

        /// <summary>
        /// Writer for the export in progress; it is reassigned on each call and closed in the
        /// finally block.
        /// </summary>
        private XmlTextWriter _gpxWriter;
    }
}
