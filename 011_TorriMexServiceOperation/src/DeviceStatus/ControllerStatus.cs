/*
 * Base for controller states filled from a DataRow; the default fillData does nothing.
 */
using System.Data;
using DalsaVo;

namespace TorriMex.ServiceOperation.DeviceStatus
{
    public abstract class ControllerStatus:IFillData
    {
        public ControllerStatus() { }

        public virtual void fillData(DataRow row)
        {
            
        }
    }
}
