/*
 * Reuses the whole batch burn flow of BurningVoiceViewModel for LED data. Overriding RequestType
 * and DataType to LED changes which devices are queried, which files are listed and which request
 * is sent; apart from that, only the window title differs.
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
    /// LED数据批量烧写
    /// </summary>
    public class LedSettingViewModel : BurningVoiceViewModel
    {
        public LedSettingViewModel(BurningType type, List<CabinDevice> deviceList) : base(type,deviceList)
        {

        }
        public override string Title
        {
            get
            {
                return "烧写LED数据";
            }
        }
        protected override CabinRequestType RequestType
        {
            get
            {
                return CabinRequestType.LED;
            }
        }
        protected override CabinDataType DataType
        {
            get
            {
                return CabinDataType.LED;
            }
        }

    }
}
