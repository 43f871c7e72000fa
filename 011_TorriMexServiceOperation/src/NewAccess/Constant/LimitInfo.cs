/*
 * Fixed slot counts and per-record byte sizes for the access and event files. Count times length
 * gives each section's size, for example 200 × 64 = 12800 and 16 × 32 = 512.
 */
namespace TorriMex.ServiceOperation.NewAccess.Constant
{
    public class LimitInfo
    {
        public const int MAX_TIMEGROUP = 16;
        public const int MAX_HOLIDAY = 4;
        public const int MAX_SCHEDULE = 128;
        public const int MAX_HOLIDAY_ITEM = 64;
        public const int MAX_PRIINFO = 200;
        public const int MAX_COMBO = 16;
        public const int MAX_EVENT = 100008;

        public const int PRI_LENGTH = 64;
        public const int TIME_LENGTH = 32;
        public const int SCH_LENGTH = 16;
        public const int HOLIDAY_LEN = 512;
        public const int COMBO_LEN = 256;
        public const int EVENT_LEN = 32;
    }
}
