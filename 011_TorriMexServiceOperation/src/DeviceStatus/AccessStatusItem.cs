/*
 * Base for items decoded from one short status word; a negative word marks the item as having no
 * reading, which bAvailable and the subclass properties test.
 */
namespace TorriMex.ServiceOperation.DeviceStatus
{
    /// <summary>
    /// 门禁信息的基类
    /// </summary>
    public abstract class AccessStatusItem
    {
        protected short status;

        public AccessStatusItem(short st)
        {
            status = st;
        }

        /// <summary>
        /// 状态可用
        /// </summary>
        public bool bAvailable
        {
            get
            {
                return status < 0 ? false : true;
            }
        }
    }
}
