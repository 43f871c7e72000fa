/*
 * Holds shared display formats, Chinese validation messages and small conversions between
 * DateTime, text and int values.
 */
using System;
using System.Globalization;

namespace DalsaVo
{
    /// <summary>
    /// Shared formats, checks and messages. Stored times are longs whose hex digits spell
    /// yyyyMMddHHmmss.
    /// </summary>
    public static class CommonHandler
    {
        public static string standerTime = "yyyy-MM-dd HH:mm:ss";

        public static string RegularLettersError = "只能由汉字、字母、数字和下划线组成";

        public static string NumericOnlyError = "只能由数字组成";

        public static string LettersLengthEroor = "长度超出范围";

        public static long DateTimeTolong(DateTime time)
        {
            // The 14 decimal digits are read as base 16, so the long's hex form spells the date
            // again; 14 hex digits need 56 bits, which fits in Int64.
            return Convert.ToInt64(time.ToString("yyyyMMddHHmmss"), 16);
        }

        public static DateTime longToDateTime(string hex)
        {
            // Expects the hex digits of a stored long, for example from ToString("X"), which are
            // the date text itself; any other text throws FormatException.
            return DateTime.ParseExact(hex, "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
        }

        public static DateTime stringToDate(string text)
        {
            return DateTime.ParseExact(text, "yyyyMMdd", CultureInfo.InvariantCulture);
        }

        public static bool intToBool(int value)
        {
            return value != 0;
        }

        public static bool checkLetterLength(string text, int length)
        {
            // True means the text is longer than the limit, that is, the check failed.
            return text.Length > length;
        }
    }
}
