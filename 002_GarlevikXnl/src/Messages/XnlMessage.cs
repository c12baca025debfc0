namespace Garlevik.Xnl.Messages
{
  using System;
  using System.IO;

  /// <summary>
  /// One XNL message: a 12-byte header (opcode, protocol id, flags, destination and source
  /// addresses, transaction id, payload length; numbers big-endian) and its payload. On the TCP
  /// stream each message is prefixed by its length in two bytes.
  /// </summary>
  public class XnlMessage
  {
    public XnlOpcode Opcode { get; set; }

    public byte ProtocolId { get; set; }

    public byte Flags { get; set; }

    public ushort Destination { get; set; }

    public ushort Source { get; set; }

    public ushort TransactionId { get; set; }

    public byte[] Payload { get; set; } = new byte[0];

    public byte[] ToBytes()
    {
      byte[] bytes = new byte[14 + Payload.Length];
      Put(bytes, 0, bytes.Length - 2);
      Put(bytes, 2, (int)Opcode);
      bytes[4] = ProtocolId;
      bytes[5] = Flags;
      Put(bytes, 6, Destination);
      Put(bytes, 8, Source);
      Put(bytes, 10, TransactionId);
      Put(bytes, 12, Payload.Length);
      Payload.CopyTo(bytes, 14);
      return bytes;
    }

    /// <summary>
    /// Reads the next message from the stream; null when the stream has ended.
    /// </summary>
    public static XnlMessage Read(Stream stream)
    {
      byte[] length = ReadExactly(stream, 2);
      byte[] bytes = length == null ? null : ReadExactly(stream, GetUInt16(length, 0));
      if (bytes == null)
      {
        return null;
      }
      byte[] payload = new byte[Math.Min(GetUInt16(bytes, 10), bytes.Length - 12)];
      Array.Copy(bytes, 12, payload, 0, payload.Length);
      return new XnlMessage
      {
        Opcode = (XnlOpcode)GetUInt16(bytes, 0),
        ProtocolId = bytes[2],
        Flags = bytes[3],
        Destination = GetUInt16(bytes, 4),
        Source = GetUInt16(bytes, 6),
        TransactionId = GetUInt16(bytes, 8),
        Payload = payload
      };
    }

    public static ushort GetUInt16(byte[] bytes, int index)
    {
      return (ushort)(bytes[index] << 8 | bytes[index + 1]);
    }

    public static void Put(byte[] bytes, int index, int value)
    {
      bytes[index] = (byte)(value >> 8);
      bytes[index + 1] = (byte)value;
    }

    private static byte[] ReadExactly(Stream stream, int count)
    {
      byte[] bytes = new byte[count];
      for (int read = 0, n; read < count; read += n)
      {
        n = stream.Read(bytes, read, count - read);
        if (n <= 0)
        {
          return null;
        }
      }
      return bytes;
    }
  }
}
