/*
 * Voice-burning dialog for the new voice format. It keeps the burning type, device list and flow
 * of BurningVoiceViewModel and changes only the title, the request sent (UploadNewVoice) and the
 * data type handled (VoiceDataNew).
 */
using System.Collections.Generic;
using TorriMex.ServiceOperation.Device;
using TorriMex.ServiceOperation.Voice;

namespace TorriMex.Module.Controller.ViewModels
{
    /// <summary>
    /// 新版语音批量烧写
    /// </summary>
    public class BurningNewVoiceViewModel : BurningVoiceViewModel
    {
        public BurningNewVoiceViewModel(BurningType type, List<CabinDevice> deviceList) : base(type, deviceList)
        {
        }

        public override string Title
        {
            get
            {
                return "烧写新版语音";
            }
        }

        protected override CabinRequestType RequestType
        {
            get
            {
                return CabinRequestType.UploadNewVoice;
            }
        }

        protected override CabinDataType DataType
        {
            get
            {
                return CabinDataType.VoiceDataNew;
            }
        }
    }
}
