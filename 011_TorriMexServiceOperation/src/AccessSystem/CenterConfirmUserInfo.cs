/*
 * Holds a reviewing person's photo, employee number, card number, name and wi value, plus a
 * display width for the photo. Only fillData fills these, because every setter except image's is
 * private.
 */
using DalsaVo;
using System.Data;



namespace TorriMex.ServiceOperation.AccessSystem
{
    /// <summary>
    /// 复核人员信息
    /// </summary>
    public class CenterConfirmUserInfo : IFillData
    {
        public byte[] image
        {
            get; set;
        }

        /// <summary>
        /// 复核人员员工编号
        /// </summary>
        public int employeeID { get; private set; }
        /// <summary>
        /// 复核人员员工卡号
        /// </summary>
        public long cardNum { get; private set; }
        /// <summary>
        /// 复核人员员工姓名
        /// </summary>
        public string name { get; private set; }
        /// <summary>
        /// 员工权限
        /// </summary>
        public int wi { get; private set; }
        private int _Width = 128;
        public int Width { get { return _Width; } }

        /// <summary>
        /// Width is 96 when more than one user is shown, and 128 otherwise, including for zero or
        /// negative counts.
        /// </summary>
        public void updateWidth(int userCount)
        {
            if (userCount > 1)
            {
                _Width = 96;
            }
            else
            {
                _Width = 128;
            }
        }


        public void fillData(DataRow row)
        {
            // The photo column is uudecoded only when non-empty; otherwise image keeps its
            // previous value. The card number is read from the id column as a long.
            if (!string.IsNullOrEmpty(row["pht"].ToString()))
                image = EncodeAndDecode.uudecode(row["pht"].ToString());
            wi = int.Parse(row["wi"].ToString());
            name = row["nm"].ToString();
            employeeID = int.Parse(row["num"].ToString());
            cardNum = long.Parse(row["id"].ToString());
        }
    }
}
