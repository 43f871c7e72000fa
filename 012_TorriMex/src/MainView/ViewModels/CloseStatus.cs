using System;
using TorriMex.Module.MainFrame.ViewModels;

namespace TorriMex.MainView.ViewModels
{
    /// <summary>
    /// The bits of EnvironmentInfo.closeStatus, as the main frame's closeMode names them.
    /// </summary>
    [Flags]
    public enum CloseStatus
    {
        CLOSETHREADBOOL = closeMode.closePorgram,
        CLOSESETBOOL = closeMode.alwaysAsk,
    }
}
