namespace Sysania.Device.sychip
{
/// <summary>
/// Each value is both the spoken text and the base name of its .wav file; changing a value means
/// renaming the file too.
/// </summary>
public  class VoiceNames
    {
        /// <summary>
        /// 请第一次输入指纹
        /// </summary>
        public const string FingerFirst = "请第一次输入指纹";
          
        /// <summary>
        /// 请第二次输入指纹
        /// </summary>
        public const string FingerSecond = "请第二次输入指纹";

        /// <summary>
        /// 请第三次输入指纹
        /// </summary>
        public const string FingerThird = "请第三次输入指纹";

        /// <summary>
        /// 请再次输入指纹
        /// </summary>
        public const string FingerAgain = "请再次输入指纹";

        /// <summary>
        /// 采集失败，请重试
        /// </summary>
        public const string FingerRecordFaild = "采集失败，请重试";

        /// <summary>
        /// 操作成功
        /// </summary>
        public const string OperationSuccess = "操作成功";
      
        /// <summary>
        /// 验证失败
        /// </summary>
        public const string VerifyFailed = "验证失败";

        /// <summary>
        /// 验证成功
        /// </summary>
        public const string VerifySuccess = "验证成功";

        /// <summary>
        /// 请验证管理员信息
        /// </summary>
        public const string VerifyAdminFinger = "请验证管理员信息";

        /// <summary>
        /// 请验证指定人员指纹信息
        /// </summary>
        public const string VerifyAssignedFinger = "请验证指定人员指纹信息";

        /// <summary>
        /// 指纹设备连接失败,请检查接线
        /// </summary>
        public const string FingerDeviceConnectionError = "指纹设备连接失败,请检查接线";

        /// <summary>
        /// 请按照提示录入指纹信息
        /// </summary>
        public const string RecordFinger = "请按照提示录入指纹信息";

        /// <summary>
        /// 指纹采集成功
        /// </summary>
        public const string FingerRecordSucess = "指纹采集成功";

        /// <summary>
        /// 请验证指定人员信息
        /// </summary>
        public const string VerifyAssignedInfo = "请验证指定人员信息";

        /// <summary>
        /// 该人员没有对应的权限
        /// </summary>
        public const string NotHavePri= "该人员没有对应的权限";

        /// <summary>
        /// 鸣叫
        /// </summary>
        public const string Bell = "bell";

        /// <summary>
        /// 输入超时
        /// </summary>
        public const string EnterTheTimeout = "输入超时";

        /// <summary>
        /// 开始采集指纹
        /// </summary>
        public const string StartCollectingFingerprints = "开始采集指纹";

        /// <summary>
        /// 暂无指定授权人员
        /// </summary>
        public const string NoAuthorizedPersonnel = "暂无指定授权人员";

        /// <summary>
        /// 指纹模板已存在
        /// </summary>
        public const string TemplateExists = "指纹模板已存在";

        /// <summary>
        /// 该指纹已注册
        /// </summary>
        public const string FingerprintAlreadyExists = "该指纹已注册";

        /// <summary>
        /// 操作中请稍等
        /// </summary>
        public const string PleaseWaitForTheOperation = "操作中请稍等";

        /// <summary>
        /// 欢迎使用
        /// </summary>
        public const string WelcomeToUse = "欢迎使用";

        /// <summary>
        /// 设备打开失败
        /// </summary>
        public const string DeviceStartupFailure = "设备打开失败";

        /// <summary>
        /// 人员已注册
        /// </summary>
        public const string FaceRegistered = "人员已注册";
        /// <summary>
        /// 参数错误
        /// </summary>
        public const string parameterError = "参数错误";
        /// <summary>
        /// 比对失败
        /// </summary>
        public const string thanFailure = "比对失败";
        /// <summary>
        /// 指纹库已满
        /// </summary>
        public const string fingerprintIsFull = "指纹库已满";
        /// <summary>
        /// 操作失败
        /// </summary>
        public const string failedOperationFailed = "操作失败";
    }
}
