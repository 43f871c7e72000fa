using GMap.NET.MapProviders;

namespace TorriMex.Module.MainFrame
{
    /// <summary>
    /// The AutoNavi (Gaode) map source of the offline map.
    /// </summary>
    public class AMapProvider : GMapProvider
    {
        public static readonly AMapProvider Instance = new AMapProvider();

        private AMapProvider()
        {
        }
    }
}
