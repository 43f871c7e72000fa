/*
 * Reuses the batch burn flow of BurningVoiceViewModel for firmware upgrades. Overriding
 * RequestType and DataType to FW changes which devices are queried, which files are offered and
 * which request is sent; apart from that, only the window title differs.
 */
using DalsaVo;
using TorriMex.Common;
using TorriMex.Module.Message;
using TorriMex.ServiceOperation.Device;
using TorriMex.ServiceOperation.Voice;
using Microsoft.Practices.Prism.Commands;
using System.Collections.Generic;
using System.Windows;

namespace TorriMex.Module.Controller.ViewModels
{
    /// <summary>
    /// 固件批量升级
    /// </summary>
    public class UpgradeFirmwareViewModel : BurningVoiceViewModel
    {
        public UpgradeFirmwareViewModel(BurningType type, List<CabinDevice> deviceList) 
            : base(type,deviceList)
        {
        }

        public override string Title
        {
            get
            {
                return "固件升级";
            }
        }

        protected override CabinRequestType RequestType
        {
            get
            {
                return CabinRequestType.FW;
            }
        }
        protected override CabinDataType DataType
        {
            get
            {
                return CabinDataType.FW;
            }
        }
    }
}
