/*
 * Holds the application's settings as one shared object, with default constants and XML
 * persistence in a file beside the executable. Load replaces Instance with the deserialized file
 * when that file exists and is non-empty, and Save writes the current object back. The serializer
 * ignores the colours, which travel as hex ARGB strings through the RangeNColorARGB properties
 * that the GPX export also reads. Validate gathers every invalid field into one message and throws
 * InvalidObjectException.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using SiteSurvey.Properties;

namespace SiteSurvey.Model
{
    [Serializable]
    public class Options
    {
        #region Constants

        [XmlIgnore]
        public const string DEFAULT_VALUE_RADIO_IP = "";
        [XmlIgnore]
        public const MEASUREMENT_SYSTEM DEFAULT_VALUE_MEASUREMENT_SYSTEM = MEASUREMENT_SYSTEM.METRIC;
        [XmlIgnore]
        public const COORDINATE_FORMAT DEFAULT_VALUE_COORDINATE_FORMAT = COORDINATE_FORMAT.SIGNAL;
        [XmlIgnore]
        public const TIMESTAMP_FROM DEFAULT_VALUE_TIMESTAMP_FROM = TIMESTAMP_FROM.COMPUTER;
        [XmlIgnore]
        public const bool DEFAULT_VALUE_IS_AUTOMATIC_SAMPLE = true;
        [XmlIgnore]
        public const int DEFAULT_VALUE_SAMPLE_TIME = 120;
        [XmlIgnore]
        public const bool DEFAULT_VALUE_PROCEED_WITHOUT_GPS = false;
        [XmlIgnore]
        public const bool DEFAULT_CONNECT_PLUS = false;
        /// <summary>
        /// Range values are positive dBm magnitudes that the code negates. Adjacent defaults share
        /// a boundary, so range 1 begins at 115, the same value as range 0.
        /// </summary>
        [XmlIgnore]
        public const int DEFAULT_VALUE_RSSI_RANGE0 = 115; // Unit: dBm
        [XmlIgnore]
        public const int DEFAULT_VALUE_RSSI_RANGE1_BEGIN = 115; // Unit: dBm
        [XmlIgnore]
        public const int DEFAULT_VALUE_RSSI_RANGE1_END = 110; // Unit: dBm
        [XmlIgnore]
        public const int DEFAULT_VALUE_RSSI_RANGE2_BEGIN = 110; // Unit: dBm
        [XmlIgnore]
        public const int DEFAULT_VALUE_RSSI_RANGE2_END = 105; // Unit: dBm
        [XmlIgnore]
        public const int DEFAULT_VALUE_RSSI_RANGE3_BEGIN = 105; // Unit: dBm
        [XmlIgnore]
        public const int DEFAULT_VALUE_RSSI_RANGE3_END = 100; // Unit: dBm
        [XmlIgnore]
        public const int DEFAULT_VALUE_RSSI_RANGE4 = 100; // Unit: dBm
        [XmlIgnore]
        public const string DEFAULT_VALUE_KEY = "00000000 00000000 00000000 00000000";
        [XmlIgnore]
        public const string DEFAULT_VALUE_DELTA = "9E3779B9";
        /// <summary>
        /// Color.FromArgb with three components gives alpha 255, so the defaults are opaque red,
        /// orange, yellow, green and blue.
        /// </summary>
        [XmlIgnore]
        public static readonly Color DEFAULT_VALUE_RANGE0 = Color.FromArgb(255, 0, 0);
        [XmlIgnore]
        public static readonly Color DEFAULT_VALUE_RANGE1 = Color.FromArgb(255, 128, 0);
        [XmlIgnore]
        public static readonly Color DEFAULT_VALUE_RANGE2 = Color.FromArgb(255, 255, 0);
        [XmlIgnore]
        public static readonly Color DEFAULT_VALUE_RANGE3 = Color.FromArgb(0, 255, 0);
        [XmlIgnore]
        public static readonly Color DEFAULT_VALUE_RANGE4 = Color.FromArgb(0, 0, 255);

        #endregion Constants

        #region Attributes

        /// <summary>
        /// Settable and null until assigned; Load replaces it only when the options file has
        /// content.
        /// </summary>
        public static Options Instance { get; set; }

        public string RadioIp { get; set; }

        public MEASUREMENT_SYSTEM MeasurementSystem { get; set; }

        public COORDINATE_FORMAT LatLonFormat { get; set; }

        public TIMESTAMP_FROM TimestampFrom { get; set; }

        public bool IsAutomaticSample { get; set; }

        public int SampleTime { get; set; }

        public int Range0 { get; set; }

        public int Range1Begin { get; set; }

        public int Range1End { get; set; }

        public int Range2Begin { get; set; }

        public int Range2End { get; set; }

        public int Range3Begin { get; set; }

        public int Range3End { get; set; }

        public int Range4 { get; set; }

        public bool IndoorSurvey { get; set; }

        public bool ConnectPlus { get; set; }

        /// <summary>
        /// XmlSerializer skips the colour properties, and they are persisted through the ARGB
        /// string properties below.
        /// </summary>
        [XmlIgnore]
        public Color Range0Color { get; set; }

        [XmlIgnore]
        public Color Range1Color { get; set; }

        [XmlIgnore]
        public Color Range2Color { get; set; }

        [XmlIgnore]
        public Color Range3Color { get; set; }

        [XmlIgnore]
        public Color Range4Color { get; set; }

        /// <summary>
        /// The getter gives the ARGB value in hex without leading zeros, e.g. 'FFFF0000' for opaque
        /// red. The setter prefixes '#' and parses that string back, so deserialization restores
        /// the colour.
        /// </summary>
        public string Range0ColorARGB
        {
            get { return Range0Color.ToArgb().ToString("X"); }
            set { Range0Color = ColorTranslator.FromHtml("#" + value); }
        }

        public string Range1ColorARGB
        {
            get { return Range1Color.ToArgb().ToString("X"); }
            set { Range1Color = ColorTranslator.FromHtml("#" + value); }
        }

        public string Range2ColorARGB
        {
            get { return Range2Color.ToArgb().ToString("X"); }
            set { Range2Color = ColorTranslator.FromHtml("#" + value); }
        }

        public string Range3ColorARGB
        {
            get { return Range3Color.ToArgb().ToString("X"); }
            set { Range3Color = ColorTranslator.FromHtml("#" + value); }
        }

        public string Range4ColorARGB
        {
            get { return Range4Color.ToArgb().ToString("X"); }
            set { Range4Color = ColorTranslator.FromHtml("#" + value); }
        }

        #endregion Attributes

        public void Validate()
        {
            var sbMessage = new System.Text.StringBuilder();
            // RadioIp must not be null, because Replace is called on it; spaces are stripped
            // before the IP check.
            if (!Util.IsValidIP(RadioIp.Replace(" ", string.Empty)))
            {
                sbMessage.Append(string.Format(Resources.ERROR_MSG_FIELD_INVALID, Resources.FIELD_RADIO_IP) + "\r\n");
            }

            // A positive sample time is required only when automatic sampling is on.
            if (IsAutomaticSample && SampleTime <= 0)
            {
                sbMessage.Append(string.Format(Resources.ERROR_MSG_FIELD_REQUIRED, Resources.FIELD_SAMPLE_TIME) + "\r\n");
            }

            // The negated range ends must strictly increase: -Range0 < -Range1End < -Range2End <
            // -Range3End. The defaults give -115 < -110 < -105 < -100 and pass. Setting Range2End
            // to 110 fails because -110 >= -110. The Begin values and Range4 are not checked.
            if ((-Range0 >= -Range1End) || (-Range0 >= -Range2End) || (-Range0 >= -Range3End) || (-Range1End >= -Range2End) || (-Range1End >= -Range3End) || (-Range2End >= -Range3End))
            {
                sbMessage.Append(string.Format(Resources.ERROR_MSG_FIELD_INVALID, Resources.FIELD_RSSI_RANGE) + "\r\n");
            }

            // All problems are reported together, one per line, in a single exception.
            if (sbMessage.Length > 0)
            {
                throw new InvalidObjectException(sbMessage.ToString());
            }
        }

        /// <summary>
        /// Writes this object, not necessarily Instance, and replaces any existing options file.
        /// </summary>
        public void Save()
        {
            var serializer = new XmlSerializer(typeof(Options));
            TextWriter textWriter = new StreamWriter(Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), Resources.OPTIONS_FILE));
            serializer.Serialize(textWriter, this);
            textWriter.Close();
        }

        /// <summary>
        /// When the file is missing or empty, Instance keeps its previous value, which may be null;
        /// deserialization errors propagate to the caller.
        /// </summary>
        public static void Load()
        {
            var deserializer = new XmlSerializer(typeof(Options));
            if (File.Exists(Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), Resources.OPTIONS_FILE)))
            {
                // Closed also when the file can't be read as settings.
                using (TextReader textReader = new StreamReader(Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), Resources.OPTIONS_FILE)))
                {
                    // Peek returns -1 on an empty file; skipping that case avoids handing
                    // XmlSerializer a document with no root.
                    if (textReader.Peek() != -1)
                        Instance = (Options)deserializer.Deserialize(textReader);
                }
            }
        }
    }
}
