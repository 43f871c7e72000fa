/*
 * Holds serializable names and enable flags for cabin outputs 2 to 4 and the remote extinguisher
 * point. initDefault fills in the display names, and each check method validates one name through
 * checkName, which returns null when the name is valid and an error message otherwise.
 */
using System;
using System.Text;

namespace TorriMex.ServiceOperation.Device
{
    [Serializable]
    public class CabinDeviceExtendInfo
    {
        public bool EnableOutput2 { get; set; }
        public string Output2InName { get; set; }

        public string Output2OutName { get; set; }
        public bool EnableOutput2OpenExtinguisher { get; set; }

        public string Output2OpenExtinguisherName { get; set; }
        public bool EnableOutput3 { get; set; }
        public string Output3InName { get; set; }

        public string Output3OutName { get; set; }
        public bool EnableOutput4 { get; set; }
        public string Output4InName { get; set; }

        public string Output4OutName { get; set; }

        /// <summary>
        /// Only the names are set here; every enable flag keeps its current value, so outputs stay
        /// disabled unless something else turns them on.
        /// </summary>
        public void initDefault()
        {
        Output2InName = "输出口2动作";
        Output2OpenExtinguisherName = "远程启动灭火装置";
        Output3InName = "输出口3动作";
        Output4InName = "输出口4动作";

        Output2OutName = "输出口2复位";
        Output3OutName = "输出口3复位";
        Output4OutName = "输出口4复位";

        }
        /// <summary>
        /// 检查启动灭火点
        /// </summary>
        /// <returns></returns>
        public string check2OpenExtinguisher()
        {
            return checkName(Output2OpenExtinguisherName);
        }
        /// <summary>
        /// 检查动作点
        /// </summary>
        /// <returns></returns>
        public string check2In()
        {
            return checkName(Output2InName);
        }
        /// <summary>
        /// 检查复位点
        /// </summary>
        /// <returns></returns>
        public string check2Out()
        {
            return checkName(Output2OutName);
        }
        /// <summary>
        /// 检查动作点
        /// </summary>
        /// <returns></returns>
        public string check3In()
        {
            return checkName(Output3InName);
        }
        /// <summary>
        /// 检查复位点
        /// </summary>
        /// <returns></returns>
        public string check3Out()
        {
            return checkName(Output3OutName);
        }
        /// <summary>
        /// 检查动作点
        /// </summary>
        /// <returns></returns>
        public string check4In()
        {
            return checkName(Output4InName);
        }
        /// <summary>
        /// 检查复位点
        /// </summary>
        /// <returns></returns>
        public string check4Out()
        {
            return checkName(Output4OutName);
        }
        /// <summary>
        /// Checks run in a fixed order and stop at the first failure: empty or null text, then the
        /// allowed-character rule, then the byte length.
        /// </summary>
        private string checkName(string text)
        {
            string error = null;
            if (string.IsNullOrEmpty(text)) error = "不能为空";
            else
            {
                // Returns at once, so text with disallowed characters never reaches the length
                // check.
                if (!DalsaVo.Text.RegexPlus.checkRegularLetters(text)) { error = DalsaVo.CommonHandler.RegularLettersError; return error; }
                // Length is counted in bytes of the system default encoding, so multi-byte
                // characters weigh more. For example, 16 characters that encode as two bytes each
                // give 32 bytes and are rejected, while exactly 30 bytes passes.
                if (Encoding.Default.GetByteCount(text) > 30) error = "长度过长,长度应该小于30";
            }
            return error;
        }
    }
}
