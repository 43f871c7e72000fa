/*
 * Constant display suffixes that list which reader kinds go with ID card, IC card and fingerprint
 * doors.
 */
namespace TorriMex.ServiceOperation.Device
{
    public class ConstReaderName
    {
       public const string IDName = "--ID卡";

        public const string ICName = "--IC卡门禁机、嵌入式IC卡(联动门)";
        public const string finger1 = "--嵌入式IC卡(加钞间)、嵌入式指纹、指纹机 、三合一读卡器";
        public const string finger2 = "--嵌入式IC卡(加钞间)、嵌入式指纹、指纹机";

        
    }
}
