namespace DalsaVo
{
    public static class BitConverterExtend
    {
        /// <summary>
        /// Four bytes from start, big-endian (network order).
        /// </summary>
        public static uint ToUInt32_ByNetworkBytes(byte[] data, int start)
        {
            return ((uint)data[start] << 24) | ((uint)data[start + 1] << 16) | ((uint)data[start + 2] << 8) | data[start + 3];
        }
    }
}
