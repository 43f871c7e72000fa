/*
 * Declares a fingerprint-device contract: enrolling a finger for an int user id with a string
 * result, recognizing a person as an int, reading a user's stored fingerprint bytes, and a string
 * callback for recognition results. It also defines a reply-code enum whose Description attributes
 * hold a Chinese message for each code, and a delegate that maps raw fingerprint bytes to a user
 * id.
 */
using System;

namespace Sysania.Device
{
    public interface IFingerDevice
    {
        /// <summary>
        /// 录入指纹
        /// </summary>
        string recordFinger(int userId);

        /// <summary>
        /// 识别人
        /// </summary>
        /// <returns></returns>
        int recognize();

        /// <summary>
        /// 获得指纹数据
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        byte[] getFingerData(int userId);

        /// <summary>
        /// 指纹识别结果
        /// </summary>
        Action<string> callback { get; set; }
    }

    /// <summary>
    /// 指纹比对结果
    /// </summary>
    public enum TuzResult
    {
        [System.ComponentModel.Description("成功")]
        ACK_SUCCESS = 0,

        [System.ComponentModel.Description("执行失败")]
        ACK_FAIL = 1,

        [System.ComponentModel.Description("数据库满")]
        ACK_FULL = 4,

        [System.ComponentModel.Description("没有这个用户")]
        ACK_NOUSER = 5,

        [System.ComponentModel.Description("用户已存在")]
        ACK_USER_EXIST = 7,

        [System.ComponentModel.Description("图像采集超时")]
        ACK_TIMEOUT = 8,

        [System.ComponentModel.Description("终止当前指令")]
        ACK_BREAK = 24,

        [System.ComponentModel.Description("图像不合格")]
        ACK_IMAGEFAIL = 0x84,
    }

    public delegate int getUserIdByFignerData(byte[] data);
}
