// Stands in for the ZKTeco FS200 fingerprint reader driver (vendor SDK, not available here).
// It extends Sysania.Device.FingerBase, so it is compiled into Sysania.Device (linked from
// 001_SysaniaDevice/Sysania.Device.csproj). Without the SDK no reader can be opened: Open reports
// false and the capture-based calls report that no reader is connected.
namespace Sysania.Device
{
    public class ZKFS200 : FingerBase
    {
        private string com = "";

        public override void init(string Com)
        {
            com = Com;
        }

        public override bool Open()
        {
            opened = false;
            name = "";
            return opened;
        }

        public override void Close()
        {
            opened = false;
        }

        public override string recordFinger(int userId)
        {
            return "指纹仪未连接:" + com;
        }

        public override int recognize()
        {
            return 0;
        }

        public override byte[] getFingerData(int userId)
        {
            return null;
        }
    }
}
