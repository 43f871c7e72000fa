/*
 * Converts between byte arrays, upper-case hex strings and big-endian integers, and turns an IP
 * address string into a number. The fillBytes overloads write a number through a hex string and
 * HexStringToBytes into a slice of a buffer. ToHex3 and ToHex6 read 3 or 6 bytes back the other
 * way, with the most significant byte first. All members are static and share no state.
 */
using System;
using System.Net;
using System.Net.Sockets;
namespace DalsaVo.Text
{
    public class TextUtils
    {
        public static string ByteArrayToHexString(byte[] data)
        {
            // Converts the whole array. For example {0x0A, 0xFF} gives "0AFF".
            return ByteArrayToHexString(data, data.Length, 0);
        }
        /// <summary>
        /// 将十六进制字符串转换为byte[]数据
        /// </summary>
        /// <param name="InString">6665f7</param>
        /// <returns></returns>
        public static byte[] HexStringToBytes(string InString)
        {
            //总的字符串长度
            int count = InString.Length;
            int count2;

            //一个字节对应转换为两个字符串
            count2 = count / 2;

            int i;
            int j;
            string temp;

            byte[] res = new byte[count2];
            j = 0;

            // Reads two characters per byte. For example "6665f7" gives {0x66, 0x65, 0xF7}. With
            // an odd length, Substring on the last lone character throws.
            for (i = 0; i < count; i += 2)
            {
                temp = InString.Substring(i, 2);

                res[j++] = Convert.ToByte(temp, 16);
            }
            return res;
        }

        public static void fillBytes(byte[] data,int start, int len, short value)
        {
            // Negative values are shown by ToString("X") in two's complement (short -2 is "FFFE").
            // Padding with 'F' keeps the sign, and the last len*2 characters are the low len
            // bytes, big-endian. For example 258 with len 3 gives "000102", so 00 01 02 is
            // written.
            string s = value.ToString("X").PadLeft(len*2, value < 0 ? 'F' : '0');
            s = s.Substring(s.Length - len*2);
            Array.Copy(TextUtils.HexStringToBytes(s), 0, data, start, len);
        }

        public static  void fillBytes(byte[] data, int start, int len, int value)
        {
            // Same as the short overload. For example int -2 with len 2: "FFFFFFFE" cut to "FFFE"
            // writes FF FE.
            string s = value.ToString("X").PadLeft(len*2, value < 0 ? 'F' : '0');
            s = s.Substring(s.Length - len*2);
            Array.Copy(TextUtils.HexStringToBytes(s), 0, data, start, len);
        }

        public static void fillBytes(byte[] data, int start, int len, long value)
        {
            string s = value.ToString("X").PadLeft(len*2, value < 0 ? 'F' : '0');
            s = s.Substring(s.Length - len*2);
            Array.Copy(TextUtils.HexStringToBytes(s), 0, data, start, len);
        }

        public static string ByteArrayToHexString(byte[] in_data, int nlen, int pos)
        {
            string str = "";
            for (int i = 0; i < nlen; i++)
            {
                // Reads nlen bytes starting at pos and appends two upper-case hex digits for each.
                str += in_data[i + pos].ToString("X2");
            }
            return str;
        }

        /// <summary> 
        /// 6字节转长整数
        /// </summary>
        /// <param name="data">byte[] 待转换的字节数组</param>        
        /// <param name="start">int 开始转换的位置</param>
        /// <returns>返回长整数</returns> 
        public static long ToHex6(byte[] data, int start)
        {
            long res = 0;
            // Big-endian: data[start] is the most significant of the six bytes. For example 00 00
            // 00 00 01 02 gives 258.
            res = data[start + 5] + ((long)data[start + 4] << 8) + ((long)data[start + 3] << 16) + ((long)data[start + 2] << 24) + ((long)data[start + 1] << 32) + ((long)data[start + 0] << 40);
            // Formatting as decimal and parsing again returns the same value.
            return long.Parse(Convert.ToString(res, 10));
        }

        public static uint ipToUnint(string ip)
        {
            // IPAddress.Parse throws FormatException on text that is not an address.
            var address = IPAddress.Parse(ip);
            return (uint)address.Address;
        }

        public static int ToHex3(byte[] data, int start)
        {
            try
            {
                // Big-endian 3-byte read. For example 01 02 03 gives 66051.
                return int.Parse(Convert.ToString(data[start + 2] + (data[start + 1] << 8) + (data[start + 0] << 16), 10));
            }
            catch
            {
                // Any exception, such as an index past the end of data, returns 0.
                return 0;
            }
        }
    }
}
