namespace TorriMex.ServiceOperation.Camera
{
    /// <summary>
    /// Audio format fields. The values in the comments are not set or checked here.
    /// </summary>
    public class WaveFormat
    {
        /// <summary>
        /// 采样率8000 16000
        /// </summary>
        public int SamplesPerSecond;
        /// <summary>
        /// 位宽（8位）
        /// </summary>
        public short BitsPerSample;
        /// <summary>
        /// 通道数（1）
        /// </summary>
        public short Channels;
        /// <summary>
        /// 每次采集字节数
        /// </summary>
        public short BlockAlign;
        public int AverageBytesPerSecond;
   }
}
