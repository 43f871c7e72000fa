/*
 * Text encodings for stored and sent data. createMD5 gives an uppercase hex MD5 of UTF-8 text.
 * uuencode splits bytes into lines of up to 45 bytes, each written as a length character and four
 * characters per three bytes. uudecode reverses this line by line and uses the length character to
 * drop padding.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace DalsaVo
{
    public static class EncodeAndDecode
    {
        public static string createMD5(string text)
        {
            // BitConverter gives pairs such as "0A-1B"; removing the dashes leaves 32 uppercase
            // hex digits.
            using (MD5 md5 = MD5.Create())
                return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(text))).Replace("-", "");
        }

        /// <summary>
        /// Uuencoded lines of 45 bytes each (length character first, '`' for zero), ending in '\n',
        /// without begin/end lines.
        /// </summary>
        public static string uuencode(byte[] data)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < data.Length; i += 45)
            {
                int n = Math.Min(45, data.Length - i);
                sb.Append(uuChar(n));
                for (int j = i; j < i + n; j += 3)
                {
                    int b0 = data[j];
                    // A short last group is padded with zero bytes; for example, 46 bytes give a
                    // second line of length 1 that still carries four characters.
                    int b1 = j + 1 < i + n ? data[j + 1] : 0;
                    int b2 = j + 2 < i + n ? data[j + 2] : 0;
                    sb.Append(uuChar(b0 >> 2)).Append(uuChar(((b0 << 4) | (b1 >> 4)) & 0x3F))
                      .Append(uuChar(((b1 << 2) | (b2 >> 6)) & 0x3F)).Append(uuChar(b2 & 0x3F));
                }
                sb.Append('\n');
            }
            return sb.ToString();
        }

        public static byte[] uudecode(string text)
        {
            List<byte> result = new List<byte>();
            foreach (string line in text.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int n = uuValue(line[0]);
                // k counts bytes produced against the line's length n, so the padding bytes of the
                // last group are dropped; i steps over four characters for each three bytes.
                for (int i = 1, k = 0; k < n; i += 4)
                {
                    int c0 = uuValue(line[i]), c1 = uuValue(line[i + 1]), c2 = uuValue(line[i + 2]), c3 = uuValue(line[i + 3]);
                    byte[] three = { (byte)((c0 << 2) | (c1 >> 4)), (byte)((c1 << 4) | (c2 >> 2)), (byte)((c2 << 6) | c3) };
                    for (int m = 0; m < 3 && k < n; m++, k++)
                        result.Add(three[m]);
                }
            }
            return result.ToArray();
        }

        private static char uuChar(int value)
        {
            // Zero becomes '`' (96) rather than a space; uuValue's & 0x3F turns both '`' and ' '
            // back into 0.
            return value == 0 ? '`' : (char)(value + 32);
        }

        private static int uuValue(char c)
        {
            return (c - 32) & 0x3F;
        }
    }
}
