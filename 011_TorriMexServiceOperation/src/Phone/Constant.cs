using System.ComponentModel;

namespace TorriMex.ServiceOperation.Phone
{
    /// <summary>
    /// The phone vendors; 浩云 is zero.
    /// </summary>
    public enum PhoneType
    {
        /// <summary> 华来 </summary>
        [Description("华来")]
        HUALAI = 2,
        /// <summary> 浩云 </summary>
        [Description("浩云")]
        HAOYUN = 0
    }

    /// <summary>
    /// Values 0x00 to 0x05 form the call lifecycle shown to the user, separate from the native
    /// IPPhonestate numbers.
    /// </summary>
    public enum PhoneState
    {
        /// <summary> 等待接听 </summary>
        [Description("等待接听")]
        RequestAnswer = 0x00,
        [Description("等待接听")]
        Queue = RequestAnswer,
        /// <summary> 请求对讲 </summary>
        [Description("请求对讲")]
        RequestTalk = 0x01,
        [Description("请求对讲")]
        CALL = RequestTalk,
        [Description("请求对讲")]
        Calling = RequestTalk,
        /// <summary> 通话中 </summary>
        [Description("通话中")]
        Talking=0x02,
        /// <summary> 通话结束 </summary>
        [Description("通话结束")]
        End = 0x03,
        [Description("通话结束")]
        Hungup = End,
        /// <summary> 被他人接听 </summary>
        [Description("被他人接听")]
        AnsweredByotherOne = 0x04,
        [Description("被他人接听")]
        OtherHungup = AnsweredByotherOne,
        /// <summary> 呼叫失败 </summary>
        [Description("呼叫失败")]
        CallError=0x05
    }
}
