/*
 * Computes seeded 32-bit xxHash-style hashes of byte arrays, uint arrays, int arrays and a single
 * int. Each method starts either four striped accumulators or a seed-based value, adds the input
 * length in bytes, absorbs the rest in 4-byte steps and then single bytes, and ends with the same
 * shift-xor-multiply mixing. The Round overloads and RotateLeft hold the shared mixing steps.
 * HashUInts, HashInts and HashInt agree on the same bit patterns, and HashBytes matches them on
 * little-endian machines when given those values' bytes.
 */
using System;

namespace WelteLor.MathHelper
{
    /// <summary>
    /// Adaptation of the xxHash algorithm.
    /// </summary>
    public class XXHash : HashFunc
    {
        #region Variables

        /// <summary>
        /// Stored as uint; a negative Seed keeps its bit pattern, so -1 becomes 4294967295.
        /// </summary>
        private uint seed;

        private const uint PRIME_1 = 2654435761U;
        private const uint PRIME_2 = 2246822519U;
        private const uint PRIME_3 = 3266489917U;
        private const uint PRIME_4 = 668265263U;
        private const uint PRIME_5 = 374761393U;

        #endregion

        #region --- Constructor ---

        public XXHash(int Seed)
        {
            this.seed = (uint)Seed;
        }

        #endregion

        #region --- Hashing functions ---

        /// <summary>
        /// Takes an array of bytes
        /// </summary>
        public UInt32 HashBytes(byte[] buf)
        {
            // unchecked lets every addition and multiplication wrap modulo 2^32 even where
            // overflow checking is enabled.
            unchecked
            {
                UInt32 h32;
                int index = 0;
                int len = buf.Length;

                // Inputs of 16 bytes or more go through 16-byte stripes, one 4-byte word per
                // accumulator; the do-while runs while a whole stripe remains, so 20 bytes take
                // one stripe and leave 4 bytes for the word loop.
                if (len >= 16)/* at least 16 bytes of data */
                {
                    int limit = len - 16;
                    UInt32 v1 = seed + PRIME_1 + PRIME_2;
                    UInt32 v2 = seed + PRIME_2;
                    UInt32 v3 = seed + 0;
                    // Wraps below zero: with seed 0, v4 is 4294967296 - 2654435761 = 1640531535.
                    UInt32 v4 = seed - PRIME_1;

                    do
                    {
                        v1 = Round(v1, buf, index);
                        index += 4;
                        v2 = Round(v2, buf, index);
                        index += 4;
                        v3 = Round(v3, buf, index);
                        index += 4;
                        v4 = Round(v4, buf, index);
                        index += 4;
                    } while (index <= limit);

                    h32 = RotateLeft(v1, 1) + RotateLeft(v2, 7) + RotateLeft(v3, 12) + RotateLeft(v4, 18);/* add some rotation */
                }
                else h32 = seed + PRIME_5;/* default init, mixed with seed */

                // The length is added in bytes; HashUInts and HashInts add len * 4, so every
                // overload counts its input in bytes.
                h32 += (UInt32)len;/* add input length */

                /* hash over remaining 32 bits, by block */
                for (; index <= len - 4; index += 4)
                {
                    // BitConverter reads in the machine's byte order, so on big-endian hardware
                    // the same bytes give a different hash.
                    h32 += BitConverter.ToUInt32(buf, index) * PRIME_3;
                    h32 = RotateLeft(h32, 17) * PRIME_4;
                }

                /* hash over remaining bytes */
                for (; index < len; ++index)
                {
                    // At most 3 bytes are left after the word loop, and each is absorbed on its
                    // own with PRIME_5 and an 11-bit rotation.
                    h32 += buf[index] * PRIME_5;
                    h32 = RotateLeft(h32, 11) * PRIME_1;
                }

                h32 ^= h32 >> 15;/* avalanche uint32 */
                h32 *= PRIME_2;
                h32 ^= h32 >> 13;
                h32 *= PRIME_3;
                h32 ^= h32 >> 16;

                return h32;
            }
        }

        public UInt32 HashUInts(params UInt32[] buf)
        {
            unchecked
            {
                UInt32 h32;
                int index = 0;
                int len = buf.Length;

                // Here len counts uint values, so 4 values make one 16-byte stripe, and the loop
                // keeps going while at least 4 values remain.
                if (len >= 4)/* at least 16 bytes of data */
                {
                    int limit = len - 4;
                    UInt32 v1 = seed + PRIME_1 + PRIME_2;
                    UInt32 v2 = seed + PRIME_2;
                    UInt32 v3 = seed + 0;
                    UInt32 v4 = seed - PRIME_1;

                    do
                    {
                        v1 = Round(v1, buf[index]);
                        ++index;
                        v2 = Round(v2, buf[index]);
                        ++index;
                        v3 = Round(v3, buf[index]);
                        ++index;
                        v4 = Round(v4, buf[index]);
                        ++index;
                    } while (index <= limit);

                    h32 = RotateLeft(v1, 1) + RotateLeft(v2, 7) + RotateLeft(v3, 12) + RotateLeft(v4, 18);/* add some rotation */
                }
                else h32 = seed + PRIME_5;/* default init, mixed with seed */

                h32 += (UInt32)(len * 4);/* add input length */

                /* hash over remaining 32 bits, by block */
                for (; index < len; ++index)
                {
                    h32 += buf[index] * PRIME_3;
                    h32 = RotateLeft(h32, 17) * PRIME_4;
                }

                h32 ^= h32 >> 15;/* avalanche uint32 */
                h32 *= PRIME_2;
                h32 ^= h32 >> 13;
                h32 *= PRIME_3;
                h32 ^= h32 >> 16;

                return h32;
            }
        }

        override public UInt32 HashInts(params Int32[] buf)
        {
            unchecked
            {
                UInt32 h32;
                int index = 0;
                int len = buf.Length;

                if (len >= 4)/* at least 16 bytes of data */
                {
                    int limit = len - 4;
                    UInt32 v1 = seed + PRIME_1 + PRIME_2;
                    UInt32 v2 = seed + PRIME_2;
                    UInt32 v3 = seed + 0;
                    UInt32 v4 = seed - PRIME_1;

                    do
                    {
                        v1 = Round(v1, (UInt32)buf[index]);
                        ++index;
                        v2 = Round(v2, (UInt32)buf[index]);
                        ++index;
                        v3 = Round(v3, (UInt32)buf[index]);
                        ++index;
                        v4 = Round(v4, (UInt32)buf[index]);
                        ++index;
                    } while (index <= limit);

                    h32 = RotateLeft(v1, 1) + RotateLeft(v2, 7) + RotateLeft(v3, 12) + RotateLeft(v4, 18);/* add some rotation */
                }
                else h32 = seed + PRIME_5;/* default init, mixed with seed */

                h32 += (UInt32)(len * 4);/* add input length */

                /* hash over remaining 32 bits, by block */
                for (; index < len; ++index)
                {
                    // An int times a uint is computed as long; the cast keeps its low 32 bits,
                    // which equal the wrapped uint product, so negative ints hash like their uint
                    // bit patterns.
                    h32 += (UInt32)(buf[index] * PRIME_3);
                    h32 = RotateLeft(h32, 17) * PRIME_4;
                }

                h32 ^= h32 >> 15;/* avalanche uint32 */
                h32 *= PRIME_2;
                h32 ^= h32 >> 13;
                h32 *= PRIME_3;
                h32 ^= h32 >> 16;

                return h32;
            }
        }

        override public UInt32 HashInt(Int32 buf)
        {
            unchecked
            {
                UInt32 h32;

                {
                    // Same as HashInts with one element: seed + PRIME_5, plus 4 for the byte
                    // length, then one block step, with no array or loops.
                    h32 = RotateLeft(seed + PRIME_5 + 4 + (UInt32)buf * PRIME_3, 17) * PRIME_4;
                }

                UInt32 c = (h32 ^ h32 >> 15) * PRIME_2;
                UInt32 d = (c ^ c >> 13) * PRIME_3;
                UInt32 e = d ^ d >> 16;

                return e;
            }
        }

        #endregion

        #region --- Math ---

        /// <summary>
        /// Reads the 4-byte word at index; the stripe loop only calls this while index + 4 stays
        /// within the buffer.
        /// </summary>
        static private UInt32 Round(UInt32 hash, byte[] buf, int index)
        {
            UInt32 val = BitConverter.ToUInt32(buf, index);
            hash += val * PRIME_2;
            hash = RotateLeft(hash, 13);
            hash *= PRIME_1;
            return hash;
        }

        static private UInt32 Round(UInt32 hash, UInt32 input)
        {
            hash += input * PRIME_2;
            hash = RotateLeft(hash, 13);
            hash *= PRIME_1;
            return hash;
        }

        /// <summary>
        /// Callers pass only counts from 1 to 18, so both shift amounts stay within 0 to 31.
        /// </summary>
        static private UInt32 RotateLeft(UInt32 value, int count)
        {
            return (value << count) | (value >> (32 - count));
        }

        #endregion
    }
}
