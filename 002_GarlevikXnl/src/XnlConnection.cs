namespace Garlevik.Xnl
{
  using System;
  using System.Collections.Generic;
  using System.Net.Sockets;
  using System.Text;
  using System.Threading;
  using System.Threading.Tasks;
  using Garlevik.Xnl.Messages;

  /// <summary>
  /// XNL connection to the radio's master over TCP. Connect finds the master, asks for an
  /// authentication seed, answers it encrypted with TEA and, once accepted, carries data
  /// messages and their acks. Results and errors arrive through the events, on the receive
  /// thread.
  /// </summary>
  public class XnlConnection
  {
    public const int XNL_PORT = 8002;

    /// <summary>
    /// Milliseconds to wait for the connection to complete, and for a data message's ack.
    /// </summary>
    private const int REPLY_TIMEOUT = 3000;

    public event OnConnectDelegate OnConnect;
    public event Action<XnlError> OnError;
    public event MessageReceivedDelegate OnMessageReceived;
    public event SysMapBroadcastDelegate OnSysMapBroadcast;

    private readonly object _lock = new object();
    private readonly Dictionary<ushort, Tuple<XnlMessage, MessageSendStatusDelegate>> _pending = new Dictionary<ushort, Tuple<XnlMessage, MessageSendStatusDelegate>>();
    private XnlState _state = XnlState.WaitConnect;
    private TcpClient _client;
    private byte[] _key;
    private uint _delta;
    private ushort _address;
    private ushort _transactionId;

    public bool IsConnected
    {
      get { return _state == XnlState.Connected; }
    }

    public ushort MasterAddress { get; private set; }

    /// <summary>
    /// The 128-bit TEA key is the key text's bytes, zero-padded or cut to 16; the delta is hex
    /// text such as "9E3779B9".
    /// </summary>
    public void Connect(string ip, string key, string delta)
    {
      if (_state != XnlState.WaitConnect)
      {
        OnError?.Invoke(XnlError.AlreadyConnected);
        return;
      }
      _key = new byte[16];
      byte[] keyText = Encoding.UTF8.GetBytes(key);
      Array.Copy(keyText, _key, Math.Min(keyText.Length, _key.Length));
      _delta = Convert.ToUInt32(delta, 16);
      TcpClient client = new TcpClient();
      try
      {
        client.Connect(ip, XNL_PORT);
      }
      catch (SocketException)
      {
        client.Close();
        OnError?.Invoke(XnlError.ConnectionFailure);
        return;
      }
      lock (_lock)
      {
        _client = client;
        _state = XnlState.DiscoverMaster;
      }
      new Thread(() => Receive(client)) { IsBackground = true }.Start();
      Task.Delay(REPLY_TIMEOUT).ContinueWith(t =>
      {
        if (_client == client && !IsConnected && Close())
        {
          OnError?.Invoke(XnlError.NoReply);
        }
      });
      Write(new XnlMessage { Opcode = XnlOpcode.XnlDeviceMasterQuery });
    }

    public void Disconnect()
    {
      Close();
    }

    /// <summary>
    /// Sends the message as a data message from this device; sendStatus gets Success when its
    /// ack comes back, Failed when none comes within the timeout.
    /// </summary>
    public void Send(XnlMessage message, MessageSendStatusDelegate sendStatus)
    {
      message.Opcode = XnlOpcode.XnlDataMsg;
      message.Source = _address;
      lock (_lock)
      {
        message.TransactionId = ++_transactionId;
        _pending[message.TransactionId] = Tuple.Create(message, sendStatus);
      }
      Task.Delay(REPLY_TIMEOUT).ContinueWith(t => Complete(message.TransactionId, SendStatus.Failed));
      if (!Write(message))
      {
        Complete(message.TransactionId, SendStatus.Failed);
      }
    }

    private void Receive(TcpClient client)
    {
      try
      {
        XnlMessage message;
        while ((message = XnlMessage.Read(client.GetStream())) != null)
        {
          Handle(message);
        }
      }
      catch (Exception)
      {
      }
      // The radio closed the connection: an error, unless Disconnect closed it first.
      if (_client == client && Close())
      {
        OnError?.Invoke(XnlError.ConnectionFailure);
      }
    }

    private void Handle(XnlMessage message)
    {
      byte[] payload = message.Payload;
      switch (message.Opcode)
      {
        case XnlOpcode.XnlMasterStatusBroadcast:
          MasterAddress = message.Source;
          _state = XnlState.Connecting;
          Write(new XnlMessage { Opcode = XnlOpcode.XnlDeviceAuthKeyRequest, Destination = MasterAddress });
          break;
        case XnlOpcode.XnlDeviceAuthKeyReply:
          // A temporary address, then the 8-byte seed to encrypt.
          _address = XnlMessage.GetUInt16(payload, 0);
          byte[] seed = new byte[8];
          Array.Copy(payload, 2, seed, 0, 8);
          Write(new XnlMessage { Opcode = XnlOpcode.XnlDeviceConnRequest, Destination = MasterAddress, Source = _address, Payload = Tea.Encrypt(seed, _key, _delta) });
          break;
        case XnlOpcode.XnlDeviceConnReply:
          // 1 when the radio accepted the key, then this device's address.
          if (payload[0] == 1)
          {
            _address = XnlMessage.GetUInt16(payload, 1);
            _state = XnlState.Connected;
            OnConnect?.Invoke();
          }
          else if (Close())
          {
            OnError?.Invoke(XnlError.ConnectionFailure);
          }
          break;
        case XnlOpcode.XnlDeviceSysmapBrdcst:
          // The number of devices, then the address of each.
          SysmapDevice[] devices = new SysmapDevice[payload[0]];
          for (int i = 0; i < devices.Length; i++)
          {
            devices[i] = new SysmapDevice { XnlAddress = XnlMessage.GetUInt16(payload, 1 + 2 * i) };
          }
          OnSysMapBroadcast?.Invoke(devices);
          break;
        case XnlOpcode.XnlDataMsg:
          Write(new XnlMessage { Opcode = XnlOpcode.XnlDataMsgAck, ProtocolId = message.ProtocolId, Flags = message.Flags, Destination = message.Source, Source = _address, TransactionId = message.TransactionId });
          OnMessageReceived?.Invoke(message);
          break;
        case XnlOpcode.XnlDataMsgAck:
          Complete(message.TransactionId, SendStatus.Success);
          break;
      }
    }

    private void Complete(ushort transactionId, SendStatus status)
    {
      Tuple<XnlMessage, MessageSendStatusDelegate> pending;
      lock (_lock)
      {
        if (!_pending.TryGetValue(transactionId, out pending))
        {
          return;
        }
        _pending.Remove(transactionId);
      }
      pending.Item2?.Invoke(pending.Item1, status);
    }

    private bool Write(XnlMessage message)
    {
      try
      {
        byte[] bytes = message.ToBytes();
        lock (_lock)
        {
          _client.GetStream().Write(bytes, 0, bytes.Length);
        }
        return true;
      }
      catch (Exception)
      {
        return false;
      }
    }

    /// <summary>
    /// Returns whether a connection was open.
    /// </summary>
    private bool Close()
    {
      lock (_lock)
      {
        if (_client == null)
        {
          return false;
        }
        _client.Close();
        _client = null;
        _state = XnlState.WaitConnect;
        return true;
      }
    }
  }
}
