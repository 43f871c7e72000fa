// Stands in for Landevia.Utils (vendor imaging helper): a bitmap from a Synochip image upload,
// 256 pixels a row, two 4-bit grey pixels a byte.
using System.Drawing;

namespace Landevia.Utils
{
    public static class ImageHelper
    {
        public static Bitmap CreateBitmap(byte[] data)
        {
            const int width = 256;
            Bitmap bmp = new Bitmap(width, data.Length * 2 / width);
            for (int i = 0; i < width * bmp.Height; i++)
            {
                int grey = (i % 2 == 0 ? data[i / 2] >> 4 : data[i / 2] & 0x0F) * 17;
                bmp.SetPixel(i % width, i / width, Color.FromArgb(grey, grey, grey));
            }
            return bmp;
        }
    }
}
