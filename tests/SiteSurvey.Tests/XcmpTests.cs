/*
 * Tests the Xcmp client over its link to a Radio from StandIn: RSSI requests, key and unkey
 * control, and the errors raised when no radio answers. The Connect helper registers OnConnect
 * before calling Connect with the radio's default key and delta, waits for the event and checks
 * IsXCMPConnected, so each test starts on a live link. Results come through events or per-request
 * callbacks on other threads and are gathered in BlockingCollections.
 */
using System;
using System.Collections.Concurrent;
using Garlevik.Xcmp;
using Garlevik.Xcmp.Messages;
using Garlevik.Xnl;
using RadioStandIn;
using Xunit;

namespace SiteSurvey.Tests
{
    public class XcmpTests
    {
        private static Xcmp Connect(string address)
        {
            Xcmp xcmp = new Xcmp();
            bool connected = false;
            xcmp.OnConnect += () => connected = true;
            xcmp.Connect(address, Radio.DEFAULT_KEY, Radio.DEFAULT_DELTA);
            Assert.True(StandIn.Wait(() => connected));
            Assert.True(xcmp.IsXCMPConnected());
            return xcmp;
        }

        [Fact]
        public void RssiRequestsGiveTheTrackRssiEachWithItsState()
        {
            Radio radio = StandIn.Start("127.0.0.8", "1, 1, 1, -87.25");
            Xcmp xcmp = Connect("127.0.0.8");
            BlockingCollection<Tuple<double, object>> results = new BlockingCollection<Tuple<double, object>>();
            xcmp.OnRssiResult += (rssi, state) => results.Add(Tuple.Create(rssi, state));
            try
            {
                foreach (string state in new[] { "a", "b", "c" })
                {
                    // All three requests go out before any answer is read, and each state object
                    // is handed back with its result.
                    xcmp.SendXcmpRssiRequest(state, null);
                }
                foreach (string state in new[] { "a", "b", "c" })
                {
                    Tuple<double, object> result;
                    Assert.True(results.TryTake(out result, 2000));
                    // Results must come in sending order, each with its own state and the track's
                    // RSSI of -87.25.
                    Assert.Equal(Tuple.Create(-87.25, (object)state), result);
                }
            }
            finally
            {
                xcmp.Disconnect();
                radio.Stop();
            }
        }

        [Fact]
        public void KeyAndUnkeyAreAnswered()
        {
            Radio radio = StandIn.Start("127.0.0.8", "1, 1, 1, -80");
            Xcmp xcmp = Connect("127.0.0.8");
            BlockingCollection<SendStatus> statuses = new BlockingCollection<SendStatus>();
            try
            {
                xcmp.SendXcmpTxCtrlRequest(TXControlFunction.Key, 0, (message, status) => statuses.Add(status));
                xcmp.SendXcmpTxCtrlRequest(TXControlFunction.Unkey, 0, (message, status) => statuses.Add(status));
                SendStatus first, second;
                Assert.True(statuses.TryTake(out first, 2000));
                Assert.True(statuses.TryTake(out second, 2000));
                // Key and unkey each have their own callback, and both must report Success.
                Assert.Equal(SendStatus.Success, first);
                Assert.Equal(SendStatus.Success, second);
            }
            finally
            {
                xcmp.Disconnect();
                radio.Stop();
            }
        }

        [Fact]
        public void AnAddressWithoutRadioGivesTheConnectionError()
        {
            Xcmp xcmp = new Xcmp();
            BlockingCollection<XcmpError> errors = new BlockingCollection<XcmpError>();
            xcmp.OnError += errors.Add;

            xcmp.Connect("127.0.0.9", Radio.DEFAULT_KEY, Radio.DEFAULT_DELTA);

            XcmpError error;
            Assert.True(errors.TryTake(out error, 5000));
            Assert.Equal(-197, (int)error);
        }

        [Fact]
        public void ARequestTheRadioDoesNotAnswerReportsFailed()
        {
            Radio radio = StandIn.Start("127.0.0.8", "1, 1, 1, -80");
            Xcmp xcmp = Connect("127.0.0.8");
            BlockingCollection<SendStatus> statuses = new BlockingCollection<SendStatus>();
            // Stopping the radio after the handshake leaves the client connected, with nothing to
            // answer it.
            radio.Stop();

            xcmp.SendXcmpRssiRequest(null, (message, status) => statuses.Add(status));

            SendStatus result;
            Assert.True(statuses.TryTake(out result, 5000));
            // With no answer the callback still runs, reporting Failed within 5 s.
            Assert.Equal(SendStatus.Failed, result);
            xcmp.Disconnect();
        }
    }
}
