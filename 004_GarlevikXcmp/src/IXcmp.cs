namespace Garlevik.Xcmp
{
  using Garlevik.Xcmp.Messages;
  using Garlevik.Xnl;

  public delegate void XcmpConnectionDelegate();

  public delegate void XcmpErrorDelegate(XcmpError error);

  /// <summary>
  /// Receives the RSSI in dBm and the state given to the request it answers.
  /// </summary>
  public delegate void XcmpRssiDelegate(double rssi, object state);

  /// <summary>
  /// XCMP requests to a radio over its XNL connection. sendStatus gets the XNL send status of
  /// each request.
  /// </summary>
  public interface IXcmp
  {
    event XcmpConnectionDelegate OnConnect;

    event XcmpErrorDelegate OnError;

    event XcmpRssiDelegate OnRssiResult;

    void Connect(string ip, string key, string delta);

    bool IsXCMPConnected();

    void Disconnect();

    /// <summary>
    /// Asks the radio to key or unkey its transmitter.
    /// </summary>
    void SendXcmpTxCtrlRequest(TXControlFunction function, int mode, MessageSendStatusDelegate sendStatus);

    /// <summary>
    /// Asks the radio for its RSSI; the reply raises OnRssiResult with this state.
    /// </summary>
    void SendXcmpRssiRequest(object state, MessageSendStatusDelegate sendStatus);
  }
}
