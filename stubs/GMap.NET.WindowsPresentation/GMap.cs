// Stands in for GMap.NET core (namespace GMap.NET): the map point, the tile access mode and the
// manager that holds it. The stand-in loads no tiles, so the mode is only kept.
namespace GMap.NET
{
    public struct PointLatLng
    {
        public PointLatLng(double lat, double lng)
        {
            Lat = lat;
            Lng = lng;
        }

        public double Lat { get; }

        public double Lng { get; }
    }

    public enum AccessMode
    {
        CacheOnly,
    }

    public class GMaps
    {
        internal GMaps()
        {
        }

        public AccessMode Mode { get; set; }
    }
}
