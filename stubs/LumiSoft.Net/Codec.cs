// Stands in for LumiSoft.Net.Media.Codec.Audio: the G.711 codecs PCMU (mu-law) and PCMA (A-law),
// named by their RTP codec names.
namespace LumiSoft.Net.Media.Codec.Audio
{
    public abstract class AudioCodec
    {
        public abstract string Name { get; }
    }

    public class PCMU : AudioCodec
    {
        public override string Name
        {
            get { return "PCMU"; }
        }
    }

    public class PCMA : AudioCodec
    {
        public override string Name
        {
            get { return "PCMA"; }
        }
    }
}
