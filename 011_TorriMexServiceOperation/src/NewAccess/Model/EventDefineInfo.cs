/*
 * Holds one event definition row; fillData copies the ET, EK, ED and EE columns into the matching
 * properties.
 */
using DalsaVo;
using System.Data;

namespace TorriMex.ServiceOperation.NewAccess.Model
{
    public class EventDefineInfo:IFillData<EventDefineInfo>
    {
        public int et { get; set; }

        public int ek { get; set; }

        public string ed { get; set; }

        public string ee { get; set; }

        public void fillData(DataRow row)
        {
            et = row.intValue("ET");
            ek = row.intValue("EK");
            ed = row.stringValue("ED");
            ee = row.stringValue("EE");
        }
    }
}
