/*
 * Image helpers that render a PDF's first page to a BMP stream, cut a tall image into horizontal
 * strips no taller than a limit, and encode an image as BMP bytes.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

using PdfLibCore;
using PdfLibCore.Enums;

namespace POS.Helpers;

public static class Extentions
{
    public static MemoryStream ConvertPdfToImage(byte[] pdfBytes, int dpi = 100)
    {
        using PdfDocument document = new(pdfBytes);
        PdfPage page = document.Pages[0];

        // PDF page sizes are in points, at 72 per inch, so a page 612 points wide at 100 dpi gives
        // a bitmap 850 pixels wide.
        int bitmapWidth = (int)(dpi * page.Size.Item1 / 72.0);
        int bitmapHeight = (int)(dpi * page.Size.Item2 / 72.0);

        using PdfiumBitmap bitmap = new(bitmapWidth, bitmapHeight, true);
        page.Render(bitmap, PageOrientations.Normal, RenderingFlags.LcdText);
        MemoryStream stream = new();
        bitmap.AsBmpStream(dpi, dpi).CopyTo(stream);
        // Rewound after the copy, so readers start at the beginning of the image.
        stream.Position = 0;
        return stream;
    }
    public static Bitmap[] ImageSplit(Image image, int maxHeight = 2048)
    {
        // decimal.Divide avoids integer division, so the count rounds up: a 5000-pixel image with
        // maxHeight 2048 gives 3 strips of 2048, 2048 and 904 rows.
        int totalSlides = (int)Math.Ceiling(decimal.Divide(image.Height, maxHeight));
        Bitmap[] output = new Bitmap[totalSlides];

        int clipHeight = Math.Min(image.Height, maxHeight);

        for (int i = 0; i < totalSlides; i++)
        {
            // The last strip takes only the rows that remain.
            int clipHeightItem = Math.Min(image.Height - clipHeight * i, clipHeight);

            output[i] = new(image.Width, clipHeightItem);

            var graphics = Graphics.FromImage(output[i]);
            graphics.DrawImage(image, new Rectangle(0, 0, output[i].Width, output[i].Height), new Rectangle(0, clipHeight * i, image.Width, clipHeightItem), GraphicsUnit.Pixel);

            graphics.Dispose();
        }
        return output;
    }
    public static byte[] ImageToByteArray(Image imageIn)
    {
        using MemoryStream ms = new();
        imageIn.Save(ms, ImageFormat.Bmp);
        return ms.ToArray();
    }
}
