/*
 * Tests XnlConnection against a Radio from StandIn: the key handshake, the sysmap broadcast and
 * acknowledged data sends, plus the Tea cipher on its own. Connect takes the radio address, a key
 * string and a delta; success shows in IsConnected and failure in OnError. Every test that starts
 * a radio stops it in finally.
 */
using System.Collections.Concurrent;
using Garlevik.Xnl;
using Garlevik.Xnl.Messages;
using RadioStandIn;
using Xunit;

namespace SiteSurvey.Tests
{
    public class XnlTests
    {
        [Fact]
        public void ConnectsWithTheKeyTheRadioHolds()
        {
            Radio radio = StandIn.Start("127.0.0.7", "1, 1, 1, -80");
            XnlConnection connection = new XnlConnection();
            SysmapDevice[] sysmap = null;
            // The handler keeps the device list from the sysmap broadcast, and the wait below
            // needs both it and IsConnected.
            connection.OnSysMapBroadcast += devices => sysmap = devices;
            try
            {
                connection.Connect("127.0.0.7", Radio.DEFAULT_KEY, Radio.DEFAULT_DELTA);
                Assert.True(StandIn.Wait(() => connection.IsConnected && sysmap != null));
                // Two devices, the first at the connection's own MasterAddress.
                Assert.Equal(2, sysmap.Length);
                Assert.Equal(connection.MasterAddress, sysmap[0].XnlAddress);
            }
            finally
            {
                connection.Disconnect();
                radio.Stop();
            }
        }

        [Fact]
        public void AnotherKeyIsRefused()
        {
            Radio radio = StandIn.Start("127.0.0.7", "1, 1, 1, -80");
            XnlConnection connection = new XnlConnection();
            BlockingCollection<XnlError> errors = new BlockingCollection<XnlError>();
            connection.OnError += errors.Add;
            try
            {
                // With a key other than Radio.DEFAULT_KEY the radio must refuse, raising
                // ConnectionFailure and leaving IsConnected false.
                connection.Connect("127.0.0.7", "00000000 00000000 00000000 00000000", Radio.DEFAULT_DELTA);
                XnlError error;
                Assert.True(errors.TryTake(out error, 5000));
                Assert.Equal(XnlError.ConnectionFailure, error);
                Assert.False(connection.IsConnected);
            }
            finally
            {
                radio.Stop();
            }
        }

        [Fact]
        public void DataMessageReportsSuccessWhenAckedAndFailedWhenNot()
        {
            Radio radio = StandIn.Start("127.0.0.7", "1, 1, 1, -80");
            XnlConnection connection = new XnlConnection();
            BlockingCollection<SendStatus> statuses = new BlockingCollection<SendStatus>();
            try
            {
                connection.Connect("127.0.0.7", Radio.DEFAULT_KEY, Radio.DEFAULT_DELTA);
                Assert.True(StandIn.Wait(() => connection.IsConnected));
                SendStatus status;
                // A message to MasterAddress is acknowledged, so the callback reports Success
                // within 2 s.
                connection.Send(new XnlMessage { Destination = connection.MasterAddress, Payload = new byte[] { 0, 0 } }, (message, result) => statuses.Add(result));
                Assert.True(statuses.TryTake(out status, 2000));
                Assert.Equal(SendStatus.Success, status);

                // No device answers at this address, so no ack comes back.
                connection.Send(new XnlMessage { Destination = 0x7777, Payload = new byte[] { 0, 0 } }, (message, result) => statuses.Add(result));
                // Without an ack the callback still runs, reporting Failed within up to 5 s.
                Assert.True(statuses.TryTake(out status, 5000));
                Assert.Equal(SendStatus.Failed, status);
            }
            finally
            {
                connection.Disconnect();
                radio.Stop();
            }
        }

        [Fact]
        public void TeaGivesThePublishedTestVector()
        {
            // Encrypts a fixed 8-byte block under a fixed 16-byte key with delta 0x9E3779B9 and
            // compares all eight output bytes, so any change to the cipher or its byte order fails
            // the test.
            byte[] cipher = Tea.Encrypt(new byte[8], new byte[16], 0x9E3779B9);

            Assert.Equal(new byte[] { 0x41, 0xEA, 0x3A, 0x0A, 0x94, 0xBA, 0xA9, 0x40 }, cipher);
        }
    }
}
