/*
 * Numeric result codes that the survey controllers pass through their OnError events, grouped by
 * source: XCMP/XNL codes from -200 to -195, LRRP codes from -496 to -400, and -1 for the
 * application. Util.MessgeError maps each code to a resource message.
 */
namespace SiteSurvey
{
    public static class Constants
    {
        // From XCMP
        public const int XNL_XCMP_UNKNOWN_ERROR = -200;
        public const int XNL_XCMP_INVALID_PARAMETER_ERROR = -199;
        public const int XNL_XCMP_RADIO_ALREADY_CONNECTED_ERROR = -198;
        public const int XNL_XCMP_CONNECTION_ERROR = -197;
        public const int XNL_XCMP_NO_REPLY_ERROR = -196;
        public const int XNL_XCMP_RESPONSE_TIME_EXCEEDED = -195;

        // From LRRP
        public const int LRRP_INVALID_PARAMETER_ERROR = -496;
        public const int LRRP_NOT_CONNECTED_ERROR = -494;
        public const int LRRP_MESSAGE_NOT_FOUND_ERROR = -492;
        public const int LRRP_SEND_IMMEDIATE_REQUEST_ERROR = -490;
        public const int LRRP_SOCKET_SEND_DATA_ERROR = -489;
        public const int LRRP_MBXML_REPORT_UNKNOWN_ERROR = -488;
        public const int LRRP_GPS_SIGNAL_LOST = -487;
        public const int LRRP_UNKNOWN_ERROR = -400;

        // App
        public const int LRRP_CONNECTION_ERROR = -1;

        /// <summary>
        /// Selects the generator that XcmpController.SaveOutput calls; CSV is the only format still
        /// written when no collected point has a position.
        /// </summary>
        public enum OUTPUT_FORMAT : byte
        {
            KML = 0,
            GPX = 1,
            CSV = 2
        }
    }
}
