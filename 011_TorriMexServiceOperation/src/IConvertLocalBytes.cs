/*
 * Contract for objects that fill themselves from a byte array and serialise back to bytes.
 */
namespace TorriMex.ServiceOperation
{
    public interface IConvertLocalBytes
    {
        void fillBytes(int sid, byte[] datas);
        byte[] toBytes();
    }//提交数据读写接口
}
