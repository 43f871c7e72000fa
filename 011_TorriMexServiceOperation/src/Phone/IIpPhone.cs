namespace TorriMex.ServiceOperation.Phone
{
    /// <summary> IP话机接口 </summary>
    public interface IIpPhone
    {
        /// <summary>
        /// This should be called before any call or answer; the success property reports whether it
        /// worked.
        /// </summary>
        void init(string serverrIP, int port);

        /// <summary>
        /// 对讲话机对象释放
        /// </summary>
        void dispose();

        /// <summary>
        /// 对讲话机对象是否初始化
        /// </summary>
        bool success { get; }

        /// <summary>
        /// Each call action returns a bool that tells the caller whether the request was accepted.
        /// </summary>
        bool call(IPPhone phone);

        bool answerCall(IPPhone phone);

        bool reject();

        bool hungup();

        /// <summary>
        /// 获取对讲话机信息
        /// </summary>
        /// <returns></returns>
        string msg();
    }
}
