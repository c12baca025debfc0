// STAND-IN, NOT A RADIO. The two-way radio is a device these machines lack; this plain peer
// answers what the program's libraries send, so that the program and its tests can run:
// - XNL master on TCP 8002: master status, auth key seed, TEA check of the key, system map,
//   an ack for each data message addressed to it;
// - XCMP: transmit control (key, unkey) and RSSI requests, the RSSI from the current track line;
// - LRRP on UDP 4001: immediate reports, and triggered reports every interval seconds, with the
//   position of the next track line, or the GPS-lost result code where the line has none.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Garlevik.Lrrp;
using Garlevik.Xcmp.Messages;
using Garlevik.Xnl;
using Garlevik.Xnl.Messages;

namespace RadioStandIn
{
    public class Radio
    {
        /// <summary>
        /// The key and delta that SiteSurvey's XcmpController passes.
        /// </summary>
        public const string DEFAULT_KEY = "<XNL_AUTH_KEY>";
        public const string DEFAULT_DELTA = "9E3779B9";

        private const ushort MASTER_ADDRESS = 0x0001;
        private const ushort TEMPORARY_ADDRESS = 0xFFF0;
        private const ushort DEVICE_ADDRESS = 0x0100;
        public const int RADIUS = 10;
        public const byte CONFIDENCE = 68;

        private readonly IPAddress _address;
        private readonly List<double[]> _track = new List<double[]>();
        private readonly byte[] _key = new byte[16];
        private readonly uint _delta;
        private readonly Random _random = new Random();
        private readonly List<TcpClient> _clients = new List<TcpClient>();
        private int _line;
        private TcpListener _listener;
        private UdpClient _udp;
        private Timer _trigger;

        /// <summary>
        /// Each track line is latitude, longitude, altitude in m and RSSI in dBm; a line without
        /// latitude and longitude has no GPS fix.
        /// </summary>
        public Radio(IPAddress address, string trackFile, string key = DEFAULT_KEY, string delta = DEFAULT_DELTA)
        {
            _address = address;
            foreach (string line in File.ReadAllLines(trackFile).Select(l => l.Trim()).Where(l => l.Length > 0 && !l.StartsWith("#")))
            {
                _track.Add(line.Split(',').Select(f => f.Trim().Length == 0 ? double.NaN : double.Parse(f, CultureInfo.InvariantCulture)).ToArray());
            }
            byte[] keyText = Encoding.UTF8.GetBytes(key);
            Array.Copy(keyText, _key, Math.Min(keyText.Length, _key.Length));
            _delta = Convert.ToUInt32(delta, 16);
        }

        public void Start()
        {
            _listener = new TcpListener(_address, XnlConnection.XNL_PORT);
            _listener.Start();
            _udp = new UdpClient();
            _udp.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            _udp.Client.Bind(new IPEndPoint(_address, Constants.LRRP_PORT));
            new Thread(Accept) { IsBackground = true }.Start();
            new Thread(ReceiveLrrp) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            StopTrigger();
            _listener.Stop();
            _udp.Close();
            lock (_clients)
            {
                _clients.ForEach(client => client.Close());
            }
        }

        private void Accept()
        {
            try
            {
                while (true)
                {
                    TcpClient client = _listener.AcceptTcpClient();
                    lock (_clients)
                    {
                        _clients.Add(client);
                    }
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }
            catch (Exception)
            {
            }
        }

        private void Serve(TcpClient client)
        {
            NetworkStream stream = client.GetStream();
            byte[] seed = new byte[8];
            ushort transactionId = 0;
            try
            {
                XnlMessage message;
                while ((message = XnlMessage.Read(stream)) != null)
                {
                    XnlMessage reply = new XnlMessage { Source = MASTER_ADDRESS, Destination = message.Source, ProtocolId = message.ProtocolId };
                    switch (message.Opcode)
                    {
                        case XnlOpcode.XnlDeviceMasterQuery:
                            reply.Opcode = XnlOpcode.XnlMasterStatusBroadcast;
                            break;
                        case XnlOpcode.XnlDeviceAuthKeyRequest:
                            _random.NextBytes(seed);
                            reply.Opcode = XnlOpcode.XnlDeviceAuthKeyReply;
                            reply.Payload = new byte[10];
                            XnlMessage.Put(reply.Payload, 0, TEMPORARY_ADDRESS);
                            seed.CopyTo(reply.Payload, 2);
                            break;
                        case XnlOpcode.XnlDeviceConnRequest:
                            bool accepted = message.Payload.SequenceEqual(Tea.Encrypt(seed, _key, _delta));
                            reply.Opcode = XnlOpcode.XnlDeviceConnReply;
                            reply.Payload = new byte[] { (byte)(accepted ? 1 : 0), DEVICE_ADDRESS >> 8, DEVICE_ADDRESS & 0xFF };
                            if (accepted)
                            {
                                Write(stream, reply);
                                // The system map: two devices, the master and the one connected.
                                reply = new XnlMessage { Opcode = XnlOpcode.XnlDeviceSysmapBrdcst, Source = MASTER_ADDRESS, Payload = new byte[] { 2, 0, 0, 0, 0 } };
                                XnlMessage.Put(reply.Payload, 1, MASTER_ADDRESS);
                                XnlMessage.Put(reply.Payload, 3, DEVICE_ADDRESS);
                            }
                            break;
                        case XnlOpcode.XnlDataMsg:
                            // No other device is on this stand-in, so a message to another address gets no ack.
                            if (message.Destination != MASTER_ADDRESS)
                            {
                                continue;
                            }
                            Write(stream, new XnlMessage { Opcode = XnlOpcode.XnlDataMsgAck, Source = MASTER_ADDRESS, Destination = message.Source, ProtocolId = message.ProtocolId, TransactionId = message.TransactionId });
                            reply.Opcode = XnlOpcode.XnlDataMsg;
                            reply.TransactionId = ++transactionId;
                            reply.Payload = AnswerXcmp(message.Payload);
                            break;
                        default:
                            continue;
                    }
                    Write(stream, reply);
                }
            }
            catch (Exception)
            {
            }
            client.Close();
            // The program disconnected: its triggered reports end.
            StopTrigger();
        }

        /// <summary>
        /// Transmit control is answered with result 0 and the function; RSSI with result 0 and the
        /// current line's RSSI in hundredths of a dBm.
        /// </summary>
        private byte[] AnswerXcmp(byte[] request)
        {
            XcmpOpcode opcode = (XcmpOpcode)XnlMessage.GetUInt16(request, 0);
            byte[] reply = new byte[5];
            XnlMessage.Put(reply, 0, (int)opcode | 0x8000);
            if (opcode == XcmpOpcode.RssiRequest)
            {
                lock (_track)
                {
                    XnlMessage.Put(reply, 3, (int)Math.Round(_track[_line][3] * 100));
                }
            }
            else
            {
                reply[3] = request[2];
            }
            return reply;
        }

        private void Write(NetworkStream stream, XnlMessage message)
        {
            byte[] bytes = message.ToBytes();
            stream.Write(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// A request is its document id, length, the 0x22 request-id token, the id's length and the
        /// id; a triggered request then has the periodic trigger token, the interval token and the
        /// interval in seconds, a uintvar.
        /// </summary>
        private void ReceiveLrrp()
        {
            try
            {
                while (true)
                {
                    IPEndPoint sender = null;
                    byte[] request = _udp.Receive(ref sender);
                    byte[] requestId = request.Skip(4).Take(request[3]).ToArray();
                    int index = 4 + request[3];
                    if (request[0] == (byte)Constants.LRRP_DOCUMENT_ID.IMMEDIATE_REQUEST_MESSAGE_NO_DATA_TABLE)
                    {
                        Report(Constants.LRRP_DOCUMENT_ID.IMMEDIATE_REPORT_MESSAGE_NO_DATA_TABLE, requestId, sender);
                    }
                    else if (request[0] == (byte)Constants.LRRP_DOCUMENT_ID.TRIGGERED_REQUEST_MESSAGE_NO_DATA_TABLE && request[index] == (byte)Constants.LRRP_QUERY_REQUEST_TOKEN.PERIODIC_TRIGGER)
                    {
                        int interval = 0;
                        for (index += 2; ; index++)
                        {
                            interval = interval << 7 | request[index] & 0x7F;
                            if (request[index] < 0x80)
                            {
                                break;
                            }
                        }
                        StopTrigger();
                        _trigger = new Timer(state => Report(Constants.LRRP_DOCUMENT_ID.TRIGGERED_REPORT_MESSAGE_NO_DATA_TABLE, requestId, sender), null, interval * 1000, interval * 1000);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        private void StopTrigger()
        {
            if (_trigger != null)
            {
                _trigger.Dispose();
            }
        }

        /// <summary>
        /// Sends the report of the current track line and moves on to the next line: the time, a
        /// 3D circle (latitude, longitude, radius, altitude) and the level of confidence, or the
        /// GPS-lost result code.
        /// </summary>
        private void Report(Constants.LRRP_DOCUMENT_ID documentId, byte[] requestId, IPEndPoint destination)
        {
            double[] fix;
            lock (_track)
            {
                fix = _track[_line];
                _line = (_line + 1) % _track.Count;
            }
            List<byte> body = new List<byte> { (byte)Constants.COMMON_TOKENS.REQUEST_ID22, (byte)requestId.Length };
            body.AddRange(requestId);
            if (double.IsNaN(fix[0]) || double.IsNaN(fix[1]))
            {
                body.AddRange(new byte[] { (byte)Constants.LRRP_REPORT_TOKEN.RESULT_CODE37, 0 });
            }
            else
            {
                DateTime now = DateTime.UtcNow;
                long time = (long)now.Year << 26 | (long)now.Month << 22 | (long)now.Day << 17 | (long)now.Hour << 12 | (long)now.Minute << 6 | (long)now.Second;
                body.Add((byte)Constants.LRRP_REPORT_TOKEN.INFO_TIME_NO_TABLE);
                body.AddRange(Enumerable.Range(0, 5).Select(i => (byte)(time >> (32 - 8 * i))));
                // Latitude is sign and magnitude, 2^31 for 90 degrees; longitude two's complement, 2^32 for 360.
                uint latitude = (uint)Math.Round(Math.Abs(fix[0]) * Math.Pow(2, 31) / 90) | (fix[0] < 0 ? 0x80000000 : 0);
                uint longitude = (uint)(int)Math.Round(fix[1] * Math.Pow(2, 32) / 360);
                body.Add((byte)Constants.LRRP_REPORT_TOKEN.CIRCLE_3D54);
                body.AddRange(new[] { latitude, longitude }.SelectMany(v => Enumerable.Range(0, 4).Select(i => (byte)(v >> (24 - 8 * i)))));
                body.AddRange(Uintvar(RADIUS));
                body.Add(0);
                // Altitude: a uintvar whose first byte keeps bit 6 for the sign, then a fraction of 128ths.
                double altitude = double.IsNaN(fix[2]) ? 0 : fix[2];
                List<byte> whole = Uintvar((uint)Math.Abs(Math.Truncate(altitude)));
                if ((whole[0] & 0x40) != 0)
                {
                    whole.Insert(0, 0x80);
                }
                whole[0] |= (byte)(altitude < 0 ? 0x40 : 0);
                body.AddRange(whole);
                body.Add((byte)((Math.Abs(altitude) % 1) * 128));
                body.AddRange(new byte[] { (byte)Constants.LRRP_REPORT_TOKEN.LEVEL_CONFIDENCE, CONFIDENCE });
            }
            byte[] report = new[] { (byte)documentId, (byte)body.Count }.Concat(body).ToArray();
            try
            {
                _udp.Send(report, report.Length, destination);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 7 bits a byte, most significant first, the high bit set on all but the last.
        /// </summary>
        private static List<byte> Uintvar(uint value)
        {
            List<byte> bytes = new List<byte> { (byte)(value & 0x7F) };
            for (value >>= 7; value > 0; value >>= 7)
            {
                bytes.Insert(0, (byte)(0x80 | value & 0x7F));
            }
            return bytes;
        }
    }
}
