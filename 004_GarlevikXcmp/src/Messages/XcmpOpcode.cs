namespace Garlevik.Xcmp.Messages
{
  /// <summary>
  /// An XCMP message is the payload of an XNL data message: this opcode in two bytes, then its
  /// data. A reply's opcode is its request's with the top bit set.
  /// </summary>
  public enum XcmpOpcode
  {
    RssiRequest = 0x0002,
    RssiReply = 0x8002,
    TxControlRequest = 0x0415,
    TxControlReply = 0x8415
  }

  public enum TXControlFunction : byte
  {
    Key = 1,
    Unkey = 2
  }
}
