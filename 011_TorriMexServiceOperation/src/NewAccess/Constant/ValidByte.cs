/*
 * Marker bytes that the loaders compare with a slot's first byte to tell a filled record or
 * password block from an empty one.
 */
namespace TorriMex.ServiceOperation.NewAccess.Constant
{
    public class ValidByte
    {
        public const byte Pri = 0xa2;
        public const byte EVENT = 0xa1;
        public const byte SCHEDULE = 0xa5;
        public const byte HOLIDAY = 0xa4;
        public const byte TIME = 0xa3;
        public const byte COMBO = 0xa8;
        public const byte PUB_PWD = 0xa6;
        public const byte FORCE_PWD = 0xa7;
    }
}
