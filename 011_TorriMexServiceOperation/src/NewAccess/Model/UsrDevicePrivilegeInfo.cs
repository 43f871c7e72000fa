/*
 * Maps one user-device privilege row onto four fields; state starts at 1 for objects built in
 * code, and fillData replaces it with the row's value.
 */
using DalsaVo;
using System.Data;

namespace TorriMex.ServiceOperation.NewAccess.Model
{
    public class UsrDevicePrivilegeInfo : IFillData<UsrDevicePrivilegeInfo>
    {
        public int udi { get; set; }
        public byte UsrID { get; set; }
        public int di { get; set; }
        public byte state { get; set; } = 1;
        public void fillData(DataRow row)
        {
            udi = row.intValue("udi");
            UsrID = row.byteValue("USRID");
            di = row.intValue("di");
            state = row.byteValue("state");
        }
    }
}
