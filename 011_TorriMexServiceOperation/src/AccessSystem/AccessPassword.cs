/*
 * Holds the public and duress passwords of one access controller, five of each, plus a
 * fingerprint-password flag. fillData loads them from a database row: columns ps1 to ps5 feed the
 * public passwords, bp1 to bp5 the duress ones, and pt the flag. CopyPassword moves all of these
 * values between two instances and leaves controller alone.
 */
using DalsaVo;
using TorriMex.ServiceOperation.Device;
using System.Data;

namespace TorriMex.ServiceOperation.AccessSystem
{
    /// <summary>
    /// 公共密码信息
    /// </summary>
    public class AccessPassword : IFillData
    {
        /// <summary>
        /// 控制器，他id唯一，indexid对控制器无意义
        /// </summary>
        public Device.Device controller { get; set; }
        /// <summary>
        /// 是否指纹密码
        /// </summary>
        public bool bFingerPassword { get; set; }
        /// <summary>
        /// 公共密码1
        /// </summary>
        public string publicPassword1 { get; set; }
        /// <summary>
        /// 公共密码2
        /// </summary>
        public string publicPassword2 { get; set; }
        /// <summary>
        /// 公共密码3
        /// </summary>
        public string publicPassword3 { get; set; }
        /// <summary>
        /// 公共密码4
        /// </summary>
        public string publicPassword4 { get; set; }

        /// <summary>
        /// 公共密码5
        /// </summary>
        public string publicPassword5 { get; set; }

        /// <summary>
        /// 胁迫密码1
        /// </summary>
        public string forcePassword1 { get; set; }
        /// <summary>
        /// 胁迫密码2
        /// </summary>
        public string forcePassword2 { get; set; }
        /// <summary>
        /// 胁迫密码3
        /// </summary>
        public string forcePassword3 { get; set; }
        /// <summary>
        /// 胁迫密码4
        /// </summary>
        public string forcePassword4 { get; set; }
        /// <summary>
        /// 胁迫密码5
        /// </summary>
        public string forcePassword5 { get; set; }

        /// <summary>
        /// 拷贝密码
        /// </summary>
        /// <param name="src">目标密码</param>
        /// <returns></returns>
        public bool CopyPassword(AccessPassword src)
        {
            // A null source returns false and leaves every field of this instance as it was.
            // Otherwise all eleven values are copied and true is returned.
            if (src == null)
                return false;
            this.bFingerPassword = src.bFingerPassword;
            this.publicPassword1 = src.publicPassword1;
            this.publicPassword2 = src.publicPassword2;
            this.publicPassword3 = src.publicPassword3;
            this.publicPassword4 = src.publicPassword4;
            this.publicPassword5 = src.publicPassword5;

            this.forcePassword1 = src.forcePassword1;
            this.forcePassword2 = src.forcePassword2;
            this.forcePassword3 = src.forcePassword3;
            this.forcePassword4 = src.forcePassword4;
            this.forcePassword5 = src.forcePassword5;
            return true;
        }

        /// <summary>
        /// Each column overwrites its property only when its text is non-empty. A blank or DBNull
        /// cell, whose ToString is empty, keeps whatever value the property already had, which is
        /// null on a fresh instance. The column names are fixed: a row lacking any of them makes
        /// the indexer throw before the remaining properties are set.
        /// </summary>
        public void fillData(DataRow row)
        {
            if (!string.IsNullOrEmpty(row["ps1"].ToString()))
                publicPassword1 = row["ps1"].ToString();
            if (!string.IsNullOrEmpty(row["ps2"].ToString()))
                publicPassword2 = row["ps2"].ToString();
            if (!string.IsNullOrEmpty(row["ps3"].ToString()))
                publicPassword3 = row["ps3"].ToString();
            if (!string.IsNullOrEmpty(row["ps4"].ToString()))
                publicPassword4 = row["ps4"].ToString();
            if (!string.IsNullOrEmpty(row["ps5"].ToString()))
                publicPassword5 = row["ps5"].ToString();


            if (!string.IsNullOrEmpty(row["bp1"].ToString()))
                forcePassword1 = row["bp1"].ToString();
            if (!string.IsNullOrEmpty(row["bp2"].ToString()))
                forcePassword2 = row["bp2"].ToString();
            if (!string.IsNullOrEmpty(row["bp3"].ToString()))
                forcePassword3 = row["bp3"].ToString();
            if (!string.IsNullOrEmpty(row["bp4"].ToString()))
                forcePassword4 = row["bp4"].ToString();
            if (!string.IsNullOrEmpty(row["bp5"].ToString()))
                forcePassword5 = row["bp5"].ToString();

            // The pt text must be an integer, because int.Parse throws on anything else. The
            // number is then handed to CommonHandler.intToBool to set the fingerprint flag.
            if (!string.IsNullOrEmpty(row["pt"].ToString()))
                bFingerPassword = CommonHandler.intToBool(int.Parse(row["pt"].ToString()));
        }
    }
}
