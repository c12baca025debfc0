namespace SiteSurvey.Model
{
    public enum COORDINATE_FORMAT : int
    {
        SIGNAL,
        HEMISPHERE
    }

    public enum MEASUREMENT_SYSTEM : int
    {
        METRIC,
        ENGLISH
    }

    public enum SampleType : byte
    {
        Site,
        RSSI
    }

    /// <summary>
    /// COMPUTER uses local time at the moment of the reply. GPS uses the LRRP report time.
    /// </summary>
    public enum TIMESTAMP_FROM : int
    {
        COMPUTER,
        GPS
    }

    /// <summary>
    /// One survey sample: the averaged RSSI and, once the radio reports it, its position.
    /// Timestamp is text in MM/dd/yyyy HH:mm:ss.
    /// </summary>
    public class SampleMark
    {
        public SampleMark(SampleType type, double rssi)
        {
            Type = type;
            Rssi = rssi;
        }

        public SampleType Type { get; set; }

        public double Rssi { get; set; }

        public double Latitude { get; set; }

        public double Longitude { get; set; }

        public double Altitude { get; set; }

        public int LevelOfConfidence { get; set; }

        public string Timestamp { get; set; }
    }
}
