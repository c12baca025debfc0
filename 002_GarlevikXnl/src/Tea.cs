/*
 * Encrypts one 8-byte block with TEA. The XNL connection uses it to answer the radio's
 * authentication seed with the shared key and delta; there is no decryption.
 */
namespace Garlevik.Xnl
{
  /// <summary>
  /// TEA block cipher: 32 rounds on one 64-bit block with a 128-bit key, words big-endian.
  /// </summary>
  internal static class Tea
  {
    /// <summary>
    /// The block needs at least 8 bytes and the key at least 16, or Word throws
    /// IndexOutOfRangeException.
    /// </summary>
    internal static byte[] Encrypt(byte[] block, byte[] key, uint delta)
    {
      uint v0 = Word(block, 0), v1 = Word(block, 4), sum = 0;
      uint k0 = Word(key, 0), k1 = Word(key, 4), k2 = Word(key, 8), k3 = Word(key, 12);
      for (int round = 0; round < 32; round++)
      {
        // After 32 rounds, sum is 32 times delta; the uint arithmetic wraps modulo 2^32 in the
        // default unchecked context.
        sum += delta;
        v0 += ((v1 << 4) + k0) ^ (v1 + sum) ^ ((v1 >> 5) + k1);
        v1 += ((v0 << 4) + k2) ^ (v0 + sum) ^ ((v0 >> 5) + k3);
      }
      byte[] result = new byte[8];
      for (int i = 0; i < 4; i++)
      {
        result[i] = (byte)(v0 >> (24 - 8 * i));
        result[i + 4] = (byte)(v1 >> (24 - 8 * i));
      }
      return result;
    }

    private static uint Word(byte[] bytes, int index)
    {
      return (uint)(bytes[index] << 24 | bytes[index + 1] << 16 | bytes[index + 2] << 8 | bytes[index + 3]);
    }
  }
}
