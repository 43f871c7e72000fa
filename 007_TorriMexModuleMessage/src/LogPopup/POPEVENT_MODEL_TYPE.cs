/*
 * Gives PopupEventModelType.progressbar_popup a name in this module's own enum.
 */
using TorriMex.Basic;

namespace TorriMex.Module.Message.LogPopup
{
    public enum POPEVENT_MODEL_TYPE
    {
        EventPopupLabel = (int)PopupEventModelType.progressbar_popup
    }
}
