namespace SiteSurvey.Properties
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCode]
    internal class Resources
    {
        private static ResourceManager resourceMan;

        private static CultureInfo resourceCulture;

        internal Resources()
        {
        }

        /// <summary>
        /// Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    ResourceManager temp = new ResourceManager("SiteSurvey.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// Overrides the current thread's CurrentUICulture property for all
        /// resource lookups using this strongly typed resource class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static Bitmap about
        {
            get { return (Bitmap)ResourceManager.GetObject("about", resourceCulture); }
        }

        internal static string ALTITUDE_FORMAT
        {
            get { return ResourceManager.GetString("ALTITUDE_FORMAT", resourceCulture); }
        }

        internal static string APPLICATION_COPYRIGHT
        {
            get { return ResourceManager.GetString("APPLICATION_COPYRIGHT", resourceCulture); }
        }

        internal static string APPLICATION_DISCLAIMER
        {
            get { return ResourceManager.GetString("APPLICATION_DISCLAIMER", resourceCulture); }
        }

        internal static string APPLICATION_NAME
        {
            get { return ResourceManager.GetString("APPLICATION_NAME", resourceCulture); }
        }

        internal static string APPLICATION_VERSION
        {
            get { return ResourceManager.GetString("APPLICATION_VERSION", resourceCulture); }
        }

        internal static Bitmap banner_
        {
            get { return (Bitmap)ResourceManager.GetObject("banner_", resourceCulture); }
        }

        internal static Bitmap btAbout
        {
            get { return (Bitmap)ResourceManager.GetObject("btAbout", resourceCulture); }
        }

        internal static Bitmap btHelp
        {
            get { return (Bitmap)ResourceManager.GetObject("btHelp", resourceCulture); }
        }

        internal static Bitmap btSettings
        {
            get { return (Bitmap)ResourceManager.GetObject("btSettings", resourceCulture); }
        }

        internal static string ERROR_FAIL_SAVE_HISTORY
        {
            get { return ResourceManager.GetString("ERROR_FAIL_SAVE_HISTORY", resourceCulture); }
        }

        internal static string ERROR_INVALID_IP_ADDRESS
        {
            get { return ResourceManager.GetString("ERROR_INVALID_IP_ADDRESS", resourceCulture); }
        }

        internal static string ERROR_INVALID_RSSI_RANGE
        {
            get { return ResourceManager.GetString("ERROR_INVALID_RSSI_RANGE", resourceCulture); }
        }

        internal static string ERROR_IP_EQUALS
        {
            get { return ResourceManager.GetString("ERROR_IP_EQUALS", resourceCulture); }
        }

        internal static string ERROR_LRRP_RESPONSE
        {
            get { return ResourceManager.GetString("ERROR_LRRP_RESPONSE", resourceCulture); }
        }

        internal static string ERROR_MSG_FIELD_INVALID
        {
            get { return ResourceManager.GetString("ERROR_MSG_FIELD_INVALID", resourceCulture); }
        }

        internal static string ERROR_MSG_FIELD_REQUIRED
        {
            get { return ResourceManager.GetString("ERROR_MSG_FIELD_REQUIRED", resourceCulture); }
        }

        internal static string ERROR_MSG_SAVE_OPTION_FILE
        {
            get { return ResourceManager.GetString("ERROR_MSG_SAVE_OPTION_FILE", resourceCulture); }
        }

        internal static string ERROR_NULL_PARAMETER
        {
            get { return ResourceManager.GetString("ERROR_NULL_PARAMETER", resourceCulture); }
        }

        internal static string ERROR_ON_STOP_SAMPLE_HISTORY
        {
            get { return ResourceManager.GetString("ERROR_ON_STOP_SAMPLE_HISTORY", resourceCulture); }
        }

        internal static string ERROR_OPTIONS_NULL
        {
            get { return ResourceManager.GetString("ERROR_OPTIONS_NULL", resourceCulture); }
        }

        internal static string ERROR_TIMER_SAMPLE
        {
            get { return ResourceManager.GetString("ERROR_TIMER_SAMPLE", resourceCulture); }
        }

        internal static string ERROR_UNABLE_TO_CREATE_FILE_HISTORY
        {
            get { return ResourceManager.GetString("ERROR_UNABLE_TO_CREATE_FILE_HISTORY", resourceCulture); }
        }

        internal static string ERROR_UNABLE_TO_LOAD_HELP_FILE
        {
            get { return ResourceManager.GetString("ERROR_UNABLE_TO_LOAD_HELP_FILE", resourceCulture); }
        }

        internal static string ERROR_UNABLE_TO_LOAD_OPTIONS
        {
            get { return ResourceManager.GetString("ERROR_UNABLE_TO_LOAD_OPTIONS", resourceCulture); }
        }

        internal static string ERROR_UNKNOWN
        {
            get { return ResourceManager.GetString("ERROR_UNKNOWN", resourceCulture); }
        }

        internal static Bitmap F5_start
        {
            get { return (Bitmap)ResourceManager.GetObject("F5_start", resourceCulture); }
        }

        internal static Bitmap F6_mark
        {
            get { return (Bitmap)ResourceManager.GetObject("F6_mark", resourceCulture); }
        }

        internal static Bitmap F7_sampleRssi
        {
            get { return (Bitmap)ResourceManager.GetObject("F7_sampleRssi", resourceCulture); }
        }

        internal static Bitmap F8_stop
        {
            get { return (Bitmap)ResourceManager.GetObject("F8_stop", resourceCulture); }
        }

        internal static string FIELD_BUTTON_RSSI_LABEL
        {
            get { return ResourceManager.GetString("FIELD_BUTTON_RSSI_LABEL", resourceCulture); }
        }

        internal static string FIELD_FILE_FORMAT
        {
            get { return ResourceManager.GetString("FIELD_FILE_FORMAT", resourceCulture); }
        }

        internal static string FIELD_FILENAME
        {
            get { return ResourceManager.GetString("FIELD_FILENAME", resourceCulture); }
        }

        internal static string FIELD_FOLDERNAME
        {
            get { return ResourceManager.GetString("FIELD_FOLDERNAME", resourceCulture); }
        }

        internal static string FIELD_RADIO_IP
        {
            get { return ResourceManager.GetString("FIELD_RADIO_IP", resourceCulture); }
        }

        internal static string FIELD_RSSI_RANGE
        {
            get { return ResourceManager.GetString("FIELD_RSSI_RANGE", resourceCulture); }
        }

        internal static string FIELD_SAMPLE_TIME
        {
            get { return ResourceManager.GetString("FIELD_SAMPLE_TIME", resourceCulture); }
        }

        internal static string HELP_FILE
        {
            get { return ResourceManager.GetString("HELP_FILE", resourceCulture); }
        }

        internal static Bitmap icon_browseFile
        {
            get { return (Bitmap)ResourceManager.GetObject("icon_browseFile", resourceCulture); }
        }

        internal static string LRRP_CONNECTION_ERROR
        {
            get { return ResourceManager.GetString("LRRP_CONNECTION_ERROR", resourceCulture); }
        }

        internal static string LRRP_GPS_SIGNAL_LOST
        {
            get { return ResourceManager.GetString("LRRP_GPS_SIGNAL_LOST", resourceCulture); }
        }

        internal static string LRRP_INVALID_PARAMETER_ERROR
        {
            get { return ResourceManager.GetString("LRRP_INVALID_PARAMETER_ERROR", resourceCulture); }
        }

        internal static string LRRP_MBXML_REPORT_UNKNOWN_ERROR
        {
            get { return ResourceManager.GetString("LRRP_MBXML_REPORT_UNKNOWN_ERROR", resourceCulture); }
        }

        internal static string LRRP_MESSAGE_NOT_FOUND_ERROR
        {
            get { return ResourceManager.GetString("LRRP_MESSAGE_NOT_FOUND_ERROR", resourceCulture); }
        }

        internal static string LRRP_NOT_CONNECTED_ERROR
        {
            get { return ResourceManager.GetString("LRRP_NOT_CONNECTED_ERROR", resourceCulture); }
        }

        internal static string LRRP_SEND_IMMEDIATE_REQUEST_ERROR
        {
            get { return ResourceManager.GetString("LRRP_SEND_IMMEDIATE_REQUEST_ERROR", resourceCulture); }
        }

        internal static string LRRP_SOCKET_SEND_DATA_ERROR
        {
            get { return ResourceManager.GetString("LRRP_SOCKET_SEND_DATA_ERROR", resourceCulture); }
        }

        internal static string LRRP_UNKNOWN_ERROR
        {
            get { return ResourceManager.GetString("LRRP_UNKNOWN_ERROR", resourceCulture); }
        }

        internal static string MESSAGE_CONNECT_SUCCESS
        {
            get { return ResourceManager.GetString("MESSAGE_CONNECT_SUCCESS", resourceCulture); }
        }

        internal static string MESSAGE_EXIT_CONFIRMATION
        {
            get { return ResourceManager.GetString("MESSAGE_EXIT_CONFIRMATION", resourceCulture); }
        }

        internal static string MESSAGE_INFO_FILE_SAVED
        {
            get { return ResourceManager.GetString("MESSAGE_INFO_FILE_SAVED", resourceCulture); }
        }

        internal static string MESSAGE_INFO_NO_FILE_SAVED_NO_GPS
        {
            get { return ResourceManager.GetString("MESSAGE_INFO_NO_FILE_SAVED_NO_GPS", resourceCulture); }
        }

        internal static string MESSAGE_INFO_NO_FILE_SAVED_NO_SAMPLE
        {
            get { return ResourceManager.GetString("MESSAGE_INFO_NO_FILE_SAVED_NO_SAMPLE", resourceCulture); }
        }

        internal static string MESSAGE_INFO_QUESTION_SAVE_FILE
        {
            get { return ResourceManager.GetString("MESSAGE_INFO_QUESTION_SAVE_FILE", resourceCulture); }
        }

        internal static string MESSAGE_INFO_SAMPLE_DISCARDED
        {
            get { return ResourceManager.GetString("MESSAGE_INFO_SAMPLE_DISCARDED", resourceCulture); }
        }

        internal static string MESSAGE_INFO_SAMPLES_DISCARDED
        {
            get { return ResourceManager.GetString("MESSAGE_INFO_SAMPLES_DISCARDED", resourceCulture); }
        }

        internal static string MESSAGE_INITIAL_STATUS
        {
            get { return ResourceManager.GetString("MESSAGE_INITIAL_STATUS", resourceCulture); }
        }

        internal static string MESSAGE_TRYING_TO_CONNECT
        {
            get { return ResourceManager.GetString("MESSAGE_TRYING_TO_CONNECT", resourceCulture); }
        }

        internal static string OPTIONS_FILE
        {
            get { return ResourceManager.GetString("OPTIONS_FILE", resourceCulture); }
        }

        internal static string XNL_XCMP_CONNECTION_ERROR
        {
            get { return ResourceManager.GetString("XNL_XCMP_CONNECTION_ERROR", resourceCulture); }
        }

        internal static string XNL_XCMP_INVALID_PARAMETER_ERROR
        {
            get { return ResourceManager.GetString("XNL_XCMP_INVALID_PARAMETER_ERROR", resourceCulture); }
        }

        internal static string XNL_XCMP_NO_REPLY_ERROR
        {
            get { return ResourceManager.GetString("XNL_XCMP_NO_REPLY_ERROR", resourceCulture); }
        }

        internal static string XNL_XCMP_RADIO_ALREADY_CONNECTED_ERROR
        {
            get { return ResourceManager.GetString("XNL_XCMP_RADIO_ALREADY_CONNECTED_ERROR", resourceCulture); }
        }

        internal static string XNL_XCMP_RESPONSE_TIME_EXCEEDED
        {
            get { return ResourceManager.GetString("XNL_XCMP_RESPONSE_TIME_EXCEEDED", resourceCulture); }
        }

        internal static string XNL_XCMP_UNKNOWN_ERROR
        {
            get { return ResourceManager.GetString("XNL_XCMP_UNKNOWN_ERROR", resourceCulture); }
        }
    }
}
