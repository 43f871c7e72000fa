namespace DalsaVo
{
    /// <summary>
    /// CRC-32 (IEEE 802.3, reflected polynomial 0xEDB88320).
    /// </summary>
    public static class CRC32
    {
        private static readonly uint[] table = createTable();

        public static uint GetCRC32Str(byte[] data, int offset, int count)
        {
            uint crc = 0xFFFFFFFF;
            for (int i = offset; i < offset + count; i++)
                crc = table[(crc ^ data[i]) & 0xFF] ^ (crc >> 8);
            return ~crc;
        }

        /// <summary>
        /// Writes the CRC of all bytes but the last four into the last four, little-endian.
        /// </summary>
        public static void fillCheckSum(byte[] data)
        {
            uint crc = GetCRC32Str(data, 0, data.Length - 4);
            for (int i = 0; i < 4; i++)
                data[data.Length - 4 + i] = (byte)(crc >> (8 * i));
        }

        private static uint[] createTable()
        {
            uint[] t = new uint[256];
            for (uint n = 0; n < 256; n++)
            {
                uint c = n;
                for (int k = 0; k < 8; k++)
                    c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
                t[n] = c;
            }
            return t;
        }
    }
}
