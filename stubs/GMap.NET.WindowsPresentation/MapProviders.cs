// Stands in for GMap.NET.MapProviders: the tile provider base. The stand-in map draws no tiles, so a
// provider only names the map source.
namespace GMap.NET.MapProviders
{
    public abstract class GMapProvider
    {
    }
}
