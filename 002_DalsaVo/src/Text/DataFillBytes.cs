/*
 * Copies unsigned integers and date fields into a caller's byte array at an offset, which must
 * leave 2, 4 or 6 bytes of room.
 */
using System;
using System.Text;

namespace DalsaVo.Text
{
    public class DataFillBytes
    {
        public static void fillUShort(byte[] res, ushort data, int start)
        {
            // GetBytes uses the host byte order, so on little-endian machines the low byte goes to
            // start.
            byte[] temp = BitConverter.GetBytes(data);
            res[start + 0] = temp[0];
            res[start + 1] = temp[1];
        }

        public static void fillUInt(byte[] res, uint data, int start)
        {
            byte[] temp = BitConverter.GetBytes(data);
            res[start + 0] = temp[0];
            res[start + 1] = temp[1];
            res[start + 2] = temp[2];
            res[start + 3] = temp[3];
        }

        public static void fillDateTime(byte[] res, DateTime date, int start)
        {
            // Each decimal value is reparsed as hex, giving packed BCD: year 23 becomes 0x23, so
            // only two-digit values fit.
            res[start + 0] = Convert.ToByte((date.Year - 2000).ToString(), 16);
            res[start + 1] = Convert.ToByte(date.Month.ToString(), 16);
            res[start + 2] = Convert.ToByte(date.Day.ToString(), 16);
            res[start + 3] = Convert.ToByte(date.Hour.ToString(), 16);
            res[start + 4] = Convert.ToByte(date.Minute.ToString(), 16);
            res[start + 5] = Convert.ToByte(date.Second.ToString(), 16);
        }

    }
}
