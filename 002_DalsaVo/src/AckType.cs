using System.ComponentModel;

namespace DalsaVo
{
    /// <summary>
    /// Codes 0–6 share one group, 100–103 are failures, and 250–255 mean that no final answer has
    /// arrived yet.
    /// </summary>
    public enum AckType
    {
        [Description("命令执行正常")]
        ExecuteSuccessfully = 0,
        [Description("校验错误")]
        CheckSumError = 1,
        [Description("命令错误")]
        CmdError = 2,
        [Description("参数错误")]
        ParameterError = 3,
        /// <summary>
        /// The name stays as it is. Its description means that the command is invalid.
        /// </summary>
        [Description("命令无效")]
        CmdVaild = 4,
        [Description("擦除失败")]
        EraseFailed = 5,
        [Description("通道断线")]
        TunnelOffLine = 6,
        [Description("会控中心已处理")]
        会控中心已处理 = 7,
        /// <summary>   
        /// 发生错误
        /// </summary> 
        [Description("错误")]
        Error = 100,
        /// <summary>   
        /// 超时错误
        /// </summary> 
        [Description("超时")]
        Timeout = 101,
        /// <summary>   
        /// 执行超时错误
        /// </summary> 
        [Description("执行超时")]
        ExcuteTimeout = 102,
        /// <summary>   
        /// 处理请求被中断
        /// </summary> 
        [Description("处理请求被中断")]
        Stop = 103,
        [Description("会控中心处理失败")]
        会控中心处理失败 = 104,
        [Description("会控中心已退出")]
        会控中心已退出 = 105,
        /// <summary>
        /// Acks from here up mean that no final answer has arrived yet.
        /// </summary>
        [Description("正在执行")]
        IsTrue = 200,
        /// <summary>
        /// 正在处理请求
        /// </summary>
        [Description("正在处理请求...")]
        Executing = 250,
        [Description("正在生成IC...")]
        GenerateIc = 252,
        /// <summary>   
        /// 正在等待应答
        /// </summary> 
        [Description("正在等待应答...")]
        WaitingForResponse2 = 253,
        /// <summary>
        /// 正在等待应答
        /// </summary>
        [Description("正在等待应答...")]
        WaitingForResponse = 254,
        /// <summary>
        /// 正在等待服务器响应
        /// </summary>
        [Description("正在等待服务器响应...")]
        NotExecute = 255,
        /// <summary>
        /// A queued request (ack 255) that waits for its answer.
        /// </summary>
        [Description("正在等待服务器响应...")]
        Process = NotExecute,
    }
}
