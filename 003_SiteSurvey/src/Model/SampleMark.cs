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

    /// <summary>
    /// Site must stay 0, because the CSV writer labels the row "Site" by comparing the type with 0.
    /// </summary>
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
}
