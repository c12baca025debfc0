/*
 * Gathers the numeric codes the LRRP library shares: port and request-id settings, the byte tokens
 * and document ids of the binary MBXML encoding, and the negative error codes that exceptions
 * carry. MbxmlParser matches incoming bytes against the document-id and report-token enums by
 * casting them to ulong. The internal MessageType, Fields and DetailsFormat enums give
 * request-side names to those same values. Everything here is a constant or an enum value, so
 * nothing holds state.
 */
namespace Garlevik.Lrrp
{
    public static class Constants
    {
        #region Constants

        public const int LRRP_PORT = 4001;

        public const uint REQUEST_ID = 100;

        public const string REQUEST_ID_LENGTH = "04";

        public const int REQUEST_ID_PAD_LENGTH = 8;

        /// <summary>
        /// Equals 2^32 (4294967296), one more than the largest uint value.
        /// </summary>
        public const ulong LIMIT_OCTETS = 0x100000000;

        #endregion Constants

        #region LRRP tokens

        /// <summary>
        /// 
        /// $1.5.1 MBXML Tag Tokens && $1.5.2 Attributes
        /// 
        /// </summary>
        public enum COMMON_TOKENS
        {
            /// <summary>
            /// MbxmlParser only reads the 0x22 form: one length byte, then that many id bytes, most
            /// significant first.
            /// </summary>
            REQUEST_ID22 = 0x22,
            REQUEST_ID23 = 0x23,
            REQUEST_ID24 = 0x24
        }

        /// <summary>
        /// LRRP document ID (use to identify XML doc)
        /// </summary>
        public enum LRRP_DOCUMENT_ID
        {
            /// <summary>
            /// From 0x04 to 0x13 the ids come in pairs, an even id for a message kind and the next
            /// odd id for its no-data-table form, so 0x06 pairs with 0x07. MbxmlParser accepts only
            /// 0x07 and 0x0D.
            /// </summary>
            IMMEDIATE_REQUEST_MESSAGE = 0x04,
            IMMEDIATE_REQUEST_MESSAGE_NO_DATA_TABLE = 0x05,
            IMMEDIATE_REPORT_MESSAGE = 0x06,
            IMMEDIATE_REPORT_MESSAGE_NO_DATA_TABLE = 0x07,
            TRIGGERED_REQUEST_MESSAGE = 0x08,
            TRIGGERED_REQUEST_MESSAGE_NO_DATA_TABLE = 0x09,
            TRIGGERED_ANSWER_MESSAGE = 0x0A,
            TRIGGERED_ANSWER_MESSAGE_NO_DATA_TABLE = 0x0B,
            TRIGGERED_REPORT_MESSAGE = 0x0C,
            TRIGGERED_REPORT_MESSAGE_NO_DATA_TABLE = 0x0D,
            TRIGGERED_STOP_REQUEST_MESSAGE = 0x0E,
            TRIGGERED_STOP_REQUEST_MESSAGE_NO_DATA_TABLE = 0x0F,
            TRIGGERED_STOP_ANSWER_MESSAGE = 0x10,
            TRIGGERED_STOP_ANSWER_MESSAGE_NO_DATA_TABLE = 0x11,
            UNSOLICITED_REPORT_MESSAGE = 0x12,
            UNSOLICITED_REPORT_MESSAGE_NO_DATA_TABLE = 0x13,
            /// <summary>
            /// 0x14 and 0x15 sit outside that pairing and have no with-table partner.
            /// </summary>
            REQUEST_MESSAGE_NO_DATA_TABLE = 0x14,
            REPORT_MESSAGE_NO_DATA_TABLE = 0x15
        }

        /// <summary>
        /// LRRP Query Request Tokens
        /// </summary>
        public enum LRRP_QUERY_REQUEST_TOKEN
        {
            /// <summary>
            /// Values are not in numeric order (0x3F comes after 0x61), so go by value, not by
            /// position.
            /// </summary>
            INTERNAL = 0x31,
            ONESHOT_TRIGGER = 0x33,
            PERIODIC_TRIGGER = 0x34,
            REQUEST_ALTITUDE = 0x54,
            REQUEST_ALTITUDE_ACCURACY_UINT = 0x55,
            REQUEST_ALTITUDE_ACCURACY_FLOAT = 0x56,
            REQUEST_DIRECTION_HOR = 0x57,
            REQUEST_HORIZONTAL_ACCURACY_UINT = 0x5F,
            REQUEST_HORIZONTAL_ACCURACY_FLOAT = 0x60,
            REQUEST_LEVEL_CONFIDENCE = 0x61,
            REQUEST_PROTOCOL_VERSION = 0x3F,
            REQUEST_SPEED_HORIZONTAL = 0x62,
            REQUEST_SPEED_VERTICAL = 0x64,
            REQUIRE_MAX_INFO_AGE = 0x42,
            REQUIRE_ALTITUDE = 0x66,
            REQUIRE_ALTITUDE_ACCURACY_UINT = 0x67,
            REQUIRE_ALTITUDE_ACCURACY_FLOAT = 0x68,
            REQUIRE_DIRECTION_HORIZONTAL = 0x69,
            REQUIRE_HORIZONTAL_ACCURACY_UINT = 0x71,
            REQUIRE_HORIZONTAL_ACCURACY_FLOAT = 0x72,
            REQUIRE_LEVEL_CONFIDENCE = 0x73,
            REQUIRE_SPEED_HORIZONTAL = 0x74,
            REQUIRE_SPEED_VERTICAL = 0x76,
            RET_INFO_ACCURACY = 0x50,
            RET_INFO_ACCURANCY_AND_INFO_TIME = 0x51,
            RET_INFO_INFO_TIME = 0x52,
            RET_INFO_YES = 0x53,
            TRIGGER_CONDITION = 0x4A
        }

        /// <summary>
        /// LRRP Report Tokens
        /// </summary>
        public enum LRRP_REPORT_TOKEN : uint
        {
            /// <summary>
            /// Where a name ends in digits, they repeat the token value, as in CIRCLE_3D54 = 0x54,
            /// so that variants of one element get distinct names.
            /// </summary>
            CIRCLE_2D = 0x51,
            CIRCLE_3D54 = 0x54,
            CIRCLE_3D55 = 0x55,
            DIRECTION_HORIZONTAL = 0x56,
            INFO_TIME_NO_TABLE = 0x34,
            LEVEL_CONFIDENCE = 0x65,
            POINT_2D = 0x66,
            POINT_3D69 = 0x69,
            POINT_3D6A = 0x6A,
            PROTOCOL_VERSION = 0x36,
            /// <summary>
            /// MbxmlParser throws on each of these, with GPS_SIGNAL_LOST for 0x37 and
            /// MBXML_REPORT_UNKNOWN_ERROR for 0x38 and 0x39.
            /// </summary>
            RESULT_CODE37 = 0x37,
            RESULT_CODE38 = 0x38,
            RESULT_CODE39 = 0x39,
            SPEED_HORIZONTAL = 0x6C,
            SPEED_VERTICAL = 0x70
        }

        #endregion LRRP tokens

        #region Internal library codes error

        /// <summary>
        /// Apart from CONNECTION_ERROR at -1, the codes run one apart from -500 up to -487.
        /// Exceptions receive them cast to int.
        /// </summary>
        public enum LRRP_ERROR_CODE
        {
            CONNECTION_ERROR = -1,
            START_TOKEN_NOT_FOUND_ERROR = -500,
            REQUEST_ID_LENGTH_INCORRECT_ERROR = -499,
            RETINFO_LENGTH_INCORRECT_ERROR = -498,
            INCORRECT_DOCUMENT_ID_ERROR = -497,
            INVALID_PARAMETER_ERROR = -496,
            INVALID_TOKEN_ERROR = -495,
            NOT_CONNECTED_ERROR = -494,
            INTERNAL_LESS_THAN_ZERO_ERROR = -493,
            MESSAGE_NOT_FOUND_ERROR = -492,
            DIFFERENT_LENGTH_ERROR = -491,
            SEND_IMMEDIATE_REQUEST_ERROR = -490,
            SOCKET_SEND_DATA_ERROR = -489,
            MBXML_REPORT_UNKNOWN_ERROR = -488,
            GPS_SIGNAL_LOST = -487
        }

        #endregion
    }

    /// <summary>
    /// Document ids of the requests that LrrpController builds.
    /// </summary>
    internal enum MessageType
    {
        /// <summary>
        /// The casts give ImmediateRequest 0x05 and TriggerRequest 0x09, both no-data-table ids.
        /// </summary>
        ImmediateRequest = (int)Constants.LRRP_DOCUMENT_ID.IMMEDIATE_REQUEST_MESSAGE_NO_DATA_TABLE,
        TriggerRequest = (int)Constants.LRRP_DOCUMENT_ID.TRIGGERED_REQUEST_MESSAGE_NO_DATA_TABLE
    }

    /// <summary>
    /// Request token written for each option asked. Latitude and longitude come together in the
    /// position that ret-info asks for.
    /// </summary>
    internal enum Fields
    {
        /// <summary>
        /// Latitude and Longitude share 0x53, so they compare equal, and a switch over Fields
        /// cannot have a separate case for each.
        /// </summary>
        Latitude = (int)Constants.LRRP_QUERY_REQUEST_TOKEN.RET_INFO_YES,
        Longitude = (int)Constants.LRRP_QUERY_REQUEST_TOKEN.RET_INFO_YES,
        Altitude = (int)Constants.LRRP_QUERY_REQUEST_TOKEN.REQUEST_ALTITUDE,
        Speed = (int)Constants.LRRP_QUERY_REQUEST_TOKEN.REQUEST_SPEED_HORIZONTAL,
        DateAndTime = (int)Constants.LRRP_QUERY_REQUEST_TOKEN.RET_INFO_INFO_TIME,
        Trigger = (int)Constants.LRRP_QUERY_REQUEST_TOKEN.PERIODIC_TRIGGER
    }

    /// <summary>
    /// Token that comes before the periodic trigger's interval, a uintvar in seconds.
    /// </summary>
    internal enum DetailsFormat
    {
        BinaryTlv = (int)Constants.LRRP_QUERY_REQUEST_TOKEN.INTERNAL
    }
}
