/*
 * Kinds of message box; UserMessageBox picks the icon from each.
 */
namespace TorriMex.Module.Message.Dialog
{
    public enum UserMessageType
    {
        Info,
        Error,
        Warning,
        Waiting
    }
}
