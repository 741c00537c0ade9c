// Stand-in for PdfLibCore's PdfiumBitmap: 32-bit BGRA pixels that can be written out as a BMP file.
namespace PdfLibCore;

public sealed class PdfiumBitmap : IDisposable
{
    private readonly byte[] pixels;

    public PdfiumBitmap(int width, int height, bool hasAlpha)
    {
        Width = width;
        Height = height;
        pixels = new byte[width * height * 4];
        Array.Fill(pixels, (byte)255);
    }

    public int Width { get; }

    public int Height { get; }

    /// <summary>
    /// Copies a rendered BGRA image in from the top-left corner, as far as both sizes reach.
    /// </summary>
    internal void Fill(byte[] bgra, int width, int height)
    {
        int rowBytes = Math.Min(width, Width) * 4;
        for (int y = 0; y < Math.Min(height, Height); y++)
            Buffer.BlockCopy(bgra, y * width * 4, pixels, y * Width * 4, rowBytes);
    }

    /// <summary>
    /// The bitmap as a 32-bit BMP file with the given resolution, positioned at its start.
    /// </summary>
    public Stream AsBmpStream(double dpiX, double dpiY)
    {
        var stream = new MemoryStream();
        using (var writer = new BinaryWriter(stream, System.Text.Encoding.ASCII, leaveOpen: true))
        {
            const int headers = 14 + 40;
            writer.Write((byte)'B');
            writer.Write((byte)'M');
            writer.Write(headers + pixels.Length);
            writer.Write(0);
            writer.Write(headers);
            writer.Write(40);
            writer.Write(Width);
            writer.Write(Height);
            writer.Write((short)1);
            writer.Write((short)32);
            writer.Write(0);
            writer.Write(pixels.Length);
            writer.Write((int)Math.Round(dpiX / 0.0254));
            writer.Write((int)Math.Round(dpiY / 0.0254));
            writer.Write(0);
            writer.Write(0);
            // BMP rows run bottom-up.
            for (int y = Height - 1; y >= 0; y--)
                writer.Write(pixels, y * Width * 4, Width * 4);
        }
        stream.Position = 0;
        return stream;
    }

    public void Dispose()
    {
    }
}
