/*
 * Turns a database row into a card-holder report entry, adding card, person and organization
 * fields to the inherited event report data. The columns read are fixed: ec, num, nm, cp and dpt.
 */
using System.Data;
using DalsaVo;
using TorriMex.Basic;
using TorriMex.ServiceOperation.AccessSystem;

namespace TorriMex.ServiceOperation.Report
{
    public class CardHolderReportInfo : EventReportInfo, IFillData
    {
        #region IFillData接口

        public string cardId { get; set; }

        public string name { get; set; }

        public string employeeId { get; set; }

        public string company { get; set; }

        public string department { get; set; }

        public virtual void fillData(DataRow row)
        {
            long id = 0;
            // An empty ec value leaves id at 0, so that row gets the fixed label.
            if (!string.IsNullOrEmpty(row[@"ec"].ToString()))
                id = long.Parse(row[@"ec"].ToString());
            // Above fingerID, nonzero bits 32–35 pick a FingerAssign name (for example 3 gives
            // entry 3's name) and zero bits keep the plain decimal id; otherwise the fixed label
            // is used.
            cardId = id > EnvironmentInfo.fingerID
                ? ((id >> 32) & 0x000f) > 0
                    ? ((FingerAssign)((id >> 32) & 0x000f)).GetName()
                    : id.ToString()
                : @"三合一";
            employeeId = row["num"].ToString();
            name = row["nm"].ToString();
            company = row["cp"].ToString();
            department = row["dpt"].ToString();
        }

        #endregion
    }
}
