/*
 * Decodes a binary MBXML location report into an LrrpImmediateReport. Parse reads the leading
 * uintvar document id and sends only the no-data-table immediate (0x07) and triggered (0x0D)
 * reports to one decoder; any other id yields null. That decoder reads the id, the length and an
 * optional request id, then loops over one-byte tokens. Each Decode helper takes the index of its
 * data and returns the index just after it, so offsets chain from one helper to the next, and each
 * circle form builds on the smaller one. Result-code tokens and short or invalid data end parsing
 * with an MbxmlParserException.
 */
using Garlevik.Lrrp.Exceptions;
using Garlevik.Lrrp.Model;
using System;
using System.Text;

namespace Garlevik.Lrrp
{
    internal partial class MbxmlParser
    {
        private static MbxmlParser _instance;

        /// <summary>
        /// The instance is created on the first read and returned on every later read.
        /// </summary>
        public static MbxmlParser Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new MbxmlParser();
                }
                return _instance;
            }
        }

        public LrrpReport Parse(byte[] mbxml)
        {
            LrrpReport report = null;

            uint index = 0;

            ulong lrrpDocumentId = 0;
            // The id is read here only to choose a decoder. The decoder reads it again from offset
            // 0, so this index goes no further.
            index += Util.UintvarToUint(mbxml, index, out lrrpDocumentId);

            switch (lrrpDocumentId)
            {
                case (ulong)Constants.LRRP_DOCUMENT_ID.IMMEDIATE_REPORT_MESSAGE_NO_DATA_TABLE:
                    report = ParseImmediateReportMessageNoTable(mbxml);
                    break;

                case (ulong)Constants.LRRP_DOCUMENT_ID.TRIGGERED_REPORT_MESSAGE_NO_DATA_TABLE:
                    // The same tokens as an immediate report; the report keeps its own document id.
                    report = ParseImmediateReportMessageNoTable(mbxml);
                    break;

                // Any other id, including the with-table forms, leaves report null.
                default:
                    break;
            }

            return report;
        }

        private LrrpReport ParseImmediateReportMessageNoTable(byte[] mbxml)
        {
            LrrpImmediateReport immediateReport = null;

            // A null buffer gives null rather than an empty report.
            if (mbxml == null)
                return immediateReport;

            immediateReport = new LrrpImmediateReport();
            uint index = 0;

            //LRRP Document ID
            ulong lrrpDocumentId = 0;
            index += Util.UintvarToUint(mbxml, index, out lrrpDocumentId);
            immediateReport.DocumentId = lrrpDocumentId;

            //Length
            ulong length = 0;
            // The length counts the bytes after the id and length fields. The token loop stops at
            // length + 2, which matches only when each of those two uintvars took one byte: with
            // length 0x10, tokens are read while index < 18.
            index += Util.UintvarToUint(mbxml, index, out length);

            //Request ID 0010 0010
            ulong requestIDToken = 0;
            index += Util.UintvarToUint(mbxml, index, out requestIDToken);
            if (requestIDToken == (ulong)Constants.COMMON_TOKENS.REQUEST_ID22)
            {
                EnsureBytesAvailable(mbxml, index, 1);
                // The id bytes are shifted in most significant first, so length 4 with bytes 00 00
                // 00 64 gives 100.
                uint requestIDLength = mbxml[index++];
                // This check comes before the loop so that a length byte larger than the bytes
                // left throws DIFFERENT_LENGTH_ERROR instead of an index error.
                EnsureBytesAvailable(mbxml, index, requestIDLength);
                immediateReport.RequestID = 0;
                for (int i = 0; i < requestIDLength; ++i)
                {
                    immediateReport.RequestID = ((immediateReport.RequestID << 8) | mbxml[index]);
                    ++index;
                }
            }

            // Tokens definition
            while (index < length + 2)
            {
                // Each pass consumes one token byte, and its case moves index past that token's
                // data. A token with no case is consumed as a single byte and stores nothing.
                EnsureBytesAvailable(mbxml, index, 1);
                ulong token = mbxml[index++];

                switch (token) {
                    case (ulong)Constants.LRRP_REPORT_TOKEN.INFO_TIME_NO_TABLE:
                        index = this.DecodeInfoTime(mbxml, immediateReport, index);
                        break;

                    case (ulong)Constants.LRRP_REPORT_TOKEN.RESULT_CODE37:
                        // GPS_SIGNAL_LOST is thrown whatever value follows 0x37, so no report is
                        // returned.
                        index += Util.UintvarToUint(mbxml, index, out token);
                        throw new MbxmlParserException((int)Constants.LRRP_ERROR_CODE.GPS_SIGNAL_LOST);

                    case (ulong)Constants.LRRP_REPORT_TOKEN.RESULT_CODE38:
                        throw new MbxmlParserException((int)Constants.LRRP_ERROR_CODE.MBXML_REPORT_UNKNOWN_ERROR);

                    case (ulong)Constants.LRRP_REPORT_TOKEN.RESULT_CODE39:
                        throw new MbxmlParserException((int)Constants.LRRP_ERROR_CODE.MBXML_REPORT_UNKNOWN_ERROR);

                    case (ulong)Constants.LRRP_REPORT_TOKEN.CIRCLE_2D:
                        index = DecodeCircle2d(mbxml, immediateReport, index);
                        break;

                    case (ulong)Constants.LRRP_REPORT_TOKEN.CIRCLE_3D54:
                        index = DecodeCircle3d54(mbxml, immediateReport, index);
                        break;

                    case (ulong)Constants.LRRP_REPORT_TOKEN.CIRCLE_3D55:
                        index = DecodeCircle3d55(mbxml, immediateReport, index);
                        break;

                    case (ulong)Constants.LRRP_REPORT_TOKEN.LEVEL_CONFIDENCE:
                        EnsureBytesAvailable(mbxml, index, 1);
                        immediateReport.LevelOfConfidence = mbxml[index++];
                        break;
                }
            }
            
            return immediateReport;
        }

        /// <summary>
        /// The sum is widened to ulong so it cannot wrap around. For example, index 10 with count 8
        /// on a 17-byte array gives 18 &gt; 17 and throws DIFFERENT_LENGTH_ERROR.
        /// </summary>
        private static void EnsureBytesAvailable(byte[] mbxml, uint index, uint count)
        {
            if ((ulong)index + count > (ulong)mbxml.Length)
            {
                throw new MbxmlParserException((int)Constants.LRRP_ERROR_CODE.DIFFERENT_LENGTH_ERROR);
            }
        }

        /// <summary>
        /// Adds an altitude accuracy ufloatvar after the 0x54 fields and returns the index past it.
        /// </summary>
        private uint DecodeCircle3d55(byte[] mbxml, LrrpImmediateReport immediateReeport, uint index)
        {
            index = this.DecodeCircle3d54(mbxml, immediateReeport, index);

            // Altitude accurancy token
            float altitudeAccurancy = 0;
            index += Util.UfloatvarToFloat(mbxml, index, out altitudeAccurancy);
            immediateReeport.AltitudeAccurancy = altitudeAccurancy;

            return index;
        }

        /// <summary>
        /// Adds altitude, read with SfloatvarToFloat, after the 2D circle fields.
        /// </summary>
        private uint DecodeCircle3d54(byte[] mbxml, LrrpImmediateReport immediateReeport, uint index)
        {
            index = this.DecodeCircle2d(mbxml, immediateReeport, index);

            // Altitude
            float altitude = 0;
            index += Util.SfloatvarToFloat(mbxml, index, out altitude);
            immediateReeport.Altitude = altitude;

            return index;
        }

        /// <summary>
        /// Reads four latitude bytes and four longitude bytes, both big-endian, then a ufloatvar
        /// radius, and returns the index past the radius.
        /// </summary>
        private uint DecodeCircle2d(byte[] mbxml, LrrpImmediateReport immediateReeport, uint index)
        {
            // Lat-lon
            EnsureBytesAvailable(mbxml, index, 8);
            long lat = 0;
            long lon = 0;
            bool isNegative = false;

            // Latitud (4 Bytes)
            for (int i = 0; i < 4; i++)
            {
                // Latitude is sign-and-magnitude. The top bit of the first byte sets isNegative,
                // and the rest of the bytes form the magnitude, which is negated afterwards.
                if (i == 0)
                {
                    lat += Util.BitField(mbxml[index], 6, 0); // No toma en cuenta el primer bit que es el signo.
                    isNegative = Util.BitField(mbxml[index], 7, 7) == 1;
                    
                }
                else
                {
                    lat = (lat << 8) | mbxml[index];
                }

                index++;
            }

            if (isNegative)
            {
                lat = lat * -1;
            }
            
            // Longitud (4 Bytes)
            isNegative = false;
            for (int i = 0; i < 4; i++)
            {
                if (i == 0)
                {
                    isNegative = mbxml[index] >= 128;
                }
                
                lon = (lon << 8) | mbxml[index];

                index++;
            }
            
            // Longitude is two's complement instead. The 32 bits are read back as an int and
            // negated to give the magnitude, and the sign is applied at the end. Bytes FF FF FF FF
            // give intValue -1 and lon 1, so the longitude is -360/2^32 degrees.
            int intValue = BitConverter.ToInt32(BitConverter.GetBytes(lon), 0);
            lon = isNegative ? ~intValue + 1 : lon;            

            // Latitude maps 2^31 to 90 degrees and longitude maps 2^32 to 360 degrees, so a
            // magnitude of 2^30 gives 45 degrees latitude or 90 degrees longitude.
            immediateReeport.Latitude = (lat * 90) / Math.Pow(2, 31);
            immediateReeport.Longitude = (lon * 360) / Math.Pow(2, 32);
            if (isNegative)
            {
                immediateReeport.Longitude = immediateReeport.Longitude * -1;
            }          

            // Radius
            float radius = 0;
            index += Util.UfloatvarToFloat(mbxml, index, out radius);
            immediateReeport.Radius = radius;
            return index;
        }

        private uint DecodeInfoTime(byte[] mbxml, LrrpImmediateReport immediateReeport, uint index)
        {
            // Info Time
            EnsureBytesAvailable(mbxml, index, 5);
            // Five bytes hold 40 bits, most significant first: year 14 bits, month 4, day 5, hour
            // 5, minute 6 and second 6. Year is therefore at most 16383.
            int year = (mbxml[index] * 256 + mbxml[index + 1]) / 4;
            int month = ((mbxml[index + 1] & 3) * 4 + mbxml[index + 2] / 64);
            int day = (mbxml[index + 2] / 2) & 31;
            int hour = ((mbxml[index + 2] & 1) * 16 + mbxml[index + 3] / 16);
            int minute = ((mbxml[index + 3] & 15) * 4 + mbxml[index + 4] / 64);
            int second = mbxml[index + 4] & 63;
            index = index + 5;
            try
            {
                // The value has DateTimeKind.Unspecified. A field out of range, such as month 0 or
                // 13, makes DateTime throw, and that becomes MBXML_REPORT_UNKNOWN_ERROR.
                immediateReeport.InfoTime = new DateTime(year, month, day, hour, minute, second);
            }
            catch (ArgumentOutOfRangeException)
            {
                throw new MbxmlParserException((int)Constants.LRRP_ERROR_CODE.MBXML_REPORT_UNKNOWN_ERROR);
            }
            return index;
        }
    }
}
