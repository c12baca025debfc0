/*
 * Helpers for the survey: an IPv4 check for the radio address, meter-to-feet and
 * degree-to-degrees-minutes-seconds conversions used when samples are collected and written,
 * message lookup for the result codes in Constants, and a Windows platform check.
 */
using System;
using SiteSurvey.Model;
using System.Net;
using System.Net.Sockets;
using System.Globalization;

namespace SiteSurvey
{
    public static class Util
    {
        public static bool IsValidIP(string addr)
        {
            bool result = false;
            try
            {
                IPAddress clientIp;
                // A failed parse leaves clientIp null; reading its AddressFamily then throws, and
                // the catch returns false.
                IPAddress.TryParse(addr, out clientIp);

                // Only IPv4 text already in canonical form passes: input that parses but prints
                // differently, such as a shortened or zero-padded form, is rejected, as is IPv6.
                return (clientIp.AddressFamily == AddressFamily.InterNetwork && clientIp.ToString().Equals(addr));
            }
            catch (Exception) { }
            return result;
        }

        public static double MeterToFeet(double meter)
        {
            // The factor is 1 / 0.3048, feet per meter; 100 m gives about 328.08 ft.
            return meter * 3.2808398950131235;
        }

        public static string DegreeToDegreeMinSec(double value, bool isLatitude, bool sign)
        {
            // Degrees are treated as hours so TimeSpan splits the fraction into sixtieths: 12.3456
            // gives 12 h, 20 min and 44.16 s, written as 12° 20' 44.16".
            TimeSpan ts = TimeSpan.FromHours(Math.Abs(value));
            // TotalHours rather than Hours keeps values of 24 degrees and above, such as
            // longitudes up to 180, from wrapping into days.
            int hours = (int)Math.Floor(ts.TotalHours);
            int minutes = ts.Minutes;
            double seconds = ts.Seconds + (ts.Milliseconds / 1000.0);
            string hemis = string.Empty;
            // sign selects a leading minus for negative values; otherwise the hemisphere letter is
            // appended, so -33.5 as a latitude gives 33° 30' 0" S.
            if (!sign)
            {
                if (isLatitude)
                {
                    hemis = value < 0 ? " S" : " N";
                }
                else
                {
                    hemis = value < 0 ? " W" : " E";
                }
            }
            string converted = string.Concat(sign && value < 0 ? "-" : "", hours, "° ", minutes, "' ", DoubleToStr(seconds, 2), "\"", hemis);
            return converted;
        }

        public static string DoubleToStr(double number, int decimals)
        {
            // The en-US culture fixes the decimal point as ".", so the value does not clash with
            // the commas of the CSV whatever the machine's locale.
            return Math.Round(number, decimals).ToString(new CultureInfo("en-US"));
        }

        /// <summary>
        /// Messages Error
        /// </summary>
        /// <param name="code">The code error</param>
        /// <returns>Message</returns>
        public static string MessgeError(int code)
        {
            // Codes not listed below keep this default text.
            string message = "Unknown error.";
            switch (code)
            {
                case Constants.XNL_XCMP_UNKNOWN_ERROR:
                    message = Properties.Resources.XNL_XCMP_UNKNOWN_ERROR;
                    break;
                case Constants.XNL_XCMP_INVALID_PARAMETER_ERROR:
                    message = Properties.Resources.XNL_XCMP_INVALID_PARAMETER_ERROR;
                    break;
                case Constants.XNL_XCMP_RADIO_ALREADY_CONNECTED_ERROR:
                    message = Properties.Resources.XNL_XCMP_RADIO_ALREADY_CONNECTED_ERROR;
                    break;
                case Constants.XNL_XCMP_CONNECTION_ERROR:
                    message = Properties.Resources.XNL_XCMP_CONNECTION_ERROR;
                    break;
                case Constants.XNL_XCMP_NO_REPLY_ERROR:
                    message = Properties.Resources.XNL_XCMP_NO_REPLY_ERROR;
                    break;
                case Constants.XNL_XCMP_RESPONSE_TIME_EXCEEDED:
                    message = Properties.Resources.XNL_XCMP_RESPONSE_TIME_EXCEEDED;
                    break;
                case Constants.LRRP_INVALID_PARAMETER_ERROR:
                    message = Properties.Resources.LRRP_INVALID_PARAMETER_ERROR;
                    break;
                case Constants.LRRP_NOT_CONNECTED_ERROR:
                    message = Properties.Resources.LRRP_NOT_CONNECTED_ERROR;
                    break;
                case Constants.LRRP_MESSAGE_NOT_FOUND_ERROR:
                    message = Properties.Resources.LRRP_MESSAGE_NOT_FOUND_ERROR;
                    break;
                case Constants.LRRP_SEND_IMMEDIATE_REQUEST_ERROR:
                    message = Properties.Resources.LRRP_SEND_IMMEDIATE_REQUEST_ERROR;
                    break;
                case Constants.LRRP_SOCKET_SEND_DATA_ERROR:
                    message = Properties.Resources.LRRP_SOCKET_SEND_DATA_ERROR;
                    break;
                case Constants.LRRP_MBXML_REPORT_UNKNOWN_ERROR:
                    message = Properties.Resources.LRRP_MBXML_REPORT_UNKNOWN_ERROR;
                    break;
                case Constants.LRRP_GPS_SIGNAL_LOST:
                    message = Properties.Resources.LRRP_GPS_SIGNAL_LOST;
                    break;
                case Constants.LRRP_UNKNOWN_ERROR:
                    message = Properties.Resources.LRRP_UNKNOWN_ERROR;
                    break;
                case Constants.LRRP_CONNECTION_ERROR:
                    message = Properties.Resources.LRRP_CONNECTION_ERROR;
                    break;
                default: break;
            }
            return message;
        }

        public static bool IsWindows()
        {
            // True only on the Win32Windows and Win32NT platforms; any other PlatformID gives
            // false.
            bool result = false;
            // Get the current operating system.
            OperatingSystem osInfo = Environment.OSVersion;
            // Depending on the platform, return the appropriate text.
            switch (osInfo.Platform)
            {
                case PlatformID.Win32Windows:
                case PlatformID.Win32NT:
                    result = true;
                    break;
            }
            return result;
        }
    }
}
