using TorriMex.Basic;

namespace TorriMex.Module.Message
{
    /// <summary>
    /// popupEventModelType values of the pushed progress messages shown by the common progress window.
    /// </summary>
    public static class ModelPopUpType
    {
        public const int Download = (int)PopupEventModelType.progressbar_rateof_current;
        public const int DeviceDownload = (int)PopupEventModelType.progressbar_offset_value;
        public const int DeviceUpload = (int)PopupEventModelType.progressbar_max_value;
        public const int UpdateFirmware = (int)PopupEventModelType.finger_input_first;
        public const int ENConnectTest = (int)PopupEventModelType.progressbar_finished;
    }

    /// <summary>
    /// popupEventModelType values of the privilege push progress messages.
    /// </summary>
    public static class EventModelType
    {
        public const int 测试离线数据 = (int)PopupEventModelType.PriSendCurrentProgress;
        public const int 消息类型 = (int)PopupEventModelType.PriSendProgressbarMsg;
        public const int 重发 = (int)PopupEventModelType.failure;
    }
}
