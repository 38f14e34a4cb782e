using System;

namespace Unity.IO.Compression
{
    /// <summary>
    /// Writes deflate stored blocks: a three-bit header, byte alignment, LEN and NLEN, then raw
    /// bytes.
    /// </summary>
    internal class CopyEncoder
    {
        // 1 bit is BFINAL, 2 bits is BTYPE, then 0-7 bits of padding
        // LEN and NLEN, each 16 bits
        // 40 bits in all, aligned to byte boundary
        private const int PaddingSize = 5;

        // This is the maximum amount that the encoder can emit as a single 'block',
        // including block header information.  Len and NLen are
        // 16 bit fields, and store the Length and 1's complement of Length respectively.
        private const int MaxUncompressedBlockSize = 65536;

        public CopyEncoder()
        {
        }

        #region Package Methods

        // Emits a set of stored/uncompressed blocks.
        // Parameters:
        //   input: Input Buffer
        //   output: output Buffer
        //   isFinal: If this is the last set of input blocks, and the caller wishes
        //            to close the block on emit.
        public void GetBlock(DeflateInput input, OutputBuffer output, bool isFinal)
        {
            int length = 0;

            if (input != null)
            {
                // Caps length so the header, padding and bits still in the buffer fit into the
                // free output space.
                length = Math.Min(input.Count, output.FreeBytes - PaddingSize - output.BitsInBuffer);

                // Caps the data so header and data together stay within MaxUncompressedBlockSize,
                // keeping the length within 16 bits.
                if (length >= MaxUncompressedBlockSize - PaddingSize)
                {
                    length = MaxUncompressedBlockSize - PaddingSize;
                }
            }

            if (isFinal)
            {
                // Three bits: BFINAL set, BTYPE 00 for stored.
                output.WriteBits(3, 1);
            }
            else
            {
                output.WriteBits(3, 0);
            }

            // Stored block lengths must start on a byte boundary, so pending bits are padded out
            // first.
            output.FlushBits();

            // A null input still writes a zero-length block, usable as a flush or end marker.
            WriteLenNLen((UInt16)length, output);

            if (input != null && length > 0)
            {
                output.WriteBytes(input.Buffer, input.StartIndex, length);
                // Consuming after writing keeps the input position in step with what was emitted.
                input.ConsumeBytes(length);
            }
        }

        #endregion

        #region Private Methods

        /**
        * Puts a Length, Inverted length pair onto the output window
        * */
        private void WriteLenNLen(UInt16 len, OutputBuffer output)
        {
            output.WriteUInt16(len);
            // NLEN is the ones' complement of LEN; for 5 that gives 0xFFFA.
            UInt16 inv_len = (UInt16)((~(UInt32)len) & 0xffff);
            output.WriteUInt16(inv_len);
        }

        #endregion
    }
}
