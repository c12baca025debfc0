/*
 * Writes collected survey samples to a new UTF-8 CSV file: one header row, then one row per
 * SampleMark in list order, each ending in CRLF. The file name is the given path prefix plus the
 * current local time to the second. The altitude unit in the header and the coordinate style in
 * each row follow the shared Options at the time of the call. XcmpController.SaveOutput reaches it
 * through the lazily created Instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using SiteSurvey.Model;

namespace SiteSurvey.Controller
{
    public class CSVController
    {
        private static CSVController _instance;

        public static CSVController Instance
        {
            get
            {
                if (_instance == null)
                {
                    // Created on first access and reused afterwards; the class holds no other
                    // state.
                    _instance = new CSVController();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Generates a CSV file with given sample marks.
        /// </summary>
        /// <param name="fullPath">The path and filename that you desire</param>
        /// <param name="marks">The list of sample points</param>
        /// <returns>Returns a string with path and file name where the CSV has beed generated</returns>
        public string GenerateCSV(string fullPath, IList<SampleMark> marks)
        {
            string filename = null;
            try
            {
                // fullPath is a prefix, not a folder: the 14-digit timestamp is appended directly,
                // so "out/" gives "out/" plus 14 digits plus ".csv". Two calls within the same
                // second produce the same name, and opening with append set to false replaces the
                // earlier file.
                filename = string.Format("{0}{1}.csv", fullPath, DateTime.Now.ToString("yyyyMMddHHmmss"));
                if (!string.IsNullOrEmpty(filename))
                {
                    using (StreamWriter file = new StreamWriter(filename, false, System.Text.Encoding.UTF8))
                    {
                        StringBuilder sb = new StringBuilder();
                        sb.Append("Time");
                        sb.Append(",Type");
                        sb.Append(",Latitude");
                        sb.Append(",Longitude");
                        // Only the header label changes here; XcmpController already stores
                        // altitude in feet when the English system is selected.
                        string measurement = Options.Instance.MeasurementSystem == MEASUREMENT_SYSTEM.METRIC ? "m" : "ft";
                        sb.Append(string.Format(",Alt. ({0})", measurement));
                        sb.Append(",GPS Conf. Level (%)");
                        sb.Append(",RSSI (dBm)\r\n");
                        file.Write(sb.ToString());
                        foreach (SampleMark item in marks)
                        {
                            StringBuilder aux = new StringBuilder();

                            // SIGNAL gives a leading minus for south or west, the other format a
                            // trailing hemisphere letter; see Util.DegreeToDegreeMinSec.
                            string lat = Util.DegreeToDegreeMinSec(item.Latitude, true, Options.Instance.LatLonFormat == COORDINATE_FORMAT.SIGNAL);
                            string lon = Util.DegreeToDegreeMinSec(item.Longitude, false, Options.Instance.LatLonFormat == COORDINATE_FORMAT.SIGNAL);

                            aux.Append(item.Timestamp);
                            // Only Site marks are labelled "Site"; every other type is written as
                            // "RSSI".
                            aux.Append("," + (item.Type == SampleType.Site ? "Site" : "RSSI"));
                            aux.Append("," + lat);
                            aux.Append("," + lon);
                            aux.Append("," + string.Concat(item.Altitude));
                            aux.Append("," + string.Concat(item.LevelOfConfidence));
                            aux.Append("," + string.Concat(item.Rssi, "\r\n"));
                            file.Write(aux.ToString());
                        }
                    }
                }
                else
                {
                    throw new ArgumentNullException();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            // The caller gets back the full name actually written, not the fullPath it passed in.
            return filename;
        }
    }
}
