/*
 * Packs bit fields, low bits first, into the array given by UpdateBuffer through a 32-bit
 * accumulator that spills each full byte at pos. WriteUInt16 and WriteBytes write at pos directly,
 * so pending bits must be flushed first to keep the output in order.
 */
using System;

namespace Unity.IO.Compression
{
    /// <summary>
    /// Writes bits, least significant first as deflate orders them, and whole bytes into an output array.
    /// </summary>
    internal class OutputBuffer
    {
        private byte[] byteBuffer;
        private int pos;
        private uint bitBuf;
        private int bitCount;

        internal void UpdateBuffer(byte[] output)
        {
            byteBuffer = output;
            pos = 0;
        }

        internal int BytesWritten { get { return pos; } }

        internal int FreeBytes { get { return byteBuffer.Length - pos; } }

        internal int BitsInBuffer { get { return bitCount; } }

        internal void WriteBits(int n, uint bits)
        {
            // For example, with 3 bits pending, WriteBits(5, x) shifts x left by 3, reaches 8 bits
            // and writes one byte.
            bitBuf |= bits << bitCount;
            bitCount += n;
            while (bitCount >= 8)
            {
                byteBuffer[pos++] = (byte)bitBuf;
                bitBuf >>= 8;
                bitCount -= 8;
            }
        }

        // Pads the pending bits out to a whole byte.
        internal void FlushBits()
        {
            if (bitCount > 0)
            {
                WriteBits(8 - bitCount, 0);
            }
        }

        internal void WriteUInt16(ushort value)
        {
            // The low byte is written first.
            byteBuffer[pos++] = (byte)value;
            byteBuffer[pos++] = (byte)(value >> 8);
        }

        internal void WriteBytes(byte[] byteArray, int offset, int count)
        {
            Array.Copy(byteArray, offset, byteBuffer, pos, count);
            pos += count;
        }
    }
}
