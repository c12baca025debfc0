namespace Garlevik.Xcmp
{
  using System.Collections.Generic;
  using Garlevik.Xcmp.Messages;
  using Garlevik.Xnl;
  using Garlevik.Xnl.Messages;

  /// <summary>
  /// XCMP over the XNL connection to the radio's master.
  /// </summary>
  public class Xcmp : IXcmp
  {
    /// <summary>
    /// XNL protocol id of XCMP messages.
    /// </summary>
    public const byte XCMP_PROTOCOL_ID = 1;

    public event XcmpConnectionDelegate OnConnect;
    public event XcmpErrorDelegate OnError;
    public event XcmpRssiDelegate OnRssiResult;

    private readonly XnlConnection _connection = new XnlConnection();

    /// <summary>
    /// States of the RSSI requests sent, oldest first; each reply takes the oldest.
    /// </summary>
    private readonly Queue<object> _rssiStates = new Queue<object>();

    public Xcmp()
    {
      _connection.OnConnect += () => OnConnect?.Invoke();
      _connection.OnError += HandlerOnXnlError;
      _connection.OnMessageReceived += HandlerOnMessageReceived;
    }

    public void Connect(string ip, string key, string delta)
    {
      _connection.Connect(ip, key, delta);
    }

    public bool IsXCMPConnected()
    {
      return _connection.IsConnected;
    }

    public void Disconnect()
    {
      _connection.Disconnect();
      lock (_rssiStates)
      {
        _rssiStates.Clear();
      }
    }

    /// <summary>
    /// The request's data is the function, then the mode, a byte each.
    /// </summary>
    public void SendXcmpTxCtrlRequest(TXControlFunction function, int mode, MessageSendStatusDelegate sendStatus)
    {
      Send(XcmpOpcode.TxControlRequest, new byte[] { (byte)function, (byte)mode }, sendStatus);
    }

    public void SendXcmpRssiRequest(object state, MessageSendStatusDelegate sendStatus)
    {
      lock (_rssiStates)
      {
        _rssiStates.Enqueue(state);
      }
      Send(XcmpOpcode.RssiRequest, new byte[0], sendStatus);
    }

    private void Send(XcmpOpcode opcode, byte[] data, MessageSendStatusDelegate sendStatus)
    {
      byte[] payload = new byte[2 + data.Length];
      XnlMessage.Put(payload, 0, (int)opcode);
      data.CopyTo(payload, 2);
      _connection.Send(new XnlMessage { ProtocolId = XCMP_PROTOCOL_ID, Destination = _connection.MasterAddress, Payload = payload }, sendStatus);
    }

    /// <summary>
    /// An RSSI reply's data is a result code (0 for success), then the RSSI in hundredths of a
    /// dBm, signed, in two bytes.
    /// </summary>
    private void HandlerOnMessageReceived(XnlMessage message)
    {
      byte[] payload = message.Payload;
      if (payload.Length < 5 || (XcmpOpcode)XnlMessage.GetUInt16(payload, 0) != XcmpOpcode.RssiReply)
      {
        return;
      }
      object state;
      lock (_rssiStates)
      {
        if (_rssiStates.Count == 0)
        {
          return;
        }
        state = _rssiStates.Dequeue();
      }
      if (payload[2] == 0)
      {
        OnRssiResult?.Invoke((short)XnlMessage.GetUInt16(payload, 3) / 100.0, state);
      }
    }

    private void HandlerOnXnlError(XnlError error)
    {
      switch (error)
      {
        case XnlError.NoReply:
          OnError?.Invoke(XcmpError.NoReplyError);
          break;
        case XnlError.AlreadyConnected:
          OnError?.Invoke(XcmpError.RadioAlreadyConnectedError);
          break;
        default:
          OnError?.Invoke(XcmpError.ConnectionError);
          break;
      }
    }
  }
}
