// Stand-in for ESCPOS_NET's EPSON emitter: builds the ESC/POS commands the POS sends to network
// printers.
using System.Drawing;

namespace ESCPOS_NET.Emitters;

public class EPSON
{
    private const byte Esc = 0x1B;
    private const byte Gs = 0x1D;

    /// <summary>ESC a 1.</summary>
    public byte[] CenterAlign() => [Esc, (byte)'a', 1];

    /// <summary>
    /// ESC p on pin 2, the pulse times given in milliseconds (sent in 2 ms units).
    /// </summary>
    public byte[] CashDrawerOpenPin2(int pulseOnMs, int pulseOffMs) => [Esc, (byte)'p', 0, (byte)Math.Min(255, pulseOnMs / 2), (byte)Math.Min(255, pulseOffMs / 2)];

    /// <summary>GS V 65 n: feeds n lines past the cutter, then cuts fully.</summary>
    public byte[] FullCutAfterFeed(int lines) => [Gs, (byte)'V', 65, (byte)lines];

    /// <summary>
    /// Decodes the image, scales it down to at most maxWidth dots wide and returns it as a GS v 0
    /// raster image in which dark pixels print black.
    /// </summary>
    public byte[] PrintImage(byte[] image, bool isHiDpi, bool isLegacyBitImage, int maxWidth, int color)
    {
        using var source = new Bitmap(new MemoryStream(image));
        int width = Math.Min(source.Width, maxWidth);
        int height = Math.Max(1, source.Height * width / source.Width);
        using var scaled = new Bitmap(source, width, height);
        int rowBytes = (width + 7) / 8;
        var raster = new byte[8 + rowBytes * height];
        raster[0] = Gs;
        raster[1] = (byte)'v';
        raster[2] = (byte)'0';
        raster[3] = 0;
        raster[4] = (byte)(rowBytes % 256);
        raster[5] = (byte)(rowBytes / 256);
        raster[6] = (byte)(height % 256);
        raster[7] = (byte)(height / 256);
        for (int y = 0; y < height; y++)
        {
            for (int x = 0; x < width; x++)
            {
                Color pixel = scaled.GetPixel(x, y);
                if (pixel.A > 127 && pixel.GetBrightness() < 0.5f)
                    raster[8 + y * rowBytes + x / 8] |= (byte)(0x80 >> (x % 8));
            }
        }
        return raster;
    }
}
