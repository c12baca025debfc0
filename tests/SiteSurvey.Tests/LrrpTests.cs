/*
 * Exercises the Lrrp client against a Radio started by StandIn on a loopback address, and tests
 * its request encoder, report parser and varint helpers directly. Each track line given to
 * StandIn.Start holds latitude, longitude, altitude and RSSI, and the position reports must return
 * those values. The networked tests run Connect, then one or more send calls that each carry a
 * callback and a state, then Disconnect and stop the peer in finally. Replies arrive on other
 * threads, so each callback adds to a BlockingCollection and the test thread waits on it with a
 * timeout.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Garlevik.Lrrp;
using Garlevik.Lrrp.Model;
using RadioStandIn;
using Xunit;

namespace SiteSurvey.Tests
{
    public class LrrpTests
    {
        [Fact]
        public void ImmediateRequestComesBackWithWhatThePeerEncoded()
        {
            // One collection per callback, so the test can tell that each reply reached the
            // callback of the request that asked for it, not just that two replies came.
            BlockingCollection<Tuple<LrrpReport, object>> replies = new BlockingCollection<Tuple<LrrpReport, object>>();
            BlockingCollection<object> others = new BlockingCollection<object>();
            // The error delegate does nothing here; error codes are checked in
            // ErrorsReachTheErrorDelegateWithTheirCodes.
            Lrrp lrrp = new Lrrp(error => { });
            lrrp.Connect("127.0.0.5");
            // Nothing listens yet: the ICMP unreachable that comes back must not end the receiving.
            Assert.True(lrrp.SendImmediateRequest(RequestFlags.AllElements, (report, state) => { }, null));
            // Gives the unreachable reply time to arrive before the radio starts listening;
            // without the pause the port could already be bound and that case would go untested.
            Thread.Sleep(200);
            Radio radio = StandIn.Start("127.0.0.5", "45, -90, 120.5, -80");
            try
            {
                // Two requests are in flight together, each with its own callback and state
                // object; the state handed in here must come back to this same callback.
                Assert.True(lrrp.SendImmediateRequest(RequestFlags.AllElements, (report, state) => replies.Add(Tuple.Create(report, state)), "state"));
                Assert.True(lrrp.SendImmediateRequest(RequestFlags.AllElements, (report, state) => others.Add(state), "other"));
                Tuple<LrrpReport, object> reply;
                object other;
                // Each wait is bounded at three seconds; TryTake returns false on timeout instead
                // of hanging.
                Assert.True(replies.TryTake(out reply, 3000));
                Assert.True(others.TryTake(out other, 3000));
                Assert.Equal("other", other);
                LrrpImmediateReport immediate = Assert.IsType<LrrpImmediateReport>(reply.Item1);
                Assert.Equal("state", reply.Item2);
                // Coordinates are compared to 6 decimal places and altitude to 3, so small
                // rounding passes but a wrong sign or scale fails.
                Assert.Equal(45, immediate.Latitude, 6);
                Assert.Equal(-90, immediate.Longitude, 6);
                Assert.Equal(120.5, immediate.Altitude, 3);
                // Radius and confidence are not in the track; the radio fills them from its own
                // constants.
                Assert.Equal(Radio.RADIUS, immediate.Radius, 3);
                Assert.Equal(Radio.CONFIDENCE, immediate.LevelOfConfidence);
                // InfoTime must be UTC and fresh: at most one second ahead of this clock and five
                // seconds behind it.
                Assert.InRange((DateTime.UtcNow - immediate.InfoTime).TotalSeconds, -1, 5);
            }
            finally
            {
                // Runs in finally, so a failed assertion still frees the address and port for the
                // next test.
                lrrp.Disconnect();
                radio.Stop();
            }
        }

        [Fact]
        public void TriggerRequestBringsAReportEveryInterval()
        {
            Radio radio = StandIn.Start("127.0.0.5", "-45, 90, 10, -80");
            BlockingCollection<Tuple<LrrpReport, object, DateTime>> replies = new BlockingCollection<Tuple<LrrpReport, object, DateTime>>();
            Lrrp lrrp = new Lrrp(error => { });
            try
            {
                lrrp.Connect("127.0.0.5");
                // Interval 1: the radio sends a report every second until Disconnect, and each
                // arrival is stamped with local time on the receiving thread.
                Assert.True(lrrp.SendTriggerRequest(1, RequestFlags.AllElements, (report, state) => replies.Add(Tuple.Create(report, state, DateTime.Now)), "trigger"));
                Tuple<LrrpReport, object, DateTime> first, second;
                Assert.True(replies.TryTake(out first, 3000));
                Assert.True(replies.TryTake(out second, 3000));
                // Two consecutive reports must be 0.5 to 1.5 seconds apart, which checks the
                // interval and not just the count.
                Assert.InRange((second.Item3 - first.Item3).TotalSeconds, 0.5, 1.5);
                Assert.Equal("trigger", second.Item2);
                // Periodic reports carry the triggered-report document id, yet the cast below
                // shows they still decode as LrrpImmediateReport with the track's latitude.
                Assert.Equal((ulong)Garlevik.Lrrp.Constants.LRRP_DOCUMENT_ID.TRIGGERED_REPORT_MESSAGE_NO_DATA_TABLE, second.Item1.DocumentId);
                Assert.Equal(-45, ((LrrpImmediateReport)second.Item1).Latitude, 6);
            }
            finally
            {
                lrrp.Disconnect();
                radio.Stop();
            }
        }

        [Fact]
        public void BinaryRequestHoldsTheRequestIdAndOneTokenPerOption()
        {
            Lrrp lrrp = new Lrrp(error => { });
            // Only builds the bytes and sends nothing, so no Connect is needed; two calls in a row
            // let the test compare their request ids.
            byte[] first = lrrp.GetBinarySendImmediateRequest(RequestFlags.IncludeLatitude | RequestFlags.IncludeAltitude);
            byte[] second = lrrp.GetBinarySendImmediateRequest(RequestFlags.IncludeDateTime);

            // Bytes 0 to 3 match in both requests except byte 1, which is 8 here and 7 in the
            // request below, which has one fewer flag.
            Assert.Equal(new byte[] { 0x05, 8, 0x22, 4 }, first.Take(4));
            // After the four-byte id at offsets 4 to 7 comes one byte per flag: two flags give two
            // bytes, and one flag gives one.
            Assert.Equal(new byte[] { 0x53, 0x54 }, first.Skip(8));
            Assert.Equal(new byte[] { 0x05, 7, 0x22, 4 }, second.Take(4));
            Assert.Equal(new byte[] { 0x52 }, second.Skip(8));
            // Bytes 4 to 7 are reversed before BitConverter, so on a little-endian host the id
            // reads big-endian; the second id must be the first plus one.
            Assert.Equal(BitConverter.ToUInt32(first.Skip(4).Take(4).Reverse().ToArray(), 0) + 1, BitConverter.ToUInt32(second.Skip(4).Take(4).Reverse().ToArray(), 0));
        }

        [Fact]
        public void ErrorsReachTheErrorDelegateWithTheirCodes()
        {
            BlockingCollection<int> errors = new BlockingCollection<int>();
            // errors.Add fits the int error delegate, so codes land in the collection in the order
            // they are raised.
            Lrrp lrrp = new Lrrp(errors.Add);
            Lrrp.ResponseDelegate ignore = (report, state) => { };
            int error;

            // Sent before any Connect, so the request cannot go out and -494 must come back.
            lrrp.SendImmediateRequest(RequestFlags.AllElements, ignore, null);
            Assert.True(errors.TryTake(out error, 1000));
            Assert.Equal(-494, error);

            UdpClient peer = new UdpClient();
            peer.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            peer.Client.Bind(new IPEndPoint(IPAddress.Parse("127.0.0.6"), 4001));
            try
            {
                lrrp.Connect("127.0.0.6");
                // A null callback gives -496, and a trigger interval of 0 below gives the same
                // code.
                lrrp.SendImmediateRequest(RequestFlags.AllElements, null, null);
                Assert.True(errors.TryTake(out error, 1000));
                Assert.Equal(-496, error);
                lrrp.SendTriggerRequest(0, RequestFlags.AllElements, ignore, null);
                Assert.True(errors.TryTake(out error, 1000));
                Assert.Equal(-496, error);

                // A report for a request id that was never sent.
                IPEndPoint program = null;
                lrrp.SendImmediateRequest(RequestFlags.AllElements, ignore, null);
                // Receiving the request also gives the endpoint the client sends from, and the
                // crafted replies go back to it.
                byte[] request = peer.Receive(ref program);
                // Bytes 4 to 7 of this reply hold an id that no pending request has, so the client
                // raises -492 and calls no callback.
                peer.Send(new byte[] { 0x07, 6, 0x22, 4, 0x7F, 0, 0, 1 }, 8, program);
                Assert.True(errors.TryTake(out error, 1000));
                Assert.Equal(-492, error);

                // The GPS-lost result code in the reply to the request.
                byte[] reply = new byte[] { 0x07, 8 }.Concat(request.Skip(2).Take(6)).Concat(new byte[] { 0x37, 0 }).ToArray();
                peer.Send(reply, reply.Length, program);
                Assert.True(errors.TryTake(out error, 1000));
                Assert.Equal(-487, error);
            }
            finally
            {
                lrrp.Disconnect();
                peer.Close();
            }
        }

        [Fact]
        public void ParserDecodesSignedCoordinatesAltitudeTimeAndLongIds()
        {
            // Request id 256 in four bytes; info time 2024-02-29 13:45:30; latitude 0xC0000000 is
            // -45 (sign and magnitude), longitude 0xC0000000 is -90 (two's complement); radius
            // 2.5; altitude -3.5 (sign in bit 6); confidence 50.
            byte[] mbxml = { 0x07, 27, 0x22, 4, 0, 0, 1, 0, 0x34, 0x1F, 0xA0, 0xBA, 0xDB, 0x5E,
                0x54, 0xC0, 0, 0, 0, 0xC0, 0, 0, 0, 0x02, 0x40, 0x43, 0x40, 0x65, 50 };

            // Parses raw bytes through the shared MbxmlParser.Instance with no network and no Lrrp
            // instance; the result must be an immediate report.
            LrrpImmediateReport report = (LrrpImmediateReport)MbxmlParser.Instance.Parse(mbxml);

            Assert.Equal(256u, report.RequestID);
            // DateTime equality compares ticks only, so this checks the decoded date and time
            // whatever Kind the parser sets.
            Assert.Equal(new DateTime(2024, 2, 29, 13, 45, 30), report.InfoTime);
            Assert.Equal(-45, report.Latitude, 9);
            Assert.Equal(-90, report.Longitude, 9);
            Assert.Equal(2.5, report.Radius, 9);
            Assert.Equal(-3.5, report.Altitude, 9);
            Assert.Equal(50, report.LevelOfConfidence);

            float altitude;
            // Reads from offset 0 and returns the value through out, checking the signed helper
            // outside the parser.
            Garlevik.Lrrp.Util.SfloatvarToFloat(new byte[] { 0x40, 0x40 }, 0, out altitude);
            Assert.Equal(-0.5f, altitude);

            ulong value;
            // UintvarToUint returns the count of bytes it read. Each byte holds seven bits, and a
            // set high bit means more bytes follow: 0x81 gives 1, 0x80 gives 0 and 0x05 gives 5
            // and ends, so 1*128*128 + 0*128 + 5 = 16389 = (1 << 14) + 5 in 3 bytes.
            Assert.Equal(3u, Garlevik.Lrrp.Util.UintvarToUint(new byte[] { 0x81, 0x80, 0x05 }, 0, out value));
            Assert.Equal((1ul << 14) + 5, value);
        }
    }
}
