using System;
using Garlevik.Lrrp.Exceptions;

namespace Garlevik.Lrrp
{
    internal static class Util
    {
        /// <summary>
        /// resaltar un valor de los bits de un bytes
        /// </summary>
        /// <param name="octet">el valor del byte </param>
        /// <param name="bitLeft">bit izquierdo</param>
        /// <param name="bitRight">bit derecha</param>
        public static byte BitField(byte octet, int bitLeft, int bitRight)
        {
            if (bitLeft > 7 || bitLeft < 0)
            {
                throw new LrrpInvalidParameterException();
            }
            if (bitRight < 0 || bitRight > 7)
            {
                throw new LrrpInvalidParameterException();
            }
            // The byte is widened to two bytes only so BitArray can index it; bits 0..7 hold the
            // octet, lowest first.
            var bits = new System.Collections.BitArray(BitConverter.GetBytes((Int16)octet));
            byte value = 0;
            // Walks from bitLeft down to bitRight, so bitLeft must not be below bitRight or the
            // result is 0. Example: 0xB5 with (6,0) gives 0x35, with (7,7) gives 1.
            for (int indexSum = bitLeft; indexSum >= bitRight; indexSum--)
            {
                if (bits[indexSum])
                {
                    value = (byte)(value + (byte)(Math.Pow(2, indexSum)));
                }
            }
            // Shifts the kept bits down so the field's lowest bit becomes bit 0.
            return (byte)(value >> bitRight);
        }

        /// <summary>
        /// Convertir un valor en bytes a variable unsigned de entero
        /// </summary>
        /// <param name="buf">Información en bytes</param>
        /// <param name="index">indice del buffer</param>
        /// <param name="value">Salida del valor en formato entero</param>
        /// <returns>La longitud del buffer que toma el valor</returns>
        public static UInt32 UintvarToUint(byte[] buf, UInt32 index, out UInt64 value)
        {
            value = 0;
            UInt32 length = 0;
            UInt32 i = 0;
            do
            {
                value = value << 7 | BitField(buf[index], 6, 0);
                i++;
            }
            while (BitField(buf[index++], 7, 7) == 1 && ++length < 5);
            return i;
        }

        /// <summary>
        /// Like UintvarToUint, but bit 6 of the first byte is the sign, so that byte carries only 6
        /// value bits; at most 4 bytes are read.
        /// </summary>
        public static UInt32 SintvarToInt(byte[] buf, UInt32 index, out Int32 value)
        {
            value = 0;
            UInt32 length = 0;
            bool negative = false;
            Int32 firstRangeBit = 6;
            UInt32 i = 0;
            do
            {
                if (length == 0)
                {
                    negative = BitField(buf[index], 6, 6) == 1;
                    firstRangeBit = 5;
                }
                else
                {
                    firstRangeBit = 6;
                }
                value = value << 7 | BitField(buf[index], firstRangeBit, 0);
                i++;

            }
            while (BitField(buf[index++], 7, 7) == 1 && ++length < 4);
            if (negative)
            {
                // The value is stored as magnitude plus sign bit, not two's complement, so it is
                // negated here.
                value = value * -1;
            }
            return i;
        }

        /// <summary>
        /// Reads an integer part and then a fraction part, both uintvars. The fraction is divided
        /// by 128 to the power of its byte count: a one-byte fraction 0x40 adds 64/128 = 0.5.
        /// </summary>
        public static UInt32 UfloatvarToFloat(byte[] buf, UInt32 index, out float value)
        {
            value = 0;
            UInt64 value1 = 0;
            UInt64 value2 = 0;
            UInt32 totalBytes = UintvarToUint(buf, index, out value1);
            UInt32 multiplier = UintvarToUint(buf, index + totalBytes, out value2);
            totalBytes = totalBytes + multiplier;
            value = (float)value1 + (float)value2 / (float)Math.Pow(128d, multiplier);
            return totalBytes;
        }
        public static UInt32 SfloatvarToFloat(byte[] buf, UInt32 index, out float value)
        {
            value = 0;
            Int32 value1 = 0;
            UInt64 value2 = 0;
            UInt32 totalBytes = SintvarToInt(buf, index, out value1);
            UInt32 multiplier = UintvarToUint(buf, index + totalBytes, out value2);
            totalBytes = totalBytes + multiplier;
            // The fraction is added to the magnitude and the sign, bit 6 of the first byte,
            // reapplied afterwards, so -3 with fraction 0.5 gives -3.5, not -2.5, and -0 with
            // fraction 0.5 gives -0.5.
            value = Math.Abs((float)value1) + (float)value2 / (float)Math.Pow(128d, multiplier);
            value = value * (BitField(buf[index], 6, 6) == 1 ? -1 : 1);
            return totalBytes;
        }
    }
}
