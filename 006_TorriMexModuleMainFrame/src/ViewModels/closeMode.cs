using System;

namespace TorriMex.Module.MainFrame.ViewModels
{
    /// <summary>
    /// Bits of EnvironmentInfo.closeStatus: closing minimises instead of exiting; ask every time.
    /// </summary>
    [Flags]
    public enum closeMode
    {
        closePorgram = 1,
        alwaysAsk = 16,
    }
}
