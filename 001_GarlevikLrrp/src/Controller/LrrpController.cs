/*
 * Turns request flags into binary LRRP request frames, sends them over one shared socket, and
 * routes each parsed reply back to the state of the request it answers. A send takes the next
 * request id, builds the frame as hex text, records the id and the caller's state in
 * _sentMessages, and then hands the bytes to the socket. Replies arrive on the socket's receive
 * thread in OnReportReceived, where they are parsed, looked up by request id and raised as an
 * immediate or triggered report event. A failure there is raised on OnError as an error code
 * rather than thrown. Connect must succeed before either send.
 */
using System;
using System.Collections.Generic;
using Garlevik.Lrrp.Connection;
using System.Net;
using Garlevik.Lrrp.Model;
using Garlevik.Lrrp.Exceptions;
using System.Text;

namespace Garlevik.Lrrp.Controller
{
    internal class LrrpController
    {
        public delegate void ErrorDelegate(Int32 result);
        public delegate void ReportDelegate(LrrpReport lrrpReport, object state);

        #region Events

        public event ReportDelegate OnImmediateReport;
        public event ReportDelegate OnTriggerReport;
        public event ErrorDelegate OnError;

        #endregion

        #region Member Variables

        /// <summary>
        /// A single controller serves the whole process, so every Lrrp object shares its socket,
        /// request counter and request table.
        /// </summary>
        private static LrrpController _instance;
        private UInt32 _requestIdBase = Constants.REQUEST_ID;
        LrrpSocket _socket = null;
        /// <summary>
        /// Keyed by the numeric value of the hex request id, which is the form parsed reports
        /// carry.
        /// </summary>
        Dictionary<UInt32, object> _sentMessages = new Dictionary<UInt32, object>();
        
        #endregion Member Variables

        #region Constructors

        private LrrpController()
        {
        }

        #endregion

        #region Properties

        public static LrrpController Instance 
        {
            get 
            {
                if(_instance == null)
                {
                    _instance = new LrrpController();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Each read returns the current counter and then advances it, so building a frame without
        /// sending also uses up an id. With the counter at 0x2A the result is "2A", left-padded
        /// with zeros to REQUEST_ID_PAD_LENGTH, and the next read gives "2B".
        /// </summary>
        private string RequestID 
        {
            get 
            {
                UInt32 requestId = _requestIdBase++;
                return requestId.ToString("X").PadLeft(Constants.REQUEST_ID_PAD_LENGTH, '0');
            }
        }

        /// <summary>
        /// Created on first use and kept for the controller's lifetime, so a Connect after
        /// Disconnect reuses the same LrrpSocket object.
        /// </summary>
        private LrrpSocket LrrpSocket 
        {
            get 
            {
                if (_socket == null)
                {
                    _socket = new LrrpSocket();
                }
                return _socket;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Registers OnReportReceived as the socket's only receive handler.
        /// </summary>
        public void Connect(IPAddress ip, int port)
        {
            LrrpSocket.Connect(ip, port, OnReportReceived);
        }

        public void Disconnect()
        {
            LrrpSocket.Disconnect();
        }

        /// <summary>
        /// The connection is checked before an id is taken, so a send while disconnected uses up no
        /// id.
        /// </summary>
        public bool SendImmediateRequest(RequestFlags flags, object state)
        {
            try
            {
                if (!LrrpSocket.IsConnected)
                {
                    throw new LrrpNotConnectedException();
                }
                string requestID = RequestID;
                byte[] mbxml = GetBinarySendImmediateRequest(flags, requestID);
                return SendData(mbxml, requestID, state);
            }
            catch (Exception)
            {
                throw;
            }
        }

        public byte[] GetBinarySendImmediateRequest(RequestFlags flags)
        {
            return GetBinarySendImmediateRequest(flags, RequestID);
        }
        
        /// <summary>
        /// The frame is built as hex text in this order: two digits of message type, a {0} slot for
        /// the byte count, the request id token, REQUEST_ID_LENGTH, the id, the trigger text, and
        /// one code per field. Format fills the slot, and each pair of digits then becomes one
        /// byte. With IncludeLatitude | IncludeLongitude and no trigger, the count is 6 + 0 + 2 =
        /// 8, so the slot becomes "08". The text must have an even number of digits and no other
        /// braces, or the byte conversion or Format fails.
        /// </summary>
        private byte[] GetBinarySendImmediateRequest(RequestFlags flags, string requestID, MessageType messageType = MessageType.ImmediateRequest, string trigger = "")
        {
            int numberOfFields = 0;
            StringBuilder mbxml = new StringBuilder();
            mbxml.Append(Convert.ToString((int)messageType, 16).PadLeft(2, '0'));
            mbxml.Append("{0}");
            mbxml.Append(Convert.ToString((int)Constants.COMMON_TOKENS.REQUEST_ID22, 16).PadLeft(2, '0'));
            mbxml.Append(Constants.REQUEST_ID_LENGTH);
            mbxml.Append(requestID);
            mbxml.Append(trigger);
            // Starts at 6 for the fixed bytes after the length, plus the trigger's bytes; each
            // field adds one. Field codes are appended without padding, so each must be at least
            // 0x10 to stay two hex digits.
            numberOfFields = 6 + trigger.Length / 2;
            // Only the five flags tested below add fields, and their codes always go into the
            // frame in this fixed order.
            if ((flags & RequestFlags.IncludeLatitude) > 0)
            {
                numberOfFields++;
                mbxml.Append(Convert.ToString((int)Fields.Latitude, 16));
            }
            if ((flags & RequestFlags.IncludeLongitude) > 0)
            {
                numberOfFields++;
                mbxml.Append(Convert.ToString((int)Fields.Longitude, 16));
            }
            if ((flags & RequestFlags.IncludeAltitude) > 0)
            {
                numberOfFields++;
                mbxml.Append(Convert.ToString((int)Fields.Altitude, 16));
            }
            if ((flags & RequestFlags.IncludeSpeed) > 0)
            {
                numberOfFields++;
                mbxml.Append(Convert.ToString((int)Fields.Speed, 16));
            }
            if ((flags & RequestFlags.IncludeDateTime) > 0)
            {
                mbxml.Append(Convert.ToString((int)Fields.DateAndTime, 16));
                numberOfFields++;
            }
            string mbxmlStr = String.Format(mbxml.ToString(),
                numberOfFields.ToString("X").PadLeft(2, '0'));

            byte[] mbxmlByte = new byte[mbxmlStr.Length / 2];

            for (int i = 0; i < mbxmlStr.Length; i += 2)
            {
                mbxmlByte[i / 2] = Convert.ToByte(mbxmlStr.Substring(i, 2), 16);
            }
            return mbxmlByte;
        }

        public bool SendTriggerRequest(Int32 interval, RequestFlags flags, object state)
        {
            try
            {
                if (!LrrpSocket.IsConnected)
                {
                    throw new LrrpNotConnectedException();
                }
                // A zero or negative interval is refused before an id is taken.
                if (interval <= 0)
                {
                    throw new LrrpInvalidParameterException();
                }
                // Built as the immediate request is, with the triggered request's document id and
                // the periodic trigger, whose interval is a uintvar: 7 bits a byte, the high bit
                // set on all but the last.
                string trigger = ((int)Fields.Trigger).ToString("X2") + ((int)DetailsFormat.BinaryTlv).ToString("X2");
                // For an interval of 300: 300 & 0x7F = 0x2C becomes the last byte, and 300 >> 7 =
                // 2 becomes 0x82 in front of it, giving "822C". Together with the two trigger
                // bytes this passes 8 hex digits, so the byte count starts at 6 + 4 = 10.
                string intervalHex = (interval & 0x7F).ToString("X2");
                for (int rest = interval >> 7; rest > 0; rest >>= 7)
                {
                    intervalHex = ((rest & 0x7F) | 0x80).ToString("X2") + intervalHex;
                }
                string requestID = RequestID;
                byte[] mbxmlByte = GetBinarySendImmediateRequest(flags, requestID, MessageType.TriggerRequest, trigger + intervalHex);
                return SendData(mbxmlByte, requestID, state);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Added before the send, so that a reply arriving at once finds it, and removed again
        /// when the send fails, so a failed send leaves no entry. Entries are never removed
        /// otherwise, and a repeated id after wraparound makes Add throw. The table is locked,
        /// as the receive thread reads it.
        /// </summary>
        private bool SendData(byte[] mbxml, string requestID, object state)
        {
            // The id is parsed back from hex so that it equals the numeric RequestID of parsed
            // reports.
            UInt32 id = Convert.ToUInt32(requestID, 16);
            lock (_sentMessages)
            {
                _sentMessages.Add(id, state);
            }
            bool sent = false;
            try
            {
                sent = LrrpSocket.SendData(mbxml);
                if (!sent)
                {
                    throw new LrrpSocketSendDataException();
                }
                return sent;
            }
            finally
            {
                if (!sent)
                {
                    lock (_sentMessages)
                    {
                        _sentMessages.Remove(id);
                    }
                }
            }
        }

        #endregion Methods
        /// <summary>
        /// Runs on the socket's receive thread, inside the socket's lock. Entries stay in the table
        /// after a reply, so each periodic report of a trigger request still finds its state. A
        /// report that is neither triggered nor an LrrpImmediateReport is dropped without raising
        /// an error.
        /// </summary>
        private void OnReportReceived(byte[] mbxml)
        {
            Int32 error = 0;
            try
            {
                if (mbxml != null)
                {
                    LrrpReport lrrpReport = MbxmlParser.Instance.Parse(mbxml);
                    object state = null;
                    lock (_sentMessages)
                    {
                        // An id missing from the table reaches OnError as MESSAGE_NOT_FOUND_ERROR.
                        if(!_sentMessages.ContainsKey(lrrpReport.RequestID))
                        {
                            throw new LrrpMessageNotFoundException();
                        }
                        state = _sentMessages[lrrpReport.RequestID];
                    }
                    // Triggered reports go to the trigger callback, immediate reports to the
                    // immediate one.
                    if (lrrpReport.DocumentId == (ulong)Constants.LRRP_DOCUMENT_ID.TRIGGERED_REPORT_MESSAGE_NO_DATA_TABLE)
                    {
                        if (OnTriggerReport != null)
                        {
                            OnTriggerReport(lrrpReport, state);
                        }
                    }
                    else if (lrrpReport is LrrpImmediateReport)
                    {
                        if (OnImmediateReport != null)
                        {
                            OnImmediateReport(lrrpReport, state);
                        }
                    }
                }
            }
            catch (LrrpException le)
            {
                error = le.ErrorCode;
            }
            catch (Exception)
            {
                // Any other failure, including an exception thrown by a report callback, is
                // reported as MBXML_REPORT_UNKNOWN_ERROR.
                error = (int)Constants.LRRP_ERROR_CODE.MBXML_REPORT_UNKNOWN_ERROR;
            }
            // Raised outside the try, so an exception from the error handler propagates to the
            // socket's receive callback.
            if(error != 0 && OnError != null)
            {
                OnError(error);
            }
        }
    }
}
