// Stands in for LumiSoft.Net.Media.Codec.Audio: the G.711 codecs PCMU (mu-law) and PCMA (A-law), which
// turn 16-bit little-endian PCM into one byte per sample and back.
namespace LumiSoft.Net.Media.Codec.Audio
{
    public abstract class AudioCodec
    {
        public abstract string Name { get; }

        public byte[] Encode(byte[] buffer, int offset, int count)
        {
            byte[] retVal = new byte[count / 2];
            for (int i = 0; i < retVal.Length; i++)
                retVal[i] = Compress((short)(buffer[offset + 2 * i] | (buffer[offset + 2 * i + 1] << 8)));
            return retVal;
        }

        public byte[] Decode(byte[] buffer, int offset, int count)
        {
            byte[] retVal = new byte[count * 2];
            for (int i = 0; i < count; i++)
            {
                short sample = Expand(buffer[offset + i]);
                retVal[2 * i] = (byte)sample;
                retVal[2 * i + 1] = (byte)(sample >> 8);
            }
            return retVal;
        }

        protected abstract byte Compress(short sample);

        protected abstract short Expand(byte value);
    }

    public class PCMU : AudioCodec
    {
        public override string Name
        {
            get { return "PCMU"; }
        }

        protected override byte Compress(short sample)
        {
            int sign = sample < 0 ? 0x80 : 0;
            int magnitude = System.Math.Min(sign != 0 ? -sample : (int)sample, 32635) + 0x84;
            int exponent = 7;
            for (int mask = 0x4000; (magnitude & mask) == 0 && exponent > 0; mask >>= 1)
                exponent--;
            return (byte)~(sign | (exponent << 4) | ((magnitude >> (exponent + 3)) & 0x0F));
        }

        protected override short Expand(byte value)
        {
            int u = ~value & 0xFF;
            int t = (((u & 0x0F) << 3) + 0x84) << ((u & 0x70) >> 4);
            return (short)((u & 0x80) != 0 ? 0x84 - t : t - 0x84);
        }
    }

    public class PCMA : AudioCodec
    {
        public override string Name
        {
            get { return "PCMA"; }
        }

        protected override byte Compress(short sample)
        {
            int mask = 0xD5;
            int value = sample >> 3;
            if (value < 0)
            {
                mask = 0x55;
                value = -value - 1;
            }
            int segment = 0;
            while (segment < 8 && value > (32 << segment) - 1)
                segment++;
            if (segment == 8)
                return (byte)(0x7F ^ mask);
            int quantised = segment < 2 ? (value >> 1) & 0x0F : (value >> segment) & 0x0F;
            return (byte)(((segment << 4) | quantised) ^ mask);
        }

        protected override short Expand(byte value)
        {
            int a = value ^ 0x55;
            int t = (a & 0x0F) << 4;
            int segment = (a & 0x70) >> 4;
            if (segment == 0)
                t += 8;
            else
                t = (t + 0x108) << (segment - 1);
            return (short)((a & 0x80) != 0 ? t : -t);
        }
    }
}
