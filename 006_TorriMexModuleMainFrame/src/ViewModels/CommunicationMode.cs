namespace TorriMex.Module.MainFrame.ViewModels
{
    /// <summary>
    /// How the remote control window of a new access device is opened; above 0 means linkage.
    /// </summary>
    public enum CommunicationMode
    {
        远程控制 = 0,
        手动控制 = 1,
    }
}
