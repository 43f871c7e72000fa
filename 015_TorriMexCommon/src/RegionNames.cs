namespace TorriMex.Common
{
    /// <summary>
    /// Regions of the shell; each value is the name of the shell element that hosts it.
    /// </summary>
    public static class RegionNames
    {
        public const string MenuRegion = "MenuRegion";
        public const string ToolBoxRegion = "ToolBoxRegion";
        public const string TreeRegion = "TreeRegion";
        public const string WorkSpaceRegion = "WorkSpaceRegion";
        public const string StatusRegion = "StatusRegion";
        public const string NotifyRegion = "NotifyRegion";
    }
}
