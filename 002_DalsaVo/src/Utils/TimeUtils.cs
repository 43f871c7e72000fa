/*
 * Converts between local DateTime values and millisecond counts since the Unix epoch taken in
 * local time, as numbers or strings.
 */
using System;
using System.Net.Sockets;
namespace DalsaVo.Utils
{
    public class TimeUtils
    {
        public static string GetUnixTimeString(DateTime time)
        {
            return GetUnixTime(time).ToString();
        }

        public static long GetUnixTime(DateTime time)
        {
            DateTime dt1970 = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1, 0, 0, 0, 0));
            // Ticks are 100 ns, so dividing by 10000 gives milliseconds.
            long lTime = (time.Ticks - dt1970.Ticks) / 10000;
            return lTime;
        }

        public static DateTime GetDateTimeFromUnix(string timeSpan)
        {
            DateTime dt1970 = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
            // Appending four zeros multiplies milliseconds by 10000 to get ticks: "1500" becomes
            // 15000000 ticks, which is 1.5 s.
            long lTime = long.Parse(timeSpan + "0000");
            TimeSpan toNow = new TimeSpan(lTime);
            return dt1970.Add(toNow);
        }


        public static string GetDateTimeStringFromUnix(string timeSpan)
        {
            return GetDateTimeFromUnix(timeSpan).ToString(CommonHandler.standerTime);
        }
    }
}
