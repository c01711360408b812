/*
 * Computes the MD5 digest of a string's UTF-8 bytes by hand. The static constructor fills the
 * sine-derived table K once, before first use. GetMd5String pads the input to whole 64-byte blocks
 * and folds each block into four state words over 64 steps, using K and the rotation table S. It
 * then prints the four state words as 32 lowercase hex digits, low byte first.
 */
using System;
using System.Text;

namespace Ads
{
    /// <summary>
    /// MD5 摘要（Windows Phone 没有 MD5 类，按 RFC 1321 自行计算）
    /// </summary>
    public class MD5Helper
    {
        static readonly int[] S = {
            7, 12, 17, 22, 7, 12, 17, 22, 7, 12, 17, 22, 7, 12, 17, 22,
            5, 9, 14, 20, 5, 9, 14, 20, 5, 9, 14, 20, 5, 9, 14, 20,
            4, 11, 16, 23, 4, 11, 16, 23, 4, 11, 16, 23, 4, 11, 16, 23,
            6, 10, 15, 21, 6, 10, 15, 21, 6, 10, 15, 21, 6, 10, 15, 21 };

        static readonly uint[] K = new uint[64];

        static MD5Helper()
        {
            for (int i = 0; i < 64; i++)
                K[i] = (uint)(long)Math.Floor(Math.Abs(Math.Sin(i + 1)) * 4294967296.0);
        }

        /// <summary>
        /// 字符串 UTF-8 字节的 MD5，32 位小写十六进制
        /// </summary>
        public static string GetMd5String(string str)
        {
            byte[] input = Encoding.UTF8.GetBytes(str);
            // 补位：0x80，若干 0，最后 8 字节为位长度（小端）
            int length = ((input.Length + 8) / 64 + 1) * 64;
            // The length rounds up so that the 0x80 byte and the 8-byte length always fit. For
            // example, 55 input bytes give 64, while 56 give 128 because 56 + 1 + 8 overflows one
            // block.
            byte[] msg = new byte[length];
            Array.Copy(input, msg, input.Length);
            msg[input.Length] = 0x80;
            ulong bits = (ulong)input.Length * 8;
            for (int i = 0; i < 8; i++)
                msg[length - 8 + i] = (byte)(bits >> (8 * i));

            uint a0 = 0x67452301, b0 = 0xefcdab89, c0 = 0x98badcfe, d0 = 0x10325476;
            uint[] m = new uint[16];
            for (int block = 0; block < length; block += 64)
            {
                for (int i = 0; i < 16; i++)
                {
                    int j = block + i * 4;
                    // Each block is read as 16 words, with the first byte of every four as the low
                    // byte.
                    m[i] = (uint)(msg[j] | msg[j + 1] << 8 | msg[j + 2] << 16 | msg[j + 3] << 24);
                }
                uint a = a0, b = b0, c = c0, d = d0;
                for (int i = 0; i < 64; i++)
                {
                    uint f;
                    int g;
                    // Each group of 16 steps uses its own mixing function and its own order for
                    // picking message words. For example, at step 17 the second group picks g =
                    // (5*17+1) % 16 = 6.
                    if (i < 16) { f = (b & c) | (~b & d); g = i; }
                    else if (i < 32) { f = (d & b) | (~d & c); g = (5 * i + 1) % 16; }
                    else if (i < 48) { f = b ^ c ^ d; g = (3 * i + 5) % 16; }
                    else { f = c ^ (b | ~d); g = (7 * i) % 16; }
                    uint sum = a + f + K[i] + m[g];
                    // The four words shift along one place each step: a takes d, d takes c, c
                    // takes b, and the new b is the old b plus the rotated sum.
                    a = d;
                    d = c;
                    c = b;
                    b = b + ((sum << S[i]) | (sum >> (32 - S[i])));
                }
                // Adding the block's result to the running state chains the blocks, so each block
                // depends on all the earlier ones.
                a0 += a; b0 += b; c0 += c; d0 += d;
            }

            StringBuilder sb = new StringBuilder();
            // Each word is written low byte first, giving 4 words × 4 bytes × 2 hex digits = 32
            // characters.
            foreach (uint v in new uint[] { a0, b0, c0, d0 })
                for (int i = 0; i < 4; i++)
                    sb.Append(((byte)(v >> (8 * i))).ToString("x2"));
            return sb.ToString();
        }
    }
}
